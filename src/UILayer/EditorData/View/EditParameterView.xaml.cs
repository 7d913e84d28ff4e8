using System.Windows.Controls;

namespace CyveBex.UILayer.EditorData.View
{
    /// <summary>
    /// EditParametersView.xaml 的交互逻辑
    /// </summary>
    public partial class EditParametersPage : Page
    {
        /// <summary>
        /// Code-behind for the parameter editing page.
        /// </summary>
        public EditParametersPage()
        {
            InitializeComponent();
        }
    }
}
