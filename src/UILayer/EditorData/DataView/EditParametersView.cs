/*
 * Binds a parameter editor to the device reached through SystemClass.DebugPort. Each property
 * exposes a CJNC_DataViewModel held in one of several grouped data objects, and
 * ParamConfigInitialization gathers those same instances into per-tab lists in EditParametersList.
 * A read fetches every entry of the list for the selected tab through SelsavanPowerProtocol,
 * converts each raw value with Ratio_K and Ratio_B, and stores it in the entry. A save applies the
 * inverse conversion, writes the entries back, then writes a byte to address 0 and then to address
 * 2. Reads start on tab load, on tab change or from the read button; saves start only from the
 * save button. Both show LoadingVisable while busy and report through a message box whose text
 * follows SystemClass.LanguageSelect: saves report success or failure, reads only failure.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using HandyControl.Controls;
using CyveBex.SELSAVANControl.DataView;
using CyveBex.GlobalClass;
using CyveBex.UILayer.EditorData.Data;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace CyveBex.UILayer.EditorData.DataView
{
    /// <summary>
    /// Every change goes through ObservableObject.SetProperty so bound controls are notified;
    /// within the shown code the grouped data objects are created once per instance and never
    /// replaced.
    /// </summary>
    class EditParametersView : ObservableObject
    {
        #region Variable Declare
        #region MotorDataViewModel
        /// <summary>
        /// Each data object holds CJNC_DataViewModel members that the properties below pass by ref
        /// to SetProperty; these must remain fields, because a property cannot be passed by ref.
        /// </summary>
        private MotorData Motor = new MotorData();
        #endregion

        #region ThrottelDataViewModel
        private ThrottleData Throttle = new ThrottleData();
        #endregion

        #region VoltageAndCurrentDataViewModel
        private VoltageCurrentData VoltageAndCurrent = new VoltageCurrentData();
        #endregion

        #region Controler
        private ControlerData Controler = new ControlerData();
        #endregion

        #region ThreeSpd
        private ThreeSpdData ThreeSpd = new ThreeSpdData();
        #endregion

        #region WeakFlux
        private WeakFluxData WeakFlux = new WeakFluxData();
        #endregion

        #region SpdAdjust
        private SpdAdjustData spdAdjust = new SpdAdjustData();
        #endregion

        #region EBS
        private EBSData EBS = new EBSData();
        #endregion

        #region DebugParam
        private DebugParamData DebugParam = new DebugParamData();
        #endregion TydeniDebugParam

        #region TCS控制
        private TCSData tcs = new TCSData();
        #endregion

        /// <summary>
        /// Null until the constructor assigns the command; the constructor always replaces it
        /// before any binding can use it.
        /// </summary>
        private RelayCommand<string> sButtonClickCommand = null;

        /// <summary>
        /// Maps the string parameter sent by a button to the action it triggers; filled once in the
        /// constructor with the read and save entries only.
        /// </summary>
        private readonly Dictionary<string, Action> BtnTrgEventDic;

        /// <summary>
        /// Backing field of LoadingVisable; the constructor writes it directly, so the initial
        /// Hidden value raises no change notification.
        /// </summary>
        private Visibility _LoadingVisable;

        //参数列表
        //需要读取和更新的参数列表
        readonly List<CJNC_DataViewModel>[] EditParametersList = new List<CJNC_DataViewModel>[10]
        {
            new List<CJNC_DataViewModel>(),
            new List<CJNC_DataViewModel>(),
            new List<CJNC_DataViewModel>(),
            new List<CJNC_DataViewModel>(),
            new List<CJNC_DataViewModel>(),
            new List<CJNC_DataViewModel>(),
            new List<CJNC_DataViewModel>(),
            new List<CJNC_DataViewModel>(),
            new List<CJNC_DataViewModel>(),
            new List<CJNC_DataViewModel>(),
        };

        //记录OptionTabview的选项位置
        private int tabSelectIndex;
        #endregion Variable Declare

        #region Properties
        #region MotorDataViewModel
        /// <summary>
        /// Each property below forwards to a field of a data object: the getter returns the shared
        /// instance and the setter swaps in a new one with notification. Replacing an instance
        /// through a setter does not touch EditParametersList, which keeps the instance added
        /// during construction, so read and save would go on using the old object.
        /// </summary>
        public CJNC_DataViewModel MaxSpeed
        {
            get => Motor.MaxSpeed;
            set => SetProperty(ref Motor.MaxSpeed, value);
        }
        public CJNC_DataViewModel PhaseShift
        {
            get => Motor.PhaseShift;
            set => SetProperty(ref Motor.PhaseShift, value);
        }
        public CJNC_DataViewModel EncoderLines
        {
            get => Motor.EncoderLines;
            set => SetProperty(ref Motor.EncoderLines, value);
        }
        public CJNC_DataViewModel HallType
        {
            get => Motor.HallType;
            set => SetProperty(ref Motor.HallType, value);
        }
        public CJNC_DataViewModel Ploar
        {
            get => Motor.Ploar;
            set => SetProperty(ref Motor.Ploar, value);
        }
        public CJNC_DataViewModel MotorTempSensorSet
        {
            get => Motor.MotorTempSensorSet;
            set => SetProperty(ref Motor.MotorTempSensorSet, value);
        }
        public CJNC_DataViewModel MotorTempSonsorWarning
        {
            get => Motor.MotorTempSonsorWarning;
            set => SetProperty(ref Motor.MotorTempSonsorWarning, value);
        }
        public CJNC_DataViewModel MotorTempSonsorProtect
        {
            get => Motor.MotorTempSonsorProtect;
            set => SetProperty(ref Motor.MotorTempSonsorProtect, value);
        }
        #endregion MotorDataViewModel

        #region ThrottelDataViewModel
        /// <summary>
        /// Throttle group; these instances make up EditParametersList[1].
        /// </summary>
        public CJNC_DataViewModel UpValid
        {
            get => Throttle.UpValid;
            set => SetProperty(ref Throttle.UpValid, value);
        }
        public CJNC_DataViewModel DownValid
        {
            get => Throttle.DownValid;
            set => SetProperty(ref Throttle.DownValid, value);
        }
        public CJNC_DataViewModel UpProtected
        {
            get => Throttle.UpProtected;
            set => SetProperty(ref Throttle.UpProtected, value);
        }
        public CJNC_DataViewModel DownProtected
        {
            get => Throttle.DownProtected;
            set => SetProperty(ref Throttle.DownProtected, value);
        }
        public CJNC_DataViewModel RisingSpd
        {
            get => Throttle.RisingSpd;
            set => SetProperty(ref Throttle.RisingSpd, value);
        }
        public CJNC_DataViewModel FallingSpd
        {
            get => Throttle.FallingSpd;
            set => SetProperty(ref Throttle.FallingSpd, value);
        }
        public CJNC_DataViewModel DrivingMode
        {
            get => Throttle.DrivingMode;
            set => SetProperty(ref Throttle.DrivingMode, value);
        }
        #endregion ThrottelDataViewModel

        #region VoltageAndCurrentDataViewModel
        /// <summary>
        /// Voltage and current group; these instances make up EditParametersList[2].
        /// </summary>
        public CJNC_DataViewModel VoltagePlantform
        {
            get => VoltageAndCurrent.VoltagePlantform;
            set => SetProperty(ref VoltageAndCurrent.VoltagePlantform, value);
        }
        public CJNC_DataViewModel UnderVolProtect
        {
            get => VoltageAndCurrent.UnderVolProtect;
            set => SetProperty(ref VoltageAndCurrent.UnderVolProtect, value);
        }
        public CJNC_DataViewModel UnderVolRecovery
        {
            get => VoltageAndCurrent.UnderVolRecovery;
            set => SetProperty(ref VoltageAndCurrent.UnderVolRecovery, value);
        }
        public CJNC_DataViewModel OverVolProtect
        {
            get => VoltageAndCurrent.OverVolProtect;
            set => SetProperty(ref VoltageAndCurrent.OverVolProtect, value);
        }
        public CJNC_DataViewModel OverVolRecovery
        {
            get => VoltageAndCurrent.OverVolRecovery;
            set => SetProperty(ref VoltageAndCurrent.OverVolRecovery, value);
        }
        public CJNC_DataViewModel DischargeLimit
        {
            get => VoltageAndCurrent.DischargeLimit;
            set => SetProperty(ref VoltageAndCurrent.DischargeLimit, value);
        }
        public CJNC_DataViewModel ChargeLimit
        {
            get => VoltageAndCurrent.ChargeLimit;
            set => SetProperty(ref VoltageAndCurrent.ChargeLimit, value);
        }
        public CJNC_DataViewModel PhaseCurrentMax
        {
            get => VoltageAndCurrent.PhaseCurrentMax;
            set => SetProperty(ref VoltageAndCurrent.PhaseCurrentMax, value);
        }
        #endregion VoltageAndCurrentDataViewModel

        //Controler控制器相关参数
        #region Controler
        public CJNC_DataViewModel CruiseKey
        {
            get => Controler.CruiseKey;
            set => SetProperty(ref Controler.CruiseKey, value);
        }
        public CJNC_DataViewModel ParkKey
        {
            get => Controler.ParkKey;
            set => SetProperty(ref Controler.ParkKey, value);
        }
        public CJNC_DataViewModel SlopModeEn
        {
            get => Controler.SlopModeEn;
            set => SetProperty(ref Controler.SlopModeEn, value);
        }
        public CJNC_DataViewModel AntiTheftEn
        {
            get => Controler.AntiTheftEn;
            set => SetProperty(ref Controler.AntiTheftEn, value);
        }
        public CJNC_DataViewModel BoostKey
        {
            get => Controler.BoostKey;
            set => SetProperty(ref Controler.BoostKey, value);
        }
        public CJNC_DataViewModel BreakEn
        {
            get => Controler.BreakEn;
            set => SetProperty(ref Controler.BreakEn, value);
        }
        public CJNC_DataViewModel SideSupportKey
        {
            get => Controler.SideSupportKey;
            set => SetProperty(ref Controler.SideSupportKey, value);
        }
        public CJNC_DataViewModel ReverMode
        {
            get => Controler.ReverMode;
            set => SetProperty(ref Controler.ReverMode, value);
        }
        public CJNC_DataViewModel ReverLimitTrq
        {
            get => Controler.ReverLimitTrq;
            set => SetProperty(ref Controler.ReverLimitTrq, value);
        }
        public CJNC_DataViewModel ReverLimitSpd
        {
            get => Controler.ReverLimitSpd;
            set => SetProperty(ref Controler.ReverLimitSpd, value);
        }
        #endregion Controler

        #region ThreeSpd
        /// <summary>
        /// Gear-limit group for EditParametersList[4]; there ThrSpdMode is added first, so it is
        /// read and written before the G1 and G2 limits.
        /// </summary>
        public CJNC_DataViewModel G1LimitSpd
        {
            get => ThreeSpd.G1LimitSpd;
            set => SetProperty(ref ThreeSpd.G1LimitSpd, value);
        }
        public CJNC_DataViewModel G1LimitTrq
        {
            get => ThreeSpd.G1LimitTrq;
            set => SetProperty(ref ThreeSpd.G1LimitTrq, value);
        }
        public CJNC_DataViewModel G2LimitSpd
        {
            get => ThreeSpd.G2LimitSpd;
            set => SetProperty(ref ThreeSpd.G2LimitSpd, value);
        }
        public CJNC_DataViewModel G2LimitTrq
        {
            get => ThreeSpd.G2LimitTrq;
            set => SetProperty(ref ThreeSpd.G2LimitTrq, value);
        }
        public CJNC_DataViewModel ThrSpdMode
        {
            get => ThreeSpd.ThrSpdMode;
            set => SetProperty(ref ThreeSpd.ThrSpdMode, value);
        }
        #endregion ThreeSpd

        #region WeakFlux
        /// <summary>
        /// Field-weakening group; these instances make up EditParametersList[5], read and written
        /// in the order added.
        /// </summary>
        public CJNC_DataViewModel WeakCurrent
        {
            get => WeakFlux.WeakCurrent;
            set => SetProperty(ref WeakFlux.WeakCurrent, value);
        }
        public CJNC_DataViewModel FwResponseCoeffPlus
        {
            get => WeakFlux.FwResponseCoeffPlus;
            set => SetProperty(ref WeakFlux.FwResponseCoeffPlus, value);
        }
        public CJNC_DataViewModel FwResponseCoeffMid
        {
            get => WeakFlux.FwResponseCoeffMid;
            set => SetProperty(ref WeakFlux.FwResponseCoeffMid, value);
        }
        public CJNC_DataViewModel TqCmpCoeff1
        {
            get => WeakFlux.TqCmpCoeff1;
            set => SetProperty(ref WeakFlux.TqCmpCoeff1, value);
        }
        public CJNC_DataViewModel TqCmpCoeff2
        {
            get => WeakFlux.TqCmpCoeff2;
            set => SetProperty(ref WeakFlux.TqCmpCoeff2, value);
        }
        public CJNC_DataViewModel BusCurCmpCoeff
        {
            get => WeakFlux.BusCurCmpCoeff;
            set => SetProperty(ref WeakFlux.BusCurCmpCoeff, value);
        }
        public CJNC_DataViewModel OpenWeakRatio
        {
            get => WeakFlux.OpenWeakRatio;
            set => SetProperty(ref WeakFlux.OpenWeakRatio, value);
        }
        public CJNC_DataViewModel CloseWeakRatio
        {
            get => WeakFlux.CloseWeakRatio;
            set => SetProperty(ref WeakFlux.CloseWeakRatio, value);
        }
        public CJNC_DataViewModel WeakSensitivity
        {
            get => WeakFlux.WeakSensitivity;
            set => SetProperty(ref WeakFlux.WeakSensitivity, value);
        }
        #endregion WeakFlux

        #region SpdAdjust
        /// <summary>
        /// Only two entries, forming EditParametersList[6].
        /// </summary>
        public CJNC_DataViewModel SIFType
        {
            get => spdAdjust.SIFType;
            set => SetProperty(ref spdAdjust.SIFType, value);
        }

        public CJNC_DataViewModel VelocityCoefficient
        {
            get => spdAdjust.VelocityCoefficient;
            set => SetProperty(ref spdAdjust.VelocityCoefficient, value);
        }
        #endregion SpdAdjust

        #region EBSData
        /// <summary>
        /// EBS group; these instances make up EditParametersList[7].
        /// </summary>
        public CJNC_DataViewModel EBSCurrent
        {
            get => EBS.EBSCurrent;
            set => SetProperty(ref EBS.EBSCurrent, value);
        }
        public CJNC_DataViewModel ExitEBSSpd
        {
            get => EBS.ExitEBSSpd;
            set => SetProperty(ref EBS.ExitEBSSpd, value);
        }
        public CJNC_DataViewModel EnterEBSSpd
        {
            get => EBS.EnterEBSSpd;
            set => SetProperty(ref EBS.EnterEBSSpd, value);
        }
        public CJNC_DataViewModel EBSTrqMode
        {
            get => EBS.EBSTrqMode;
            set => SetProperty(ref EBS.EBSTrqMode, value);
        }
        #endregion

        #region DebugParam
        //电流环PI参数， 电流环PI参数
        public CJNC_DataViewModel IdqMinKp
        {
            get => DebugParam.IdqMinKp;
            set => SetProperty(ref DebugParam.IdqMinKp, value);
        }
        public CJNC_DataViewModel IdqMinKi
        {
            get => DebugParam.IdqMinKi;
            set => SetProperty(ref DebugParam.IdqMinKi, value);
        }
        public CJNC_DataViewModel IdqMaxKp
        {
            get => DebugParam.IdqMaxKp;
            set => SetProperty(ref DebugParam.IdqMaxKp, value);
        }
        public CJNC_DataViewModel IdqMaxKi
        {
            get => DebugParam.IdqMaxKi;
            set => SetProperty(ref DebugParam.IdqMaxKi, value);
        }
        //速度环PI参数
        public CJNC_DataViewModel PID_Spd_Kp
        {
            get => DebugParam.PID_Spd_Kp;
            set => SetProperty(ref DebugParam.PID_Spd_Kp, value);
        }
        public CJNC_DataViewModel PID_Spd_Ki
        {
            get => DebugParam.PID_Spd_Ki;
            set => SetProperty(ref DebugParam.PID_Spd_Ki, value);
        }
        //速度限制PI参数
        public CJNC_DataViewModel PID_SpdLimt_Kp
        {
            get => DebugParam.PID_SpdLimt_Kp;
            set => SetProperty(ref DebugParam.PID_SpdLimt_Kp, value);
        }
        public CJNC_DataViewModel PID_SpdLimt_Ki
        {
            get => DebugParam.PID_SpdLimt_Ki;
            set => SetProperty(ref DebugParam.PID_SpdLimt_Ki, value);
        }
        //母线电流PI参数
        public CJNC_DataViewModel PID_BusLimt_Kp
        {
            get => DebugParam.PID_BusLimt_Kp;
            set => SetProperty(ref DebugParam.PID_BusLimt_Kp, value);
        }
        public CJNC_DataViewModel PID_BusLimt_Ki
        {
            get => DebugParam.PID_BusLimt_Ki;
            set => SetProperty(ref DebugParam.PID_BusLimt_Ki, value);
        }
        //防滑PI参数
        public CJNC_DataViewModel PID_Anti_Kp
        {
            get => DebugParam.PID_Anti_Kp;
            set => SetProperty(ref DebugParam.PID_Anti_Kp, value);
        }
        public CJNC_DataViewModel PID_Anti_Ki
        {
            get => DebugParam.PID_Anti_Ki;
            set => SetProperty(ref DebugParam.PID_Anti_Ki, value);
        }
        //HOLD PI参数
        public CJNC_DataViewModel PID_Hold_Kp
        {
            get => DebugParam.PID_Hold_Kp;
            set => SetProperty(ref DebugParam.PID_Hold_Kp, value);
        }
        public CJNC_DataViewModel PID_Hold_Ki
        {
            get => DebugParam.PID_Hold_Ki;
            set => SetProperty(ref DebugParam.PID_Hold_Ki, value);
        }
        public CJNC_DataViewModel ShortCircuProcEnable
        {
            get => DebugParam.ShortCircuProcEnable;
            set => SetProperty(ref DebugParam.ShortCircuProcEnable, value);
        }
        #endregion DebugParam

        #region TCS控制
        /// <summary>
        /// TCS group; these four form EditParametersList[9], the last slot of the array.
        /// </summary>
        public CJNC_DataViewModel TCSEnable
        {
            get => tcs.TCSEnable;
            set => SetProperty(ref tcs.TCSEnable, value);
        }
        public CJNC_DataViewModel TCSStartThrold
        {
            get => tcs.TCSStartThrold;
            set => SetProperty(ref tcs.TCSStartThrold, value);
        }
        public CJNC_DataViewModel TCSAccThrold
        {
            get => tcs.TCSAccThrold;
            set => SetProperty(ref tcs.TCSAccThrold, value);
        }
        public CJNC_DataViewModel TCSHighThrold
        {
            get => tcs.TCSHighThrold;
            set => SetProperty(ref tcs.TCSHighThrold, value);
        }
        #endregion

        #region 循环换相
        /// <summary>
        /// Backed by the same DebugParam object as the PI gains above, so they share its lifetime.
        /// </summary>
        public CJNC_DataViewModel CycleGearEn
        {
            get => DebugParam.CycleGearEn;
            set => SetProperty(ref DebugParam.CycleGearEn, value);
        }
        public CJNC_DataViewModel Phase1Cal_PosAD
        {
            get => DebugParam.Phase1Cal_PosAD;
            set => SetProperty(ref DebugParam.Phase1Cal_PosAD, value);
        }
        public CJNC_DataViewModel Phase2Cal_PosAD
        {
            get => DebugParam.Phase2Cal_PosAD;
            set => SetProperty(ref DebugParam.Phase2Cal_PosAD, value);
        }
        public CJNC_DataViewModel DCCal_PosAD
        {
            get => DebugParam.DCCal_PosAD;
            set => SetProperty(ref DebugParam.DCCal_PosAD, value);
        }
        #endregion 循环换相

        #region Debug 旋转方向
        public CJNC_DataViewModel VetorDir
        {
            get => DebugParam.VetorDir;
            set => SetProperty(ref DebugParam.VetorDir, value);
        }
        public CJNC_DataViewModel MotorDir
        {
            get => DebugParam.MotorDir;
            set => SetProperty(ref DebugParam.MotorDir, value);
        }
        #endregion

        #region 步进速度长度
        public CJNC_DataViewModel SpdStepLen
        {
            get => DebugParam.SpdStepLen;
            set => SetProperty(ref DebugParam.SpdStepLen, value);
        }
        #endregion
        #endregion Properties

        /// <summary>
        /// Bound command whose string parameter selects an action in BtnTrgEventDic.
        /// </summary>
        public RelayCommand<string> ButtonClickCommand
        {
            get => sButtonClickCommand;
            set => SetProperty(ref sButtonClickCommand, value);
        }
        /// <summary>
        /// Visible while a read or save runs; it is assigned both inside worker tasks and on the
        /// thread that resumes after each await.
        /// </summary>
        public Visibility LoadingVisable
        {
            get => _LoadingVisable;
            set => SetProperty(ref _LoadingVisable, value);
        }
        /// <summary>
        /// Index of the selected tab and of the EditParametersList slot that read and save use. A
        /// value outside 0 to 9 makes the list access throw inside the worker's try, so the
        /// operation ends as a reported failure, not a crash.
        /// </summary>
        public int TabSelectIndex
        {
            get => tabSelectIndex;
            set => SetProperty(ref tabSelectIndex, value);
        }

        /// <summary>
        /// Field initializers run before this body, so the data objects already exist when
        /// ParamConfigInitialization collects their instances.
        /// </summary>
        public EditParametersView()
        {
            _LoadingVisable = Visibility.Hidden;
            // Set through the property, unlike the loading field above, so this does raise a
            // change notification.
            TabSelectIndex = 0;
            // Fills slot n of EditParametersList with the entries read and saved when
            // TabSelectIndex is n. The order of the Add calls is the order in which values are
            // sent to and fetched from the device. It reads through the property getters, so it
            // must run before any read or save.
            ParamConfigInitialization();
            // Only these two keys do anything; any other parameter string reaches the command and
            // is ignored.
            BtnTrgEventDic = new Dictionary<string, Action>() { { "ReadParamBtn", ReadParametersData }, { "SaveParamBtn", SaveParametersData } };
            ButtonClickCommand = new(param =>
            {
                // With the port closed, every button click is dropped without a message.
                if (SystemClass.DebugPort.IsOpen == false) return;//没有打开串口
                // The null test comes first because Dictionary.TryGetValue throws on a null key.
                if (param != null && BtnTrgEventDic.TryGetValue(param, out var trgAction))
                {
                    trgAction?.Invoke();
                }
            });
        }

        //页面加载完成（读取参数）
        public async void TabLoaded(object sender, RoutedEventArgs e)
        {
            #region 读取数据
            // The delay runs on a thread-pool thread and ReadParametersData starts there. Because
            // that method is async void, this await completes once the read reaches its first
            // pending await, not when the values have arrived.
            await Task.Run(() =>
            {
                Thread.Sleep(500);
                ReadParametersData();
            });
            #endregion
        }

        //页面切换
        public async void TabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a bubbling routed event, so combo boxes and other selectors
            // inside a tab raise it too; only events whose Source is a TabControl start a re-read.
            if (e.Source is System.Windows.Controls.TabControl)
            {
                #region 读取数据
                await Task.Run(() =>
                {
                    // Waits 100 ms, then reads the slot for whatever TabSelectIndex holds at that
                    // moment.
                    Thread.Sleep(100);
                    ReadParametersData();
                });
                #endregion
            }
        }

        /// <summary>
        /// 读取参数
        /// </summary>
        async void ReadParametersData()
        {
            // Does nothing when the port is closed, not even a message, matching the button guard.
            if (SystemClass.DebugPort.IsOpen)
            {
                LoadingVisable = Visibility.Visible;
                // Device I/O runs on the thread pool; exceptions are caught inside, so only this
                // flag carries the outcome back.
                bool res = await Task.Run(() =>
                {
                    bool res = true;
                    try
                    {
                        // Entries are read in the order they were added. The first failure stops
                        // the loop, and entries already read keep their new values; there is no
                        // rollback.
                        foreach (var param in EditParametersList[TabSelectIndex])
                        {
                            // Entries without a UIDataType are skipped by both read and save.
                            if (param.UIDataType != null)
                            {
                                // Fetches the raw value at the entry's address, decoded as its
                                // data type, with 50 passed as the last argument; a null result is
                                // turned into an exception and so into a failure.
                                dynamic rData = SystemClass.SelsavanPowerProtocol.ReadData4Device(param.Adress, param.UIDataType, 50);
                                if (rData != null)
                                {
                                    // Converts raw to display value: raw 1200 with Ratio_B 200 and
                                    // Ratio_K 10 gives (1200 - 200) / 10 = 100. The operators are
                                    // bound at run time on the actual types, so integer operands
                                    // divide with truncation.
                                    var value = (rData - param.Ratio_B) / param.Ratio_K;
                                    // When Sourcce is set, the value is treated as an index into
                                    // it and capped at the last index: with Count 3, a value of 5
                                    // becomes 2 and 1 stays 1. Negative values are stored
                                    // unchanged, and entries without Sourcce take the value as is.
                                    param.Value = param.Sourcce == null ? value : (value >= param.Sourcce.Count ? param.Sourcce.Count - 1 : value);
                                }
                                else
                                    throw new Exception();
                            }
                        }
                        // Reached only when every entry was read; the line after the await hides
                        // the indicator on every path.
                        LoadingVisable = Visibility.Hidden;
                    }
                    catch
                    {
                        // The exception and its detail are discarded; the caller only learns that
                        // the read failed.
                        res = false;
                    }
                    return res;
                });
                LoadingVisable = Visibility.Hidden;
                if (!res)
                {
                    string str;
                    // Chooses the failure text by language key; any key not listed falls back to
                    // the English text.
                    switch (SystemClass.LanguageSelect)
                    {
                        case "zh-cn":
                            str = "读取失败";
                            break;
                        case "en-us":
                            str = "Read Failure";
                            break;
                        case "tail":
                            str = "ล้มเหลวในการอ่าน";
                            break;
                        default:
                            str = "Read Failure";
                            break;
                    }
                    HandyControl.Controls.MessageBox.Error(str, "Error Tips");
                }
            }
        }

        /// <summary>
        /// 保存参数
        /// </summary>
        public async void SaveParametersData()
        {
            // A closed port ends the save silently, the same as the read.
            if (SystemClass.DebugPort.IsOpen)
            {
                LoadingVisable = Visibility.Visible;
                // The whole write sequence runs on the thread pool, and its boolean result picks
                // which message box follows.
                if (await Task.Run(() =>
                {
                    bool res = true;
                    try
                    {
                        // Writes the selected slot in list order; the first failed write throws,
                        // which skips the remaining entries and both commands below.
                        foreach (var param in EditParametersList[TabSelectIndex])
                        {
                            if (param.UIDataType != null)
                            {
                                //在UI显示层，为了减小数值的放大后超出数据类型，所以数据范围是被锁住的，在显示上是其相对值，但是读到真实数据后是按照数据类型的全范围来做换算的
                                //在写入时转为写入，按照活的实际值。在UI层进行了反换算。
                                dynamic wData = param.Value * param.Ratio_K + param.Ratio_B;

                                // The written value is the inverse of the read conversion: 100
                                // with Ratio_K 10 and Ratio_B 200 gives 100 * 10 + 200 = 1200,
                                // which a later read turns back into 100. A false return throws,
                                // and the catch drops the entry name in the message.
                                if (!SystemClass.SelsavanPowerProtocol.WriteData2Device(param.Adress, param.UIDataType, wData, 50))
                                    throw new Exception(param.Name + "写入时出错!");
                            }
                        }
                        // Runs only after every entry write succeeded: writes byte 1 to address 0
                        // with 150 as the last argument; the error text names this step the
                        // parameter save.
                        if (!SystemClass.SelsavanPowerProtocol.WriteData2Device(0, "U8", (byte)1, 150))
                        {
                            throw new Exception("参数保存出错!");
                        }

                        // Sent only after address 0 succeeded: writes byte 1 to address 2, a step
                        // the error text names the device self-reset.
                        if (!SystemClass.SelsavanPowerProtocol.WriteData2Device(2, "U8", (byte)1, 150))
                        {
                            throw new Exception("设备自复位失败!");
                        }
                        // Holds the worker for one second after both commands, so the success
                        // message and hiding the indicator come only after that pause.
                        Thread.Sleep(1000);
                    }
                    catch
                    {
                        res = false;
                    }
                    return res;
                }))
                {
                    string str;
                    // Chooses the success text by language key, with English for any key not
                    // listed.
                    switch (SystemClass.LanguageSelect)
                    {
                        case "zh-cn":
                            str = "保存成功";
                            break;
                        case "en-us":
                            str = "Successfully Saved";
                            break;
                        case "tail":
                            str = "บันทึกความสำเร็จ";
                            break;
                        default:
                            str = "Successfully Saved";
                            break;
                    }
                    HandyControl.Controls.MessageBox.Success(str, "Success");
                }
                else
                {
                    string str;
                    // Same key mapping for the failure text, which also covers an invalid tab
                    // index and any single failed write.
                    switch (SystemClass.LanguageSelect)
                    {
                        case "zh-cn":
                            str = "保存失败";
                            break;
                        case "en-us":
                            str = "Save failed";
                            break;
                        case "tail":
                            str = "บันทึกล้มเหลว";
                            break;
                        default:
                            str = "Save failed";
                            break;
                    }
                    HandyControl.Controls.MessageBox.Error(str, "Error Tips");
                }
                // Unlike the read, the save hides the indicator only after its message box call
                // returns, on both paths.
                LoadingVisable = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 变量初始化
        /// </summary>
        private void ParamConfigInitialization()
        {
            //基本配置
            EditParametersList[0].Add(MaxSpeed);
            EditParametersList[0].Add(PhaseShift);
            EditParametersList[0].Add(HallType);
            EditParametersList[0].Add(Ploar);
            EditParametersList[0].Add(EncoderLines);
            EditParametersList[0].Add(MotorTempSensorSet);
            EditParametersList[0].Add(MotorTempSonsorWarning);
            EditParametersList[0].Add(MotorTempSonsorProtect);

            //油门配置
            EditParametersList[1].Add(UpValid);
            EditParametersList[1].Add(DownValid);
            EditParametersList[1].Add(UpProtected);
            EditParametersList[1].Add(DownProtected);
            EditParametersList[1].Add(RisingSpd);
            EditParametersList[1].Add(FallingSpd);
            EditParametersList[1].Add(DrivingMode);

            //电压电流相关
            EditParametersList[2].Add(VoltagePlantform);
            EditParametersList[2].Add(UnderVolProtect);
            EditParametersList[2].Add(UnderVolRecovery);
            EditParametersList[2].Add(OverVolProtect);
            EditParametersList[2].Add(OverVolRecovery);
            EditParametersList[2].Add(DischargeLimit);
            EditParametersList[2].Add(ChargeLimit);
            EditParametersList[2].Add(PhaseCurrentMax);

            //Controler
            EditParametersList[3].Add(CruiseKey);
            EditParametersList[3].Add(ParkKey);
            EditParametersList[3].Add(SlopModeEn);
            EditParametersList[3].Add(AntiTheftEn);
            EditParametersList[3].Add(BoostKey);
            EditParametersList[3].Add(BreakEn);
            EditParametersList[3].Add(SideSupportKey);
            EditParametersList[3].Add(ReverMode);
            EditParametersList[3].Add(ReverLimitTrq);
            EditParametersList[3].Add(ReverLimitSpd);

            //ThreeSpd
            EditParametersList[4].Add(ThrSpdMode);
            EditParametersList[4].Add(G1LimitSpd);
            EditParametersList[4].Add(G1LimitTrq);
            EditParametersList[4].Add(G2LimitSpd);
            EditParametersList[4].Add(G2LimitTrq);

            //WeakFlux
            EditParametersList[5].Add(WeakCurrent);
            EditParametersList[5].Add(FwResponseCoeffPlus);
            EditParametersList[5].Add(FwResponseCoeffMid);
            EditParametersList[5].Add(TqCmpCoeff1);
            EditParametersList[5].Add(TqCmpCoeff2);
            EditParametersList[5].Add(BusCurCmpCoeff);
            EditParametersList[5].Add(OpenWeakRatio);
            EditParametersList[5].Add(CloseWeakRatio);
            EditParametersList[5].Add(WeakSensitivity);

            //SpdAdjust
            EditParametersList[6].Add(SIFType);
            EditParametersList[6].Add(VelocityCoefficient);

            //EBS
            EditParametersList[7].Add(EBSCurrent);
            EditParametersList[7].Add(ExitEBSSpd);
            EditParametersList[7].Add(EnterEBSSpd);
            EditParametersList[7].Add(EBSTrqMode);

            //Debug
            EditParametersList[8].Add(IdqMinKp);
            EditParametersList[8].Add(IdqMinKi);
            EditParametersList[8].Add(IdqMaxKp);
            EditParametersList[8].Add(IdqMaxKi);
            EditParametersList[8].Add(PID_Spd_Kp);
            EditParametersList[8].Add(PID_Spd_Ki);
            EditParametersList[8].Add(PID_SpdLimt_Kp);
            EditParametersList[8].Add(PID_SpdLimt_Ki);
            EditParametersList[8].Add(PID_BusLimt_Kp);
            EditParametersList[8].Add(PID_BusLimt_Ki);
            EditParametersList[8].Add(PID_Anti_Kp);
            EditParametersList[8].Add(PID_Anti_Ki);
            EditParametersList[8].Add(PID_Hold_Kp);
            EditParametersList[8].Add(PID_Hold_Ki);
            // Closes slot 8, so it is written after all the PI gains of that tab.
            EditParametersList[8].Add(ShortCircuProcEnable);

            //TCS
            EditParametersList[9].Add(TCSEnable);
            // Slot 9 is the last; TabSelectIndex values 0 to 9 each have a list here.
            EditParametersList[9].Add(TCSStartThrold);
            EditParametersList[9].Add(TCSAccThrold);
            EditParametersList[9].Add(TCSHighThrold);
        }
    }
}
