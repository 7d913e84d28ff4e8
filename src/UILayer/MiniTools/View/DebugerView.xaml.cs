/*
 * Code-behind for the debugger page; its constructor only loads the XAML layout.
 */
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;

namespace CyveBex.UILayer.MiniTools.View
{
    /// <summary>
    /// DebugerView.xaml 的交互逻辑
    /// </summary>
    public partial class DebugerView : Page
    {
        public DebugerView()
        {
            InitializeComponent();
        }
    }
}
