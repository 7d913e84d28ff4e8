using System.Windows;

namespace CyveBex
{
    public partial class App : Application
    {
    }
}
