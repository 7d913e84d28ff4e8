/*
 * Holds a message box's title and message text as observable properties; SetProperty raises
 * PropertyChanged only when the new value differs, so bound views refresh.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace CyveBex.SELSAVANControl.DataView
{
    internal class CJMessageBoxDataView : ObservableObject
    {
        private string _Title;
        public string Title
        {
            get { return _Title; }
            set { SetProperty(ref _Title, value); }
        }

        private string _InfoMessage;
        public string InfoMessage
        {
            get { return _InfoMessage; }
            set { SetProperty(ref _InfoMessage, value); }
        }
    }
}
