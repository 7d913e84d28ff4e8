using CyveBex.UILayer.EditorData.DataView;
using System.Windows.Controls;

namespace CyveBex.UILayer.EditorData.View
{
    /// <summary>
    /// EditParametersView.xaml 的交互逻辑
    /// </summary>
    public partial class EditParametersPage : Page
    {
        /// <summary>
        /// Code-behind for the parameter editing page: the tabs' loading and switching read the
        /// open tab's parameters.
        /// </summary>
        public EditParametersPage()
        {
            InitializeComponent();
            var viewModel = (EditParametersView)DataContext;
            ParamTabControl.Loaded += viewModel.TabLoaded;
            ParamTabControl.SelectionChanged += viewModel.TabControlSelectionChanged;
        }
    }
}
