/*
 * Code-behind for the fault search window; the constructor just loads its layout.
 */
using System.Windows;
namespace CyveBex.UILayer.MiniTools.View
{
    /// <summary>
    /// FaultSearchView.xaml 的交互逻辑
    /// </summary>
    public partial class FaultSearchView : Window
    {
        public FaultSearchView()
        {
            InitializeComponent();
        }
    }
}
