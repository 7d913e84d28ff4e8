using System.Windows.Controls;

namespace CyveBex.UILayer.CommInfo.View
{
    /// <summary>
    /// PhyCommPortPage.xaml 的交互逻辑
    /// </summary>
    public partial class PhyCommPortPage : Page
    {
        /// <summary>
        /// Code-behind holds no logic; commands and state come from the bound view model.
        /// </summary>
        public PhyCommPortPage()
        {
            InitializeComponent();
        }
    }
}
