using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;

namespace CyveBex.UILayer.MiniTools.View
{
    /// <summary>
    /// DevInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class DevInfoView : Page
    {
        /// <summary>
        /// Code-behind only loads the XAML layout.
        /// </summary>
        public DevInfoView()
        {
            InitializeComponent();
        }
    }
}
