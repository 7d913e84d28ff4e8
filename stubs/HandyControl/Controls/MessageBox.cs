// HandyControl 的替身：只提供本程序调用的 MessageBox.Error 与 MessageBox.Success。
using System.Windows;

namespace HandyControl.Controls
{
    /// <summary>
    /// 模态消息框；可从工作线程调用，显示总在界面线程上进行。
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxResult Error(string message, string caption = "Error")
        {
            return Show(message, caption, MessageBoxImage.Error);
        }

        public static MessageBoxResult Success(string message, string caption = "Success")
        {
            return Show(message, caption, MessageBoxImage.Information);
        }

        /// <summary>
        /// Shows the standard WPF message box, not HandyControl's own styled message window.
        /// </summary>
        private static MessageBoxResult Show(string message, string caption, MessageBoxImage image)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                return System.Windows.MessageBox.Show(message, caption, MessageBoxButton.OK, image);
            }
            return dispatcher.Invoke(() => System.Windows.MessageBox.Show(message, caption, MessageBoxButton.OK, image));
        }
    }
}
