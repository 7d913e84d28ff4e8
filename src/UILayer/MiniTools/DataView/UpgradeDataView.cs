/*
 * Runs a firmware upgrade over the debug port. The user first imports an ELF image, which is read
 * as sectors of packs. Starting the upgrade queues a background run: it switches the device to its
 * bootloader, verifies and identifies it, erases the old image, writes each sector pack by pack
 * with retries and a CRC-16 check, then sends a final command to leave the bootloader. The run
 * reads the pack list and image size from the last import. The main protocol's analyse task is
 * stopped for the run and started again afterwards.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using HandyControl.Controls;
using Microsoft.Win32;
using CyveBex.GlobalClass;
using CyveBex.ThirdParty;
using CyveBex.UILayer.MiniTools.Data;
using System.Diagnostics;
using SystemClass = CyveBex.GlobalClass.SystemClass;

namespace CyveBex.UILayer.MiniTools.DataView
{

    internal class UpgradeDataView : ObservableObject
    {
        /// <summary>
        /// These properties forward to fields of sUpgradeData by reference, so updates made during
        /// the run reach the view through the notifications SetProperty raises.
        /// </summary>
        public string FirmwarePath { get => sUpgradeData.FirmwarePath; set => SetProperty(ref sUpgradeData.FirmwarePath, value); }
        public string BootLoaderVersion { get => sUpgradeData.BootLoaderVersion; set => SetProperty(ref sUpgradeData.BootLoaderVersion, value); }
        public string ProductTypeName { get => sUpgradeData.ProductTypeName; set => SetProperty(ref sUpgradeData.ProductTypeName, value); }
        public string HardWareVersion { get => sUpgradeData.HardWareVersion; set => SetProperty(ref sUpgradeData.HardWareVersion, value); }
        public string FirmwareVersion { get => sUpgradeData.FirmwareVersion; set => SetProperty(ref sUpgradeData.FirmwareVersion, value); }
        public string LastUpdataDate { get => sUpgradeData.LastUpdataDate; set => SetProperty(ref sUpgradeData.LastUpdataDate, value); }
        public string FirmwareDescription { get => sUpgradeData.FirmwareDescription; set => SetProperty(ref sUpgradeData.FirmwareDescription, value); }
        public int ProgressValue { get => sUpgradeData.ProgressValue; set => SetProperty(ref sUpgradeData.ProgressValue, value); }
        public string UpgradeInfo { get => sUpgradeData.UpgradeInfo; set => SetProperty(ref sUpgradeData.UpgradeInfo, value); }
        public RelayCommand<string> UpdatePageButtonCmd { get => sUpgradeData.UpdatePageButtonCmd; set => SetProperty(ref sUpgradeData.UpdatePageButtonCmd, value); }

        /// <summary>
        /// Sector list from the last successful import; null until then. A failed read throws
        /// before the assignment, so the previous list stays.
        /// </summary>
        private List<ElfProcess.ElfFileInfo.SectorDataStruct>? UpgradePack;
        private readonly UpgradeData sUpgradeData = new();
        /// <summary>
        /// Maps the button text given as the command parameter to its action; a null or unknown
        /// text does nothing.
        /// </summary>
        private readonly Dictionary<string, Action> CmdDic = [];
        private readonly ElfProcess ElfReader = new();
        /// <summary>
        /// Set before a run is queued and cleared only in Run's finally block.
        /// </summary>
        private bool UpgradeRunning;
        public UpgradeDataView()
        {
            // The keys must match the parameter texts the buttons send.
            CmdDic.Add("导入固件", AddFirmware);
            CmdDic.Add("立即升级", StartUpgrade);
            UpdatePageButtonCmd = new RelayCommand<string>((param) =>
            {
                if (param != null)
                {
                    if (CmdDic.TryGetValue(param, out Action? value))
                    {
                        value?.Invoke();
                    }
                }
            });
        }
        /// <summary>
        /// Counts the packs of all sectors, used as the denominator of the write progress. For
        /// example, sectors of 3 and 5 packs give 8, and an empty list gives 0.
        /// </summary>
        private int GetListPacks(List<ElfProcess.ElfFileInfo.SectorDataStruct> sectors)
        {
            int Count = 0;
            foreach (ElfProcess.ElfFileInfo.SectorDataStruct sector in sectors)
            {
                foreach (ElfProcess.ElfFileInfo.SectorUintStruct pack in sector.Packs)
                {
                    Count++;
                }
            }
            return Count;
        }
        /// <summary>
        /// Bytewise CRC-16 over the first unLength bytes, in the reflected form used by Modbus. It
        /// starts at 0xFFFF and XORs in each byte. It then shifts right eight times, XOR-ing 0xA001
        /// after each shift that drops a 1 bit. With unLength 0 the result is 0xFFFF, and an
        /// unLength above data.Length throws once the index passes the array.
        /// </summary>
        private static ushort BootCRC16Check(byte[] data, int unLength)
        {
            ushort crc = 0xFFFF;
            ushort i;//自定义计数器
            for (int j = 0; j < unLength; j++)
            {
                // XOR of a 16-bit and an 8-bit value stays within 16 bits, so this conversion
                // cannot overflow.
                crc = Convert.ToUInt16(crc ^ data[j]);  // 异或操作
                for (i = 0; i < 8; i++)
                {
                    if ((crc & 1) == 1) // 注意这个判断
                    {
                        crc >>= 1;
                        crc ^= 0xA001; // 0xA001 <--> 1010 0000 0000 0001
                    }
                    else
                    {
                        crc >>= 1;
                    }
                }
            }
            return crc;
        }

        private void AddFirmware()
        {
            // The filter text depends on the UI language. Any language other than the three cases
            // throws NotImplementedException out of the command.
            OpenFileDialog openFileDialog = new()
            {
                Filter = SystemClass.LanguageSelect switch
                {
                    "zh-cn" => "升级固件|*.elf",
                    "en-us" => "ELF File|*.elf",
                    "tail" => "ELF File|*.elf",
                    _ => throw new NotImplementedException(),
                },
                RestoreDirectory = true
            };
            if (openFileDialog.ShowDialog() == true)
            {
                // Besides the sectors, ReadElf fills ElfReader's Version, ProductDescription and
                // ElfSize, which the next lines and the later erase step read. On a null result
                // the path and version fields keep their old values.
                UpgradePack = ElfReader.ReadElf(openFileDialog.FileName, 2048, 256) ?? throw new Exception("应用数据异常");
                FirmwarePath = openFileDialog.FileName;
                FirmwareVersion = ElfReader.Version;
                FirmwareDescription = ElfReader.ProductDescription;
            }
        }

        private void StartUpgrade()
        {
            // A start while a run is active is ignored. The flag is raised here, before the task
            // is queued, so a second click cannot queue another run.
            if (UpgradeRunning)
            {
                return;
            }
            UpgradeRunning = true;
            Task.Run(Run);
        }
        /// <summary>
        /// The whole upgrade runs on a pool thread. Any exception ends in the catch, including a
        /// failed step, an unknown language in a message switch or a conversion overflow.
        /// </summary>
        private void Run()
        {
            try
            {
                ProgressValue = 0;
                UpgradeInfo = SystemClass.LanguageSelect switch
                {
                    "zh-cn" => "正在进入引导程序",
                    "en-us" => "Entering boot program",
                    "tail" => "กำลังเข้าสู่โปรแกรมบูต",
                    _ => throw new NotImplementedException(),
                };
                // Written through the main protocol while it still runs. Its analyse task is then
                // stopped and the port buffer cleared, so the bootloader protocol starts on an
                // empty buffer after a 300 ms wait.
                SystemClass.SelsavanPowerProtocol.WriteData2Device(0x02, "U8", (byte)1);
                SystemClass.SelsavanPowerProtocol.StopAnalyseTask();
                SystemClass.DebugPort.ClearBuffer();
                Thread.Sleep(300);
                // A separate protocol instance whose transmit, receive, packet-count, clear and
                // peek hooks are all bound to the debug port.
                SELSAVANCommClassicProtocol selsavanProtocol = new();
                selsavanProtocol.MessageTransmitEvent += new SELSAVANCommClassicProtocol.MessageTransmitDelegate(SystemClass.DebugPort.SendData);
                selsavanProtocol.MessageReciveEvent += new SELSAVANCommClassicProtocol.MessageReciveDelegate(SystemClass.DebugPort.ReadData);
                selsavanProtocol.MessagePacksGetEvent += new SELSAVANCommClassicProtocol.MessagePacksGet(SystemClass.DebugPort.GetRxPackageSize);
                selsavanProtocol.MessageFreeEvent += new SELSAVANCommClassicProtocol.MessageFree(SystemClass.DebugPort.ClearBuffer);
                selsavanProtocol.MessagePeekEvent += new SELSAVANCommClassicProtocol.MessageReciveDelegate(SystemClass.DebugPort.PeekData);
                UpgradeInfo = SystemClass.LanguageSelect switch
                {
                    "zh-cn" => "正在等待连接BootLoader",
                    "en-us" => "Waiting to connect to BootLoader",
                    "tail" => "กำลังรอการเชื่อมต่อ BootLoader",
                    _ => throw new NotImplementedException(),
                };
                // Polls up to 102 times, because the post-decrement lets the body run for counts
                // 100 down to -1. The count is shown as a countdown. Running out does not stop the
                // run, since the verify read below decides.
                int ComDelayCount = 100;
                do
                {
                    ProgressValue = ComDelayCount;
                    if (selsavanProtocol.WriteData2Device(0x00, "U8", (byte)1))
                    {
                        break;
                    }
                } while (ComDelayCount-- >= 0);
                ProgressValue = 0;
                // Up to five more attempts; like the poll above, they only end early and never
                // throw.
                for (int i = 0; i < 5; i++)
                {
                    if (selsavanProtocol.WriteData2Device(0x00, "U8", (byte)1))
                    {
                        break;
                    }
                }
                // Drops anything left from the handshake writes before the verify read.
                SystemClass.DebugPort.ClearBuffer();
                // A null reply throws, and so does any value other than 0xEF76. Both end the run
                // through the catch.
                ushort? bootVerify = selsavanProtocol.ReadData4Device(0x00, "U16") ?? throw new Exception("Bootloader连接失败");
                if (bootVerify is not 0xEF76)
                {
                    throw new Exception("Bootloader连接失败");
                }
                else
                {
                    UpgradeInfo = SystemClass.LanguageSelect switch
                    {
                        "zh-cn" => "引导程序验证成功",
                        "en-us" => "Bootstrapper verification successful",
                        "tail" => "การตรวจสอบ bootprogram สำเร็จ",
                        _ => throw new NotImplementedException(),
                    };
                    // Identity fields for the page, read once the bootloader has answered
                    // correctly.
                    HardWareVersion = selsavanProtocol.ReadData4Device(0x02, "STRING");
                    ProductTypeName = selsavanProtocol.ReadData4Device(0x0B, "STRING");
                    BootLoaderVersion = selsavanProtocol.ReadData4Device(0x03, "STRING");


                    // The value counts seconds. Times 10,000,000 gives 100-ns ticks, and the
                    // constant adds the tick count of the Unix epoch. A value of 86400 thus gives
                    // one day after the epoch in UTC, which ToLocalTime then converts.
                    long SecondsSince1970 = selsavanProtocol.ReadData4Device(0x04, "U32");
                    DateTime clocktime = new DateTime(SecondsSince1970 * 10000000 + 621355968000000000L);
                    clocktime = clocktime.ToLocalTime();
                    LastUpdataDate = clocktime.ToString("yyyy-MM-dd HH:mm:ss");

                    UpgradeInfo = SystemClass.LanguageSelect switch
                    {
                        "zh-cn" => "正在擦除原固件，请勿断电",
                        "en-us" => "Erasing original firmware, please do not power off",
                        "tail" => "กำลังลบเฟิร์มแวร์ต้นฉบับอย่าปิดเครื่อง",
                        _ => throw new NotImplementedException(),
                    };
                    // Erase step, sent with the image size from the last import; a false result
                    // aborts the run.
                    if (!selsavanProtocol.WriteData2Device(0x05, "I32", ElfReader.ElfSize, 2000))
                    {
                        throw new Exception("应用擦除失败");
                    }
                    UpgradeInfo = SystemClass.LanguageSelect switch
                    {
                        "zh-cn" => "正在写入新固件",
                        "en-us" => "Writing new firmware",
                        "tail" => "กำลังเขียนเฟิร์มแวร์ใหม่",
                        _ => throw new NotImplementedException(),
                    };
                    // Without an imported image the run fails here, asking the user to check the
                    // package.
                    if (UpgradePack is null)
                    {
                        throw new Exception("应用数据异常，请检查导入的固件包");
                    }
                    // AppProgCount counts written packs across the whole image. It is reduced when
                    // a sector is sent again, so the shown progress can move back.
                    int AppProgCount = 0;
                    int PackTotal = GetListPacks(UpgradePack);
                    foreach (ElfProcess.ElfFileInfo.SectorDataStruct sector in UpgradePack)
                    {
                        // Each sector gets up to six rounds of select, pack writes, CRC and
                        // commit. A round ends early only on a successful commit.
                        int i = 0;
                        do
                        {
                            // Selects the sector by number; a number above 255 makes
                            // Convert.ToByte throw, ending the run.
                            if (selsavanProtocol.WriteData2Device(0x06, "U8", Convert.ToByte(sector.Nbr), 1000))
                            {
                                foreach (ElfProcess.ElfFileInfo.SectorUintStruct pack in sector.Packs)
                                {
                                    int j = 0;
                                    do
                                    {
                                        // Each pack goes to an address 20 above its offset, and an
                                        // address above 65535 makes Convert.ToUInt16 throw. A pack
                                        // that fails every attempt aborts the whole run instead of
                                        // retrying the sector.
                                        if (selsavanProtocol.WriteData2Device(Convert.ToUInt16(pack.Offset + 20), "ARRAY", pack.Data, 1000))
                                        {
                                            AppProgCount += 1;
                                            // Integer percentage across all packs of the image;
                                            // the clamp keeps the shown value at most 100.
                                            ProgressValue = 100 * AppProgCount / PackTotal;
                                            // With 3 of 8 packs done, the value is 300 / 8 = 37
                                            // after integer division.
                                            if (ProgressValue > 100)
                                            {
                                                ProgressValue = 100;
                                            }
                                            UpgradeInfo = SystemClass.LanguageSelect switch
                                            {
                                                "zh-cn" => "写入进度:",
                                                "en-us" => "Write Progress:",
                                                "tail" => "เขียนความคืบหน้า:",
                                                _ => throw new NotImplementedException(),
                                            } + (ProgressValue) + '%';
                                            break;
                                        }
                                        // The counter only rises after a failed attempt, so
                                        // it passes 5 only when all six attempts failed.
                                    } while (++j <= 5);
                                    if (j > 5)
                                    {
                                        throw new Exception($"扇区{sector.Nbr}数据无法写入");
                                    }
                                }
                                // The CRC covers the sector's Source bytes, not the packs. A null
                                // or empty source aborts the run even though its packs were
                                // already written.
                                if (sector.Source is null || sector.Source.Length == 0)
                                {
                                    throw new Exception("应用扇区数据异常,请检查导入的固件包");
                                }
                                else
                                {
                                    // The CRC goes to 0x07 and a write to 0x08 follows. Only the
                                    // success of that second write moves on to the next sector.
                                    ushort CalculCheck = BootCRC16Check(sector.Source, sector.Source.Length);
                                    if (selsavanProtocol.WriteData2Device(0x07, "U16", CalculCheck, 1000))
                                    {
                                        if (selsavanProtocol.WriteData2Device(0x08, "U16", (byte)1, 1000))
                                        {
                                            break;
                                        }
                                        UpgradeInfo = SystemClass.LanguageSelect switch
                                        {
                                            "zh-cn" => $"扇区{sector.Nbr}编程失败",
                                            "en-us" => $"Sector{sector.Nbr}Programing Fail",
                                            "tail" => $"Sector {sector.Nbr} ล้มเหลวในการเขียนโปรแกรม:",
                                            _ => throw new NotImplementedException(),
                                        };
                                        // The whole sector is sent again, so its packs are
                                        // counted again.
                                        AppProgCount -= sector.Packs.Count;
                                    }
                                    else
                                    {
                                        // This text is overwritten two lines later by the progress
                                        // text.
                                        UpgradeInfo = $"扇区{sector.Nbr}数据校验失败,重新写入中";
                                        // The whole sector is sent again, so the packs it
                                        // counted are taken back before the percentage is shown.
                                        AppProgCount -= sector.Packs.Count;
                                        ProgressValue = 100 * AppProgCount / PackTotal;
                                        UpgradeInfo = "写入进度:" + (ProgressValue) + '%';
                                    }
                                }
                            }
                            else
                            {
                                // A failed select only updates the message; the loop then tries
                                // the sector again.
                                UpgradeInfo = SystemClass.LanguageSelect switch
                                {
                                    "zh-cn" => $"扇区{sector.Nbr}选择失败",
                                    "en-us" => $"Sector{sector.Nbr}Select Fail",
                                    "tail" => $"Sector {sector.Nbr} การเลือกล้มเหลว:",
                                    _ => throw new NotImplementedException(),
                                };
                            }
                        } while (++i <= 5);
                        // Reached only when all six rounds ended without a commit.
                        if (i > 5)
                        {
                            throw new Exception($"扇区{sector.Nbr}写入失败，请检查硬件并重新升级");
                        }
                    }
                    // Sent once every sector is committed; a false result aborts with the
                    // jump-failure message.
                    if (!selsavanProtocol.WriteData2Device(0x09, "U8", (byte)0xFF, 1000))
                    {
                        throw new Exception("应用程序跳转失败");
                    }
                    UpgradeInfo = SystemClass.LanguageSelect switch
                    {
                        "zh-cn" => "升级成功",
                        "en-us" => "Upgrade Successful",
                        "tail" => "ความสำเร็จในการอัพเกรด",
                        _ => throw new NotImplementedException(),
                    };
                    MessageBox.Success(UpgradeInfo, "Tips");
                }
            }
            catch (Exception ex)
            {
                // Only the exception message goes to the trace output; the user sees the fixed
                // "Fail!" box, not the reason.
                Trace.WriteLine(ex.Message);
                MessageBox.Error("Fail!", "Tips");
            }
            finally
            {
                // Runs on success and failure alike. It restarts the main protocol's analyse task
                // and clears UpgradeRunning, so the next StartUpgrade call is accepted.
                SystemClass.SelsavanPowerProtocol.StartAnalyseTask();
                UpgradeRunning = false;
            }
        }
    }
}
