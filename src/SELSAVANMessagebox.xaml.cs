/*
 * Borderless dialog with a title, a message and OK/Cancel buttons. The static Show fills both
 * texts, centers the dialog over the application's main window and blocks until it closes. OK sets
 * the result to true and Cancel to false, and either one closes the dialog and ends ShowDialog.
 * The title label doubles as the drag handle.
 */
using System.Windows;
using System.Windows.Input;
namespace CyveBex
{
    public partial class SELSAVANMessagebox : Window
    {
        public SELSAVANMessagebox()
        {
            InitializeComponent();
        }
        public string TitleString
        {
            get { return TitleLabel.Content.ToString(); }
            set
            {
                TitleLabel.Content = value;
            }
        }
        public string MessageboxString
        {
            get { return MessageTextBlock.Text; }
            set
            {
                MessageTextBlock.Text = value;
            }
        }
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void TitleLabel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button still down, so the handler checks the press state
            // before calling it.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public static bool? Show(string msg, string title)
        {
        var window = new SELSAVANMessagebox
            {
                TitleString = title,
                MessageboxString = msg,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Application.Current.MainWindow
            };
            return window.ShowDialog();
        }

    }
}
