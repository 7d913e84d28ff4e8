/*
 * Reads a fixed series of identity items from the device through the shared protocol object and
 * exposes them as bindable properties. Every property reads and writes straight through to a field
 * of one DeviceInfoData instance, so the view model holds no values of its own. The load handler
 * runs only when the debug port is open. It shows the loading indicator while the reads run and
 * turns the last numeric item, a count of Unix seconds, into a local short date.
 */
using Microsoft.Win32;
using CyveBex.GlobalClass;
using CyveBex.UILayer.MiniTools.Data;
using System;
using System.Threading.Tasks;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace CyveBex.UILayer.MiniTools.DataView
{
    internal class DevInfoDataView : ObservableObject
    {
        /// <summary>
        /// Backing store for every property. Its members are passed by ref to SetProperty, so they
        /// must stay fields, and each setter raises PropertyChanged only when the new value differs
        /// from the stored one.
        /// </summary>
        private DeviceInfoData DeviceInfoData = new DeviceInfoData();

        public DevInfoDataView()
        {
           
        }
        /// <summary>
        /// 硬件版本号
        /// </summary>
        public string HardWareVersion
        {
            get { return DeviceInfoData.HardWareVersion;   }
            set {  SetProperty(ref DeviceInfoData.HardWareVersion, value); }
        }
        /// <summary>
        /// 软件版本号
        /// </summary>
        public string SoftWareVersion
        {
            get { return DeviceInfoData.SoftWareVersion; }
            set { SetProperty(ref DeviceInfoData.SoftWareVersion, value); }

        }
        /// <summary>
        /// 产品型号
        /// </summary>
        public string ProductType
        {
            get { return DeviceInfoData.ProductType; }
            set { SetProperty(ref DeviceInfoData.ProductType, value); }

        }
        /// <summary>
        /// Boot版本号
        /// </summary>
        public string BootVersion
        {
            get { return DeviceInfoData.BootVersion; }
            set { SetProperty(ref DeviceInfoData.BootVersion, value); }

        }
        /// <summary>
        /// 额定功率（W）
        /// </summary>
        public string VPower
        {
            get { return DeviceInfoData.VPower; }
            set { SetProperty(ref DeviceInfoData.VPower, value); }

        }
        /// <summary>
        /// 额定电流（A）
        /// </summary>
        public string Current
        {
            get { return DeviceInfoData.Current; }
            set { SetProperty(ref DeviceInfoData.Current, value); }

        }
        /// <summary>
        /// 出厂时间
        /// </summary>
        public string FactoryTime
        {
            get { return DeviceInfoData.FactoryTime; }
            set { SetProperty(ref DeviceInfoData.FactoryTime, value); }

        }
        /// <summary>
        /// 进度环可见判断
        /// </summary>
        public Visibility LoadingVisable
        {
            get { return DeviceInfoData.LoadingVisable; }
            set { SetProperty(ref DeviceInfoData.LoadingVisable, value); }

        }

        /// <summary>
        /// Load event handler. When the debug port is closed it returns at once, and every property
        /// keeps its earlier value.
        /// </summary>
        public async void DevInfoLoad(object sender, RoutedEventArgs e)
        {
            if (SystemClass.DebugPort.IsOpen == false)
            {
                return;
            }
            // The reads run on a worker thread, each ReadData4Device call completing before the
            // next starts, so the handler does not block its caller.
            await Task.Run(() =>
            {
                LoadingVisable = Visibility.Visible;
                HardWareVersion = SystemClass.SelsavanPowerProtocol.ReadData4Device(4, "STRING", 50);
                SoftWareVersion = SystemClass.SelsavanPowerProtocol.ReadData4Device(5, "STRING", 50);

                ProductType = SystemClass.SelsavanPowerProtocol.ReadData4Device(6, "STRING", 50);
                BootVersion = SystemClass.SelsavanPowerProtocol.ReadData4Device(7, "STRING", 50);
                VPower = SystemClass.SelsavanPowerProtocol.ReadData4Device(8, "STRING", 50);
                Current = SystemClass.SelsavanPowerProtocol.ReadData4Device(9, "STRING", 50);
                var timeStamp = SystemClass.SelsavanPowerProtocol.ReadData4Device(10, "U32", 150);
                // A null read leaves no seconds to convert, so the date falls back to the fixed
                // error text.
                if (timeStamp != null)
                {
                    // Unix seconds become .NET ticks by multiplying by 10,000,000 ticks per second
                    // and adding the tick count of 1970-01-01. For example, 86400 gives 1970-01-02
                    // 00:00.
                    long ticks = (long)timeStamp * 10000000 + 621355968000000000;
                    var date = new System.DateTime(ticks);
                    // The DateTime has Unspecified kind, which ToLocalTime treats as UTC, so the
                    // stored seconds are shifted into the machine's time zone.
                    date = date.ToLocalTime();
                    FactoryTime = date.ToShortDateString();
                }
                else
                {
                    FactoryTime = "Error Date";
                }
                LoadingVisable = Visibility.Hidden;
            });
        }



    }
}
