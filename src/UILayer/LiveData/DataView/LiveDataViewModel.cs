/*
 * Streams live readings from the controller over SystemClass.DebugPort and exposes them as
 * bindable properties. The constructor indexes the LiveDataModel descriptors by address in
 * LiveDataDictionary. On view load, StartLiveShow resets the stream through address 11, registers
 * each dictionary address with its byte length, switches streaming on, and then polls
 * BaseDataUintQueue on a background task. Each dequeued frame is matched by address, decoded by
 * its UIDataType tag, scaled with Ratio_K and Ratio_B and written to the descriptor's Value. The
 * error-code frame also rebuilds ErrorList from its bit flags. Unload sets the volatile CancelFlag
 * to end polling and writes 0 to address 11.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CyveBex.SELSAVANControl.DataView;
using CyveBex.GlobalClass;
using static CyveBex.GlobalClass.SystemClass;
using static CyveBex.ThirdParty.SELSAVANCommProtocol;
using CyveBex.UILayer.LiveData.Data;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using Image = System.Windows.Controls.Image;
using ListBox = System.Windows.Controls.ListBox;
using Path = System.IO.Path;

namespace CyveBex.UILayer.LiveData.DataView
{
    /// <summary>
    /// Derives from ObservableObject so that the SetProperty calls below raise PropertyChanged for
    /// bindings. The live state itself is kept in the LiveData instance, not in this class.
    /// </summary>
    class LiveDataViewModel : ObservableObject
    {
        #region 字段、属性

        /// <summary>
        /// Created once and never reassigned, so the descriptors registered in the constructor stay
        /// the same objects that the properties return.
        /// </summary>
        private readonly LiveDataModel LiveData = new() ;
        /// <summary>
        /// Maps a device address to its descriptor. StartLiveShow iterates it to configure the
        /// stream, and RealTimeDataRefreshShow uses it to route frames, so an address absent here
        /// is neither requested nor shown.
        /// </summary>
        public Dictionary<UInt16, CJNC_DataViewModel> LiveDataDictionary = new();

        /// <summary>
        /// Each property forwards to a field of LiveData by ref, so SetProperty can assign that
        /// field and raise PropertyChanged only when the value changes. LiveData is readonly and
        /// created at construction, so the ?. never sees null here.
        /// </summary>
        public CJNC_DataViewModel RuningMode
        {
            get=>LiveData?.FSMMode;
            set => SetProperty( ref LiveData.FSMMode, value);
        }

        public CJNC_DataViewModel MotorSpd
        {
            get=>LiveData?.MotorSpd;
            set => SetProperty( ref LiveData.MotorSpd, value);
        }

        public CJNC_DataViewModel BusVoltage
        {
            get=>LiveData?.BusVoltage;
            set => SetProperty( ref LiveData.BusVoltage, value);
        }

        public CJNC_DataViewModel GearStatus
        {
            get=>LiveData?.GearStatus;
            set => SetProperty( ref LiveData.GearStatus, value);
        }

        public CJNC_DataViewModel VechiState
        {
            get=>LiveData?.VechiState;
            set => SetProperty( ref LiveData.VechiState, value);
        }

        public CJNC_DataViewModel OutputPower
        {
            get=>LiveData?.OutputPower;
            set => SetProperty( ref LiveData.OutputPower, value);
        }

        public CJNC_DataViewModel PhaseCurrent
        {
            get=>LiveData?.PhaseCurrent;
            set => SetProperty( ref LiveData.PhaseCurrent, value);
        }

        public CJNC_DataViewModel BusCurrent
        {
            get=>LiveData?.BusCurrent;
            set => SetProperty( ref LiveData.BusCurrent, value);
        }

        public CJNC_DataViewModel MCUTemp
        {
            get=>LiveData?.MCUTemp;
            set => SetProperty( ref LiveData.MCUTemp, value);
        }

        public CJNC_DataViewModel MotorTemp
        {
            get=>LiveData?.MotorTemp;
            set => SetProperty( ref LiveData.MotorTemp, value);
        }

        public CJNC_DataViewModel HandleOutputV
        {
            get=>LiveData?.HandleOutputV;
            set => SetProperty( ref LiveData.HandleOutputV, value);
        }

        public CJNC_DataViewModel MCErrorCode
        {
            get=>LiveData?.MCErrorCode;
            set => SetProperty( ref LiveData.MCErrorCode, value);
        }

        public CJNC_DataViewModel HallState
        {
            get=>LiveData?.HallState;
            set => SetProperty( ref LiveData.HallState, value);
        }

        public CJNC_DataViewModel FOCState
        {
            get=>LiveData?.FOCState;
            set => SetProperty( ref LiveData.FOCState, value);
        }

        
        public CJNC_DataViewModel CruiseKey
        {
            get=>LiveData?.CruiseKey;
            set => SetProperty( ref LiveData.CruiseKey, value);
        }

        public CJNC_DataViewModel ReverseKey
        {
            get=>LiveData?.ReverseKey;
            set => SetProperty( ref LiveData.ReverseKey, value);
        }

        public CJNC_DataViewModel BreakKey
        {
            get=>LiveData?.BreakKey;
            set => SetProperty( ref LiveData.BreakKey, value);
        }

        public CJNC_DataViewModel ParkKey
        {
            get=>LiveData?.ParkKey;
            set => SetProperty( ref LiveData.ParkKey, value);
        }

        public CJNC_DataViewModel BoostKey
        {
            get=>LiveData?.BoostKey;
            set => SetProperty( ref LiveData.BoostKey, value);
        }

        public CJNC_DataViewModel TS0Key
        {
            get=>LiveData?.TS0Key;
            set => SetProperty( ref LiveData.TS0Key, value);
        }

        public CJNC_DataViewModel TS1Key
        {
            get=>LiveData?.TS1Key;
            set => SetProperty( ref LiveData.TS1Key, value);
        }

        public CJNC_DataViewModel SideKey
        {
            get=>LiveData?.SideKey;
            set => SetProperty( ref LiveData.SideKey, value);
        }

        public CJNC_DataViewModel AntitheftKey
        {
            get=>LiveData?.AntitheftKey;
            set => SetProperty( ref LiveData.AntitheftKey, value);
        }

        /// <summary>
        /// RealTimeDataRefreshShow replaces this list as a whole rather than editing it, so
        /// bindings react through PropertyChanged on this property.
        /// </summary>
        public BindingList<FaultCode> ErrorList
        {
            get=>LiveData.ErrorList;
            set => SetProperty( ref LiveData.ErrorList, value);
        }

        /// <summary>
        /// Shown while a start or stop sequence is running, and hidden once polling begins or an
        /// error is reported.
        /// </summary>
        public Visibility LoadingVisable
        {
            get=>LiveData.LoadingVisable;
            set => SetProperty( ref LiveData.LoadingVisable, value);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when two descriptors share an Adress, so every
        /// one of these 23 addresses must be unique for the view model to be built. These
        /// registrations are the full set that gets streamed.
        /// </summary>
        public LiveDataViewModel()
        {
            this.LiveDataDictionary.Add(this.RuningMode.Adress, RuningMode);
            this.LiveDataDictionary.Add(this.VechiState.Adress, VechiState);
            this.LiveDataDictionary.Add(this.FOCState.Adress, FOCState);
            this.LiveDataDictionary.Add(this.GearStatus.Adress, GearStatus);
            this.LiveDataDictionary.Add(this.OutputPower.Adress, OutputPower);
            this.LiveDataDictionary.Add(this.MotorSpd.Adress, MotorSpd);
            this.LiveDataDictionary.Add(this.BusVoltage.Adress, BusVoltage);
            this.LiveDataDictionary.Add(this.MCUTemp.Adress, MCUTemp);
            this.LiveDataDictionary.Add(this.MotorTemp.Adress, MotorTemp);
            this.LiveDataDictionary.Add(this.PhaseCurrent.Adress, PhaseCurrent);
            this.LiveDataDictionary.Add(this.BusCurrent.Adress, BusCurrent);
            this.LiveDataDictionary.Add(this.HandleOutputV.Adress, HandleOutputV);
            this.LiveDataDictionary.Add(this.HallState.Adress, HallState);
            this.LiveDataDictionary.Add(this.MCErrorCode.Adress, MCErrorCode);
            this.LiveDataDictionary.Add(this.CruiseKey.Adress, CruiseKey);
            this.LiveDataDictionary.Add(this.ReverseKey.Adress, ReverseKey);
            this.LiveDataDictionary.Add(this.BreakKey.Adress, BreakKey);
            this.LiveDataDictionary.Add(this.ParkKey.Adress, ParkKey);
            this.LiveDataDictionary.Add(this.BoostKey.Adress, BoostKey);
            this.LiveDataDictionary.Add(this.SideKey.Adress, SideKey);
            this.LiveDataDictionary.Add(this.TS0Key.Adress, TS0Key);
            this.LiveDataDictionary.Add(this.TS1Key.Adress, TS1Key);
            this.LiveDataDictionary.Add(this.AntitheftKey.Adress, AntitheftKey);
            
        }

        /// <summary>
        /// Declared async void so the load handler can start it without awaiting. Every failure,
        /// including an unsupported LanguageSelect, becomes an exception that lands in the catch at
        /// the bottom, which shows its message.
        /// </summary>
        private async void StartLiveShow()
        {
            try
            {
                if (!SystemClass.DebugPort.IsOpen) 
                {
                    switch (SystemClass.LanguageSelect)
                    {
                        case "zh-cn":
                            throw new Exception("请连接串口");
                        case "en-us":
                            throw new Exception("Please Connect COM Port");
						case "tail":
							throw new Exception("โปรดเชื่อมต่อพอร์ต COM");
						default:
                            throw new NotImplementedException();
                    }
                }
                //发送复位指令，确保能复位界面ID
                if (!await Task.Run<bool>(() =>
                    {
                        // Address 11 receives 0xff here, 1 to start streaming below, and 0 in
                        // StopLiveShow.
                        byte sendData = 0xff;
                        return SystemClass.SelsavanPowerProtocol.WriteData2Device(11, "U8", sendData, 200);
                    }))
                {
                    switch (SystemClass.LanguageSelect)
                    {
                        case "zh-cn":
                            throw new Exception("实时数据显示界面复位失败");
                        case "en-us":
                            throw new Exception("FAIL TO START");
						case "tail":
							throw new Exception("เริ่มต้นล้มเหลว");
						default:
                            throw new NotImplementedException();
                    }
                }
                //设置需要显示的数据列表数据
                if (!await Task.Run<bool>(() =>
                    {
                        // Every entry is sent even after one fails. Success needs all calls to
                        // return true, so one failure out of 23 gives 22 != 23 and aborts the
                        // start.
                        int sendCount = 0;
                        foreach (var item in LiveDataDictionary)
                        {
                            // These lengths must match the decoding in RealTimeDataRefreshShow,
                            // where FLOAT is read with ToInt16 and so is registered as 2 bytes. An
                            // unknown tag throws inside the task and surfaces through the await
                            // into the catch.
                            byte dataLen = item.Value.UIDataType switch
                            {
                                "U8" => 1,
                                "I8" => 1,
                                "U16" => 2,
                                "I16" => 2,
                                "U32" => 4,
                                "I32" => 4,
                                "FLOAT" => 2,
                                _ => throw new NotImplementedException()
                            };
                            if (SystemClass.SelsavanPowerProtocol.SetRealTimeDataConfig(item.Key, dataLen, 100)) { sendCount++; }
                        }
                        return sendCount == LiveDataDictionary.Count;
                    }))
                {
                    switch (SystemClass.LanguageSelect)
                    {
                        case "zh-cn":
                            throw new Exception("数据启动失败");
                        case "en-us":
                            throw new Exception("FAIL TO START");
						case "tail":
							throw new Exception("เริ่มต้นล้มเหลว");
						default:
                            throw new NotImplementedException();
                    }
                }
                //通讯自动显示数据指令
                if (!await Task.Run<bool>(() =>
                    {
                        // Sent only after every address has been registered, so streaming starts
                        // with the full configured list.
                        byte sendData = 1;
                        return SystemClass.SelsavanPowerProtocol.WriteData2Device(11, "U8", sendData, 150);
                    }))
                {
                    switch (SystemClass.LanguageSelect)
                    {
                        case "zh-cn":
                            throw new Exception("启动失败");
                        case "en-us":
                            throw new Exception("FAIL TO START");
						case "tail":
							throw new Exception("เริ่มต้นล้มเหลว");
						default:
                            throw new NotImplementedException();
                    }
                }
                // The polling loop runs on a thread-pool thread, so the awaiting UI code stays
                // responsive. LoadingVisable is hidden just before the first poll.
                await Task.Run(() =>
                {
                    LoadingVisable = Visibility.Hidden;
                    // This polls until CancelFlag is set by the unload handler. Each call of
                    // RealTimeDataRefreshShow finishes before the next, so fault lists are built in
                    // frame order. It only sleeps when the queue is empty.
                    do
                    {
                        RealTimeDataRefreshShow();
                    } while (!CancelFlag);
                });
            }
            catch (Exception ex)
            {
                // Hides the overlay that LiveDataViewLoad showed, so a failed start does not leave
                // it visible.
                LoadingVisable = Visibility.Hidden;
                HandyControl.Controls.MessageBox.Error(ex.Message, "Error Tips");
            }
        }

        /// <summary>
        /// Static and synchronous. It returns false without sending anything when the port is
        /// closed.
        /// </summary>
        private static bool StopLiveShow()
        {
            //停止自动显示数据指令
            if (SystemClass.DebugPort.IsOpen)
            {
                byte stopData = 0;
                return SystemClass.SelsavanPowerProtocol.WriteData2Device(11, "U8", stopData, 200);
            }
            return false;
        }

        /// <summary>
        /// Does nothing when the port is closed, so opening the view without a connection shows no
        /// error. CancelFlag is cleared first, because the do-while always runs one pass and a true
        /// left by an earlier unload would end the new loop after that pass.
        /// </summary>
        public void LiveDataViewLoad(object sender,RoutedEventArgs e)
        {
            if(SystemClass.DebugPort.IsOpen)
            {
                CancelFlag = false;
                LoadingVisable = Visibility.Visible;
                // Not awaited, so the handler returns at once while the start sequence continues
                // asynchronously.
                StartLiveShow();
            }
        }

        /// <summary>
        /// Async void event handler. The stop command runs on a thread-pool task so the UI thread
        /// is not held while waiting for the device.
        /// </summary>
        public async void LiveDataViewUnLoad(object sender, RoutedEventArgs e)
        {
            // The flag is set before the stop command, and also when the port is already closed,
            // so the polling loop always ends. Frames that are already queued stay in
            // BaseDataUintQueue.
            CancelFlag = true;
            if (SystemClass.DebugPort.IsOpen)
            {
                LoadingVisable = Visibility.Visible;
                bool stopResult = await Task.Run(() =>
                    {
                        return StopLiveShow();
                    });
                LoadingVisable = Visibility.Hidden;
                // Any LanguageSelect other than the three handled keys throws
                // NotImplementedException here instead of showing a message.
                if (!stopResult)
                {
                    switch (SystemClass.LanguageSelect)
                    {
                        case "zh-cn":
                            HandyControl.Controls.MessageBox.Error("停止失败", "ErrTips");
                            break;
                        case "en-us":
                            HandyControl.Controls.MessageBox.Error("FAIL TO STOP", "ErrTips");
                            break;
						case "tail":
							HandyControl.Controls.MessageBox.Error("ความล้มเหลวในการหยุด", "ErrTips");
							break;
						default:
                            throw new NotImplementedException();
                    }
                }
            }
        }
        /// <summary>
        /// Volatile because the load and unload handlers write it on the UI thread while the
        /// polling loop reads it on a pool thread. Without it, the loop could keep reading a cached
        /// false.
        /// </summary>
        private volatile bool CancelFlag = false;
        /// <summary>
        /// Handles at most one frame per call. Frames with null data, or with an address not in
        /// LiveDataDictionary, are dequeued and dropped. Any exception, such as a too-short Data
        /// array or an error code that overflows, is swallowed. That frame is lost, but the polling
        /// loop keeps going.
        /// </summary>
        private void RealTimeDataRefreshShow()
        {
            try
            {
                if (SystemClass.SelsavanPowerProtocol.BaseDataUintQueue.TryDequeue(out BaseDataUint? baseData))
                {
                    if (baseData != null && baseData.Data != null)
                    {
                        // Decoding follows the descriptor's UIDataType tag, not anything in the
                        // frame. BitConverter reads in the host's byte order and throws if Data is
                        // shorter than the type, while U8 and I8 use only Data[0].
                        if (this.LiveDataDictionary.TryGetValue(baseData.Adress, out CJNC_DataViewModel? viewData))
                        {
                            //显示数据
                            double rawValue = viewData.UIDataType switch
                            {
                                "U8" => Convert.ToDouble(baseData.Data[0]),
                                "I8" => Convert.ToDouble((sbyte)baseData.Data[0]),
                                "U16" => Convert.ToDouble(BitConverter.ToUInt16(baseData.Data)),
                                "I16" => Convert.ToDouble(BitConverter.ToInt16(baseData.Data)),
                                "U32" => Convert.ToDouble(BitConverter.ToUInt32(baseData.Data)),
                                "I32" => Convert.ToDouble(BitConverter.ToInt32(baseData.Data)),
                                "FLOAT" => Convert.ToDouble(BitConverter.ToInt16(baseData.Data)),
                                _ => throw new NotImplementedException()
                            };
                            // Example: raw 1234 with K = 10 and B = 0 gives 123.4. This is double
                            // arithmetic, so a K of 0 yields infinity or NaN instead of throwing.
                            viewData.Value = (rawValue - viewData.Ratio_B) / viewData.Ratio_K;
                            //故障列表显示
                            if (viewData.Adress == MCErrorCode.Adress)
                            {
                                BindingList<FaultCode> faultCodeList = new();
                                // Convert.ToUInt32 rounds the scaled value to the nearest integer.
                                // It throws OverflowException for a negative or too-large value,
                                // which the outer catch swallows.
                                var pvalue = Convert.ToUInt32(viewData.Value);
                                BindingList<string[]> errorDict;
                                switch (SystemClass.LanguageSelect)
                                {
                                    case "zh-cn":
                                        errorDict = this.LiveData.FaultCodeDict_zh;
                                        break;
                                    case "en-us":
                                        errorDict = this.LiveData.FaultCodeDict_en;
                                        break;
                                    case "tail":
                                        errorDict = this.LiveData.FaultCodeDict_tail;
                                        break;
                                    default:
                                        throw new NotImplementedException();
                                }
                                // Bit i selects entry i, whose first element is the name and
                                // second the description. For example, pvalue 5 (binary 101) adds
                                // entries 0 and 2, and only as many bits are tested as errorDict
                                // has entries.
                                for (int i = 0; i < errorDict.Count; i++)
                                {
                                    if ((pvalue >> i & 1) == 1)
                                    {
                                        FaultCode fc = new()
                                        {
                                            Name = errorDict[i][0],
                                            Description = errorDict[i][1],
                                        };
                                        faultCodeList.Add(fc);
                                    }
                                }
                                // A new list is assigned on every error-code frame. Because it is
                                // always a different object, each assignment raises
                                // PropertyChanged even when the bits are unchanged.
                                this.ErrorList = faultCodeList;
                            }
                        }
                    }
                }
                else
                {
                    System.Threading.Thread.Sleep(5);
                }
            }
            catch { }
        }

        #endregion
    }
}
