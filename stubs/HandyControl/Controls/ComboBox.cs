// HandyControl 的替身：XAML 中 hc:ComboBox 使用的下拉框，沿用 WPF ComboBox 的默认样式。
namespace HandyControl.Controls
{
    public class ComboBox : System.Windows.Controls.ComboBox
    {
    }
}
