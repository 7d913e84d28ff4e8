/*
 * View model for the serial-port page. It binds the port name, baud rate, list of available ports
 * and language choice, and routes button commands by name to open, close or rescan. Port state
 * lives in GlobalClass.SystemClass.DebugPort, and its properties read and write that object's
 * fields directly. Opening wires the protocol object's transmit and receive events to
 * DebugPort.SendData and ReadData and then starts its analysis task; closing stops the task first
 * and then removes the handlers. A changed language is written to the application config and takes
 * effect only after a restart.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Principal;
using GlobalClass = CyveBex.GlobalClass;
using System.Configuration;

namespace CyveBex.UILayer.CommInfo.DataView
{

    /// <summary>
    /// The constructor catches every exception and shows it in a box, so a failure partway leaves
    /// later setup undone instead of throwing.
    /// </summary>
    internal class SerialPortInfoDVM : ObservableObject
    {
        /// <summary>
        /// 串口开启与关闭的委托
        /// </summary>
        /// <returns></returns>
        public delegate bool SerialPortOperateDelegate();
        /// <summary>
        /// Both events are raised from finally blocks, so subscribers run after failed attempts too
        /// and must check DebugPort.IsOpen themselves; the bool each handler returns is discarded.
        /// </summary>
        public event SerialPortOperateDelegate OpenSerialPortWithEvent;//开启串口后的行为
        public event SerialPortOperateDelegate CloseSerialPortWithEvent;//关闭串口后的行为
        private int languageSelectIndex;
        /// <summary>
        /// True while the port is open; ComBoxEnable holds the opposite, so port selection is
        /// locked while open.
        /// </summary>
        public bool IsEnable
        {
            get { return isEnable; }
            set { SetProperty(ref isEnable, value); }
        }
        public bool ComBoxEnable
        {
            get { return comBoxEnable; }
            set { SetProperty(ref comBoxEnable, value); }
        }
        public string PortName
        {
            get { return GlobalClass.SystemClass.DebugPort.PortName; }
            // SetProperty with a ref to DebugPort's field writes the selection straight into the
            // port wrapper and raises PropertyChanged on this view model.
            set { SetProperty(ref GlobalClass.SystemClass.DebugPort.PortName, value); }
        }
        public int BaudRate
        {
            get { return GlobalClass.SystemClass.DebugPort.BaudRate; }
            // Writes DebugPort.BaudRate, although DebugPort.OpenDevice takes its speed as an
            // argument.
            set { SetProperty(ref GlobalClass.SystemClass.DebugPort.BaudRate, value); }
        }
        /// <summary>
        /// Item order matches the indices 0, 1 and 2 used for "zh-cn", "en-us" and "tail" in both
        /// the constructor and SelectLanguageEvent, so a new language needs every one of those
        /// switches extended.
        /// </summary>
        BindingList<string> languageSelectSource = new BindingList<string>() { "中文", "English", "ภาษาไทย" };

        public List<string> LocalPortNames { get => GlobalClass.SystemClass.DebugPort.LocalPortNames; set => SetProperty(ref GlobalClass.SystemClass.DebugPort.LocalPortNames, value); }
        public BindingList<string> LanguageSource { get => languageSelectSource; set => SetProperty(ref languageSelectSource, value); }
        public int LanguageSelectIndex { get => languageSelectIndex; set => SetProperty(ref languageSelectIndex, value); }
        private bool isEnable = false;
        private bool comBoxEnable = false;
        private RelayCommand<string> sButtonCommnd;
        private readonly Dictionary<string,Action> BtnTrgEventDic;

        public RelayCommand<string> ButtonCommnd { get => sButtonCommnd; set => SetProperty(ref sButtonCommnd, value); }
        public SerialPortInfoDVM()
        {
            try
            {
                // The saved setting replaces SystemClass.LanguageSelect; if the key is absent, the
                // current value is kept.
                if (System.Configuration.ConfigurationManager.AppSettings["userLanguage"] != null)
                {
                    GlobalClass.SystemClass.LanguageSelect = System.Configuration.ConfigurationManager.AppSettings["userLanguage"];
                }
                // An unknown code throws NotSupportedException, which skips the rest of the try
                // block, including the command setup and the port scan.
                LanguageSelectIndex = GlobalClass.SystemClass.LanguageSelect switch
                {
                    "zh-cn" => 0,
                    "en-us" => 1,
                    "tail" => 2,
                    _ => throw new NotSupportedException(GlobalClass.SystemClass.LanguageSelect),

                };
                IsEnable = false;
                ComBoxEnable = true;
                // Keys are the command parameter strings sent by the buttons; a null or unknown
                // parameter does nothing.
                BtnTrgEventDic = new Dictionary<string, Action>() { { "OpenCOM", OpenDevice }, { "CloseCOM", CloseDevice }, { "ScanCOM", ScanAllDevice } };
                ButtonCommnd = new RelayCommand<string>(param => 
                {
                    if (param != null && BtnTrgEventDic.TryGetValue(param, out Action Event))
                    {
                        Event?.Invoke();
                    }
                });
                // Fills LocalPortNames before the page first reads it.
                ScanAllDevice();




            }
            catch (Exception e)
            {
                HandyControl.Controls.MessageBox.Error(e.ToString(), "Error");
            }
        }
        /// <summary>
        /// 刷新计算机当前可用的串口集合
        /// </summary>
        private void ScanAllDevice()
        {
            // The old list is emptied in place before being replaced, and the setter also stores
            // the new list in DebugPort.LocalPortNames.
            LocalPortNames?.Clear();
            LocalPortNames = GlobalClass.SystemClass.DebugPort.GetSerialPortListName();
        }
        /// <summary>
        /// 关闭串口
        /// </summary>
        private void CloseDevice()
        {
            try
            {
                // Handlers are removed only after a successful close. The new delegates have the
                // same target and method as those added in OpenDevice, so they match and are
                // removed.
                if (GlobalClass.SystemClass.DebugPort.CloseSerialPort())
                {
                    IsEnable = false;
                    ComBoxEnable = true;
                    GlobalClass.SystemClass.SelsavanPowerProtocol.StopAnalyseTask();
                    GlobalClass.SystemClass.SelsavanPowerProtocol.MessageTransmitEvent -= new ThirdParty.SELSAVANCommProtocol.MessageTransmitDelegate(GlobalClass.SystemClass.DebugPort.SendData);
                    GlobalClass.SystemClass.SelsavanPowerProtocol.MessageReciveEvent -= new ThirdParty.SELSAVANCommProtocol.MessageReciveDelegate(GlobalClass.SystemClass.DebugPort.ReadData);
                }

            }
            catch (Exception ex)
            {

                HandyControl.Controls.MessageBox.Error(ex.ToString(), "错误");
            }
            finally
            {
                CloseSerialPortWithEvent?.Invoke();
            }
        }
        /// <summary>
        /// 打开串口
        /// </summary>
        private void OpenDevice()
        {

            try
            {
                // Speed is always 115200; the BaudRate property is not used here.
                if (GlobalClass.SystemClass.DebugPort.OpenDevice(PortName, 115200))
                {
                    IsEnable = true;
                    ComBoxEnable = false;
                    // Each successful open adds one more subscription to each event, and
                    // StartAnalyseTask runs only after both handlers are attached.
                    GlobalClass.SystemClass.SelsavanPowerProtocol.MessageTransmitEvent += new ThirdParty.SELSAVANCommProtocol.MessageTransmitDelegate(GlobalClass.SystemClass.DebugPort.SendData);
                    GlobalClass.SystemClass.SelsavanPowerProtocol.MessageReciveEvent += new ThirdParty.SELSAVANCommProtocol.MessageReciveDelegate(GlobalClass.SystemClass.DebugPort.ReadData);
                    GlobalClass.SystemClass.SelsavanPowerProtocol.StartAnalyseTask();
                }

            }
            catch (Exception ex)
            {
                HandyControl.Controls.MessageBox.Error(ex.Message, "Error");

            }
            finally
            {
                OpenSerialPortWithEvent?.Invoke();
            }
        }
        /// <summary>
        /// 选择语言事件
        /// </summary>
        public void SelectLanguageEvent()
        {
            try
            {
                //判断是否是admin权限
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(identity);
                if (principal.IsInRole(WindowsBuiltInRole.Administrator))
                {
                    //修改配置文件
                    string RemindText = GlobalClass.SystemClass.LanguageSelect switch
                    {
                        "zh-cn" => "对语言设置的更改只有在软件重启后才能生效，是否现在重启？",
                        "en-us" => "Changes to language settings can only take effect after software restart. Do you want to restart now?",
                        "tail" => "การเปลี่ยนแปลงในการตั้งค่าภาษาจะมีผลก็ต่อเมื่อซอฟต์แวร์รีสตาร์ทเท่านั้น คุณรีสตาร์ทใหม่หรือไม่?",
                        _ => throw new NotSupportedException(GlobalClass.SystemClass.LanguageSelect),
                    };
                    System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    // The key must already exist in the config; otherwise element is null, the
                    // assignment throws, and the catch below shows the error.
                    KeyValueConfigurationElement element = config.AppSettings.Settings["userLanguage"];
                    element.Value = LanguageSelectIndex switch
                    {
                        0 => "zh-cn",
                        1 => "en-us",
                        2 => "tail",
                        _ => throw new NotSupportedException(LanguageSelectIndex.ToString()),
                    };
                    //对修改的语言字段进行保存
                    config.Save(ConfigurationSaveMode.Modified);
                    // Without this refresh, later AppSettings reads in this process would still
                    // return the cached old value.
                    ConfigurationManager.RefreshSection("appSettings");
                    // Restarts only when the user confirms; otherwise the saved value applies at
                    // the next start.
                    if (SELSAVANMessagebox.Show(RemindText, "Tip") == true)
                    {
                        GlobalClass.SystemClass.AppRestart();
                    }
                }
            }
            catch (Exception e)
            {
                HandyControl.Controls.MessageBox.Error(e.ToString());
            }
        }

    }
}
