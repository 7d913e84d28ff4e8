/*
 * Backs the main window. When a side button sends its caption, it shows the matching page from
 * MainFuncData. From string messages sent with the token "ComLoad", it shows upload and download
 * speeds and a load figure derived from them. Each property reads and writes a MainFuncData field
 * by reference, so SetProperty stores the value there and raises the change notification.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CyveBex.UILayer.CommInfo.View;
using CyveBex.UILayer.EditorData.View;
using CyveBex.UILayer.LiveData.View;
using CyveBex.UILayer.MainPage.Data;
using CyveBex.UILayer.MiniTools.View;
using System.Windows.Controls;

namespace CyveBex.UILayer.MainPage.DataView
{    /// <summary>
     /// MainFuncViewModel 类
     /// </summary>
    internal class MainFuncViewModel : ObservableObject
    {

        private readonly MainFuncData funcData = new();
        public Page CurrentPage { get => funcData.CurrentPage; set => SetProperty(ref funcData.CurrentPage, value); }

        public RelayCommand<string> SideButtonCommnd { get => funcData.SideButtonCommnd; set => SetProperty(ref funcData.SideButtonCommnd, value); }
        public string UpgradeTips { get => funcData.UpgradeTips; set => SetProperty(ref funcData.UpgradeTips, value); }
        public int UploadBytesSped { get => funcData.UploadByteSpd; set => SetProperty(ref funcData.UploadByteSpd, value); }
        public int DownloadBytesSped { get => funcData.DownloadByteSpd; set => SetProperty(ref funcData.DownloadByteSpd, value); }
        public int TransmitLoad { get => funcData.TransmitLoad; set => SetProperty(ref funcData.TransmitLoad, value); }

        public MainFuncViewModel()
        {
            // The weak-reference messenger does not by itself keep this view model alive.
            WeakReferenceMessenger.Default.Register<string, string>(this, "ComLoad", ShowSerialPortLoad);
            SideButtonCommnd = new RelayCommand<string>((param) =>
            {
                // A null or unknown caption leaves the current page as it is.
                if (param is not null && funcData.FunctionPage.TryGetValue(param, out Page? page))
                {
                    CurrentPage = page;
                }
            });
        }
        private void ShowUpgradeInfo(object recipient, string message)
        {
        }
        private void ShowSerialPortLoad(object recipient, string message)
        {
            // Expects "upload$download" with two integers. A message with any other number of
            // parts is ignored, and a non-numeric part makes Convert.ToInt32 throw. For "100$60"
            // the load is (100 + 60) / 2 + 20 = 100.
            string[] Parameter = message.Split('$');
            if (Parameter != null && Parameter.Length == 2)
            {
                UploadBytesSped = Convert.ToInt32(Parameter[0]);
                DownloadBytesSped = Convert.ToInt32(Parameter[1]);
                TransmitLoad = (UploadBytesSped + DownloadBytesSped) / 2 + 20;
            }
        }
    }
}
