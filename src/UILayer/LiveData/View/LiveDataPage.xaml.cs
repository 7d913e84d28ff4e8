using CommunityToolkit.Mvvm.Messaging;
using CyveBex.GlobalClass;
using CyveBex.UILayer.LiveData.DataView;
using System.Windows.Controls;

namespace CyveBex.UILayer.LiveData.View;


public partial class LiveDataPage : Page
{
    /// <summary>
    /// Code-behind does only initialization; the page content is declared in XAML, and showing or
    /// leaving the page starts or stops the live data.
    /// </summary>
    public LiveDataPage()
    {
        InitializeComponent();
        var viewModel = (LiveDataViewModel)DataContext;
        Loaded += viewModel.LiveDataViewLoad;
        Unloaded += viewModel.LiveDataViewUnLoad;
    }
}
