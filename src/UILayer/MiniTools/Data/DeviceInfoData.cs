/*
 * Holds the device information shown on the info page. The constructor fills placeholder text,
 * which stays until real readings replace it, and hides the loading indicator.
 */
using System;
using System.Windows;
using CommunityToolkit.Mvvm.Input;

namespace CyveBex.UILayer.MiniTools.Data
{
    internal class DeviceInfoData
    {
        public String HardWareVersion; 
        public String SoftWareVersion; 
        public String ProductType;
        public String BootVersion;
        public String VPower;
        public String Current;
        public String FactoryTime; 
        public Visibility LoadingVisable;

        /// <summary>
        /// The constructor leaves this null, so it must be assigned before a binding invokes it.
        /// </summary>
        public RelayCommand refreshDeviceInfo;
        public DeviceInfoData()
        {
            HardWareVersion ="UnKonw Version";
            SoftWareVersion = "UnKonw Version";
            ProductType = "UnKonw Type";
            BootVersion= "UnKonw Version";
            VPower="UnKonw Power";
            Current = "UnKonw Current";
            FactoryTime = "2000/1/1";
            LoadingVisable = Visibility.Hidden;
         }
    }
}
