/*
 * Holds the firmware upgrade page state: file path, firmware details, progress and status text.
 */
using CommunityToolkit.Mvvm.Input;
using CyveBex.UILayer.MiniTools.View;
using System;

namespace CyveBex.UILayer.MiniTools.Data
{
    internal class UpgradeData
    {
        public String FirmwarePath;//固件路径
        public String BootLoaderVersion;//设备启动固件版本
        public String ProductTypeName;//设备类型
        public String Private_FirmwareName;//固件名字
        public String HardWareVersion;//固件的硬件版本
        public String FirmwareVersion;//固件的软件版本
        public String LastUpdataDate;//固件的时间
        public String FirmwareDescription;//固件的介绍
        public int ProgressValue;//进度条
        public String UpgradeInfo;

        public UpgradeData()
        {
            // "---" marks values not read yet; Private_FirmwareName and UpgradeInfo are not set
            // here and stay null.
            FirmwarePath = "---";
            BootLoaderVersion = "---";
            ProductTypeName = "---";
            HardWareVersion = "---";
            FirmwareVersion = "---";
            LastUpdataDate = "---";
            FirmwareDescription = "---";
            ProgressValue = 0;
        }

        /// <summary>
        /// Left null by the constructor; it must be assigned before use.
        /// </summary>
        public RelayCommand<String> UpdatePageButtonCmd;
    }
}
