/*
 * Holds the main window's state: a map from side-button captions to page instances built once in
 * the constructor, the page shown now, the side-button command, and speed and load figures that
 * the view model reads and writes by reference.
 */
using CommunityToolkit.Mvvm.Input;
using CyveBex.UILayer.CommInfo.View;
using CyveBex.UILayer.EditorData.View;
using CyveBex.UILayer.LiveData.View;
using CyveBex.UILayer.MiniTools.View;
using System.Windows.Controls;

namespace CyveBex.UILayer.MainPage.Data
{    /// <summary>
     /// MainFuncData 类
     /// </summary>
    internal class MainFuncData
    {
        public readonly Dictionary<string, Page> FunctionPage = [];
        public Page CurrentPage;
        public RelayCommand<string> SideButtonCommnd;
        public string UpgradeTips;
        public int UploadByteSpd;
        public int DownloadByteSpd;
        public int TransmitLoad;
        public MainFuncData()
        {
            CurrentPage = new PhyCommPortPage();
            FunctionPage.Add("实时数据", new LiveDataPage());
            FunctionPage.Add("控制参数", new EditParametersPage());
            FunctionPage.Add("固件升级", new UpgradeView());
            FunctionPage.Add("自学习", new SelfLearnView());
            FunctionPage.Add("调试助手", new DebugerView());
            FunctionPage.Add("设备信息", new DevInfoView());
            // The port page is both the start page and a map entry, so choosing its caption brings
            // back that same instance.
            FunctionPage.Add("通信端口", CurrentPage);
            // Shows the running assembly's version number.
            UpgradeTips = $"{App.ResourceAssembly.GetName().Version}";
        }
    }
}
