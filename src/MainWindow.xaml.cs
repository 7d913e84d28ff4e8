/*
 * Main window code-behind. The constructor picks the language resource dictionary from the
 * selected language before the window shows. The button handlers close, minimize or
 * toggle-maximize the window, or open the fault search tool. A left-button press near the top of
 * the grid drags the window.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace CyveBex
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            this.InitializeComponent();
            String language= GlobalClass.SystemClass.LanguageSelect;
            switch(language)
            {
                case "zh-cn": 
                    // Replaces the third merged application dictionary, so resources looked up
                    // from that slot come from the chosen language file; the application must
                    // already hold at least three merged dictionaries or this index throws.
                    Application.Current.Resources.MergedDictionaries[2]
                                               = new ResourceDictionary { Source = new Uri(@"Resources\Language\zh-cn.xaml", UriKind.Relative)}; 
                    break; 
                case "en-us": 
                    Application.Current.Resources.MergedDictionaries[2]
                                               = new ResourceDictionary { Source = new Uri(@"Resources\Language\en-us.xaml", UriKind.Relative)};
                    break; 
                case "tail": 
                    Application.Current.Resources.MergedDictionaries[2]
                                               = new ResourceDictionary { Source = new Uri(@"Resources\Language\tail.xaml", UriKind.Relative)};
                    break; 
                // Any other language value leaves whatever dictionary already sits in that slot.
                default: 
                    break; 
            }
        }
        
        private void CloseWindowButton_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }   
        
        private void MinWindowButton_Click(object sender, RoutedEventArgs e) {
            this.WindowState = WindowState.Minimized;
        }
        
        private void MaxWindowButton_Click(object sender, RoutedEventArgs e) {
            this.WindowState = this.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
        }
        
        private void FaultSearchButton_Click(object sender, RoutedEventArgs e) {
            // Shown modeless with this window as owner, so the tool stays above it and closes with
            // it.
            new UILayer.MiniTools.View.FaultSearchView { Owner = this }.Show();
        }

        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            var position = e.GetPosition(this.MainGrid);
            // Only presses inside a 1020 by 80 band of MainGrid start a drag: a press at (500, 40)
            // moves the window, one at (500, 120) does not.
            if (position.X >= 0 && position.X <= 1020 && position.Y >= 0 && position.Y <= 80)
            {
                this.DragMove();
            }
        }
    }
}
