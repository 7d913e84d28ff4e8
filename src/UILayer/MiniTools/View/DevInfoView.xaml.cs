using CyveBex.UILayer.MiniTools.DataView;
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
        /// Code-behind loads the XAML layout; showing the page reads the device information.
        /// </summary>
        public DevInfoView()
        {
            InitializeComponent();
            Loaded += ((DevInfoDataView)DataContext).DevInfoLoad;
        }
    }
}
