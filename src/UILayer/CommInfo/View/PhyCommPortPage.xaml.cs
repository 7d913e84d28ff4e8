using CyveBex.UILayer.CommInfo.DataView;
using System.Windows.Controls;

namespace CyveBex.UILayer.CommInfo.View
{
    /// <summary>
    /// PhyCommPortPage.xaml 的交互逻辑
    /// </summary>
    public partial class PhyCommPortPage : Page
    {
        /// <summary>
        /// Code-behind only passes on the language choice; commands and state come from the bound
        /// view model.
        /// </summary>
        public PhyCommPortPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 只响应用户的选择：页面绑定时的初次选中没有被取消的项
        /// </summary>
        private void LanguageComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems.Count > 0)
            {
                ((SerialPortInfoDVM)DataContext).SelectLanguageEvent();
            }
        }
    }
}
