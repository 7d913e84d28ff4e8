using CommunityToolkit.Mvvm.Messaging;
using CyveBex.GlobalClass;
using System.Windows.Controls;

namespace CyveBex.UILayer.LiveData.View;


public partial class LiveDataPage : Page
{
    /// <summary>
    /// Code-behind does only initialization; the page content is declared in XAML.
    /// </summary>
    public LiveDataPage()
    {
        InitializeComponent();
    }
}
