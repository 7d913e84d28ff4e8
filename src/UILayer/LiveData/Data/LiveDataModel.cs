/*
 * Holds the state behind a live monitoring view. The constructor fills a fixed set of
 * CJNC_DataViewModel descriptors, and each one pairs a display label with an Adress, a
 * Ratio_K/Ratio_B pair, a value range and a UIDataType string. Enumerated descriptors also get a
 * Sourcce list of labels. Three fault tables line up row by row, giving fault names in Chinese,
 * Thai and English with the same second-column text in each. ErrorList starts empty and the
 * loading indicator starts hidden. The class only holds data: nothing here reads, sends or
 * refreshes a value.
 */
using CommunityToolkit.Mvvm.Input;
using CyveBex.SELSAVANControl.DataView;
using CyveBex.GlobalClass;
using static CyveBex.GlobalClass.SystemClass;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace CyveBex.UILayer.LiveData.Data
{
    /// <summary>
    /// All members are public fields, so callers read or replace entries directly. The descriptor
    /// fields stay null until the constructor has run.
    /// </summary>
    class LiveDataModel
    {
        public CJNC_DataViewModel FSMMode;
        /// <summary>
        /// Numeric readings. Every FLOAT entry among them carries a Ratio_K other than 1, while the
        /// integer-typed ones (I16, I8, U32) keep Ratio_K at 1.
        /// </summary>
        public CJNC_DataViewModel MotorSpd,BusVoltage,GearStatus,VechiState,OutputPower, PhaseCurrent, BusCurrent, MCUTemp,MotorTemp, HandleOutputV, MCErrorCode;
        /// <summary>
        /// Switch inputs. All nine are built the same way: a U8 value with range 0..1, Ratio_K 1
        /// and Ratio_B 0, each at its own Adress.
        /// </summary>
        public CJNC_DataViewModel CruiseKey, ReverseKey,BreakKey, ParkKey, BoostKey, TS0Key, TS1Key, SideKey, AntitheftKey;
        public CJNC_DataViewModel HallState, FOCState;
        /// <summary>
        /// Holds 25 rows of {name, pattern text}. Row n here matches row n of the Thai and English
        /// tables, and the second column is identical across all three, so one index serves
        /// whichever language table is picked. Rows 10 to 12 repeat the same name and pattern, so a
        /// name alone does not identify a row.
        /// </summary>
        public readonly BindingList<string[]> FaultCodeDict_zh = new BindingList<string[]>()
        {
            new string[]{ "系统过压", "1长1短" },
            new string[]{ "系统欠压", "1长1短" },
            new string[]{ "系统过温", "2长4短" },
            new string[]{ "电机过温", "3长1短" },
            new string[]{ "启动失败", "2长3短" },
            new string[]{ "速度传感器故障", "2长2短" },
            new string[]{ "相过流", "1长3短" },
            new string[]{ "电机过载", "1长3短" },
            new string[]{ "相间硬件短路", "1长4短" },
            new string[]{ "母线过流", "1长3短" },
            new string[]{ "速度传感器故障", "2长3短" },
            new string[]{ "速度传感器故障", "2长3短" },
            new string[]{ "速度传感器故障", "2长3短" },
            new string[]{ "电机启动过时", "2长1短" },
            new string[]{ "电机堵转", "2长1短" },
            new string[]{ "电流传感器故障", "2长3短" },
            new string[]{ "软件故障", "2长3短" },
            new string[]{ "软件参数错误", "2长3短" },
            new string[]{ "", "2长3短" },
            new string[]{ "", "2长3短" },
            new string[]{ "转把故障", "3长2短" },
            new string[]{ "系统温度传感器故障", "2长3短" },
            new string[]{ "电机温度传感器故障", "2长3短" },
            new string[]{ "系统防盗", "2长3短" },
            new string[]{ "转把初始化故障", "3长2短" },
        };
        /// <summary>
        /// Has the same length and row order as the Chinese table. The pattern column keeps the
        /// Chinese text instead of a Thai one, so it stays equal across tables.
        /// </summary>
        public readonly BindingList<string[]> FaultCodeDict_tail = new BindingList<string[]>()//泰语
        {
            new string[]{ "ระบบแรงดันเกิน", "1长1短" },
            new string[]{ "ระบบ ภายใต้แรงดันไฟฟ้า", "1长1短" },
            new string[]{ "ระบบมากกว่าอุณหภูมิ", "2长4短" },
            new string[]{ "มอเตอร์เกินอุณหภูมิ", "3长1短" },
            new string[]{ "เริ่มต้นล้มเหลว", "2长3短" },
            new string[]{ "ความล้มเหลวของเซ็นเซอร์ความเร็ว", "2长2短" },
            new string[]{ "เฟสมากกว่าปัจจุบัน", "1长3短" },
            new string[]{ "มอเตอร์เกินพิกัด", "1长3短" },
            new string[]{ "ลัดวงจรฮาร์ดแวร์ระหว่างเฟส", "1长4短" },
            new string[]{ "Busbar มากกว่าปัจจุบัน", "1长3短" },
            new string[]{ "ความล้มเหลวของเซ็นเซอร์ความเร็ว", "2长3短" },
            new string[]{ "ความล้มเหลวของเซ็นเซอร์ความเร็ว", "2长3短" },
            new string[]{ "ความล้มเหลวของเซ็นเซอร์ความเร็ว", "2长3短" },
            new string[]{ "หมดเวลาเริ่มต้น", "2长1短" },
            new string[]{ "แผงลอยมอเตอร์", "2长1短" },
            new string[]{ "ความล้มเหลวของเซ็นเซอร์ปัจจุบัน", "2长3短" },
            new string[]{ "SoftwareFault", "2长3短" },
            new string[]{ "ความล้มเหลวของซอฟต์แวร์", "2长3短" },
            new string[]{ "", "2长3短" },
            new string[]{ "", "2长3短" },
            new string[]{ "การจัดการความล้มเหลว", "3长2短" },
            new string[]{ "ระบบเซ็นเซอร์อุณหภูมิล้มเหลว", "2长3短" },
            new string[]{ "เซ็นเซอร์อุณหภูมิมอเตอร์ล้มเหลว", "2长3短" },
            new string[]{ "ระบบป้องกันการโจรกรรม", "2长3短" },
            new string[]{ "จัดการความล้มเหลวในการเริ่มต้น", "3长2短" },
        };
        /// <summary>
        /// Has the same 25 rows in the same order as the other two tables. Only the name column
        /// differs.
        /// </summary>
        public readonly BindingList<string[]> FaultCodeDict_en = new BindingList<string[]>()
        {
            new string[]{ "SystemOvervoltage", "1长1短" },
            new string[]{ "SystemUndervoltage", "1长1短" },
            new string[]{ "SystemOvertemperature", "2长4短" },
            new string[]{ "MotorOvertemperature", "3长1短" },
            new string[]{ "FAIL TO START", "2长3短" },
            new string[]{ "HALLSensorFault", "2长2短" },
            new string[]{ "PhaseOvercurrent", "1长3短" },
            new string[]{ "MotorOverload", "1长3短" },
            new string[]{ "PhaseShortCircuit", "1长4短" },
            new string[]{ "BusOvercurrent", "1长3短" },
            new string[]{ "HALLSensorFault", "2长3短" },
            new string[]{ "HALLSensorFault", "2长3短" },
            new string[]{ "HALLSensorFault", "2长3短" },
            new string[]{ "StartTimeout", "2长1短" },
            new string[]{ "MotorStall", "2长1短" },
            new string[]{ "CurrentSensorFault", "2长3短" },
            new string[]{ "SoftwareFault", "2长3短" },
            new string[]{ "ParameterFault", "2长3短" },
            new string[]{ "", "2长3短" },
            new string[]{ "", "2长3短" },
            new string[]{ "HandleFault", "3长2短" },
            new string[]{ "SysTemperSensorFault", "2长3短" },
            new string[]{ "MotorTemperSensorFault", "2长3短" },
            new string[]{ "Anti-Theft", "2长3短" },
            new string[]{ "HandleInitFault", "3长2短" },
        };
        /// <summary>
        /// As a BindingList, it raises ListChanged on each add or remove, so views bound to it
        /// follow changes without a manual refresh.
        /// </summary>
        public BindingList<FaultCode> ErrorList ;
        /// <summary>
        /// In WPF, Hidden keeps the element's layout space, whereas Collapsed would remove it.
        /// </summary>
        public Visibility LoadingVisable;
        /// <summary>
        /// The constructor does not set this, so it is null until assigned.
        /// </summary>
        public RelayCommand<string> ButtonClickCommand;
        /// <summary>
        /// The constructor leaves this null, like ButtonClickCommand.
        /// </summary>
        public string EmptyPushTIps;

        /// <summary>
        /// Each descriptor is built on its own and none reads another, so the order of these
        /// assignments has no effect.
        /// </summary>
        public LiveDataModel()
        {
            // This is the only descriptor here with no ValueMax or ValueMin. Its seven Sourcce
            // labels cover the values 0 through 6.
            FSMMode = new CJNC_DataViewModel()
            {
                Name = "驱动状态:",Adress = 0x39 , Value = 0,
                Sourcce = new BindingList<string>() { "Ready", "SelfTest", "PowerUp", "PowerDown", "Run", "Stop", "Fault" },
                Ratio_K = 1.0,Ratio_B = 0.0,UIDataType = "U8",
            };
            // ValueMin..ValueMax is 0..2, which covers exactly the three indexes of Sourcce, so
            // each allowed value has a label.
            GearStatus = new CJNC_DataViewModel()
            {
                Name = "车辆挡位:", Value = 0, ValueMax = 2, ValueMin = 0,Adress = 0xC0,
                Ratio_K = 1.0, Ratio_B = 0.0,
                Sourcce = new BindingList<string>(){"G1", "G2", "G3"},
                UIDataType = "U8"
                 
            };
            // The range 0..8 matches the nine Sourcce labels one-to-one.
            VechiState = new CJNC_DataViewModel()
            {
                Name = "车辆状态:", Value = 0, ValueMax = 8, ValueMin = 0, Adress = 0xCB,
                Ratio_K = 1.0, Ratio_B = 0.0,
                Sourcce = new BindingList<string>() {"Park", "Run", "Brake", "AntiTheft", "Reverse", "Cruise", "Fault", "AutoHold", "Assistance"},
                UIDataType = "U8"
 
            };
            // The range 0..1 matches the two labels, MTPA at 0 and WEAK at 1.
            FOCState = new CJNC_DataViewModel()
            {
                Name = "驱动模式:", Value = 0, ValueMax = 1, ValueMin = 0,
                Ratio_K = 1.0, Ratio_B = 0.0,Adress = 0xF5,
                Sourcce = new BindingList<string>() { "MTPA" , "WEAK"},
                UIDataType = "U8"
            };
            // Adress is written in decimal here: 105 is 0x69. The range ±10000 sits inside the
            // signed 16-bit range given by I16.
            MotorSpd = new CJNC_DataViewModel() 
            { 
                Name = "电机转速", Value = 0, ValueMax = 10000, ValueMin = -10000, Adress = 105 ,
                Ratio_K = 1.0, Ratio_B = 0.0,
                UIDataType = "I16"
            };
            // This starts at Value 50 rather than 0, with ValueMin 3, so even the initial value
            // lies inside the range.
            BusVoltage = new CJNC_DataViewModel()
            {
                Name = "电池电压(V)",Value = 50, ValueMax = 1000,ValueMin = 3,Adress = 0x71, 
                Ratio_K = 10, Ratio_B = 0.0,
                UIDataType = "FLOAT"
            };
            // Adress 115 is 0x73. The range −100..100 allows negative output power.
            OutputPower = new CJNC_DataViewModel()
            {
                Name = "OutputPower", Value = 50, ValueMax = 100, ValueMin = -100,Adress = 115, 
                Ratio_K = 1000,Ratio_B = 0,
                UIDataType = "FLOAT"
            };
            // The range is symmetric at ±1600, with Ratio_K 33.03.
            PhaseCurrent = new CJNC_DataViewModel()
            {
                Name = "相电流(A)", Value = 0, ValueMax = 1600, ValueMin = -1600, Adress = 0xE0,
                Ratio_K = 33.03, Ratio_B = 0.0,
                UIDataType = "FLOAT"
            };
            // Adress 119 is 0x77. The range ±400 allows current in both directions.
            BusCurrent = new CJNC_DataViewModel() 
            { 
                Name = "母线电流(A)", Value = 0, ValueMax = 400, ValueMin = -400, Adress = 119,
                Ratio_K = 10, Ratio_B = 0.0,
                UIDataType = "FLOAT"
            };

            // −128..127 is the full signed 8-bit range given by I8. This entry and MotorTemp are
            // the only descriptors here with a non-zero Ratio_B (40).
            MCUTemp = new CJNC_DataViewModel()
            {
                Name = "电控温度(℃)", Value = 0, ValueMax = 127, ValueMin = -128, Adress = 0xDE, 
                Ratio_K = 1.0, Ratio_B = 40.0,
                UIDataType = "I8"
            };
            // This has the same type, range and Ratio_B as MCUTemp, at the next Adress (0xDF after
            // 0xDE).
            MotorTemp = new CJNC_DataViewModel()
            {
                Name = "电机温度(℃)", Value = 0, ValueMax = 127, ValueMin = -128, Adress = 0xDF,
                Ratio_K = 1.0, Ratio_B = 40.0,
                UIDataType = "I8"
            };
            // The range 0..5 pairs with Ratio_K 744.3.
            HandleOutputV = new CJNC_DataViewModel()
            {
                Name = "转把电压(V)",Value = 0, ValueMax = 5, ValueMin = 0, Adress = 0xDC,
                Ratio_K = 744.3, Ratio_B = 0,
                UIDataType = "FLOAT"
            };
            // 4294967295 is 2^32 − 1, the full unsigned 32-bit range given by U32. Its Adress 0xEF
            // directly follows the switch block.
            MCErrorCode = new CJNC_DataViewModel()
            {
                Name = "故障码", Value = 0, ValueMax = 4294967295, ValueMin = 0,
                Ratio_K = 1.0,Ratio_B = 0.0,Adress = 0xEf, 
                UIDataType = "U32"
            };
            // Treated as a single 0..1 flag, with U8 and unit scaling like the switch inputs.
            HallState = new CJNC_DataViewModel()
            {
                Name = "电机霍尔", Value = 0, ValueMax = 1, ValueMin = 0, Ratio_K = 1.0,Ratio_B = 0.0,
                Adress = 0x5A,  UIDataType = "U8"

            };

            // Seven switch entries, from here through BoostKey, sit at consecutive addresses 0xE8
            // to 0xEE, in order: brake, anti-theft, park, cruise, reverse, side stand, boost.
            BreakKey= new CJNC_DataViewModel()
            {
                Name = "刹车", Value = 0, ValueMax = 1, ValueMin = 0, Ratio_K = 1.0, Ratio_B = 0.0,
                Adress = 0xE8,
                UIDataType = "U8"

            };
            AntitheftKey = new CJNC_DataViewModel()
            {
                Name = "防盗", Value = 0, ValueMax = 1, ValueMin = 0, Ratio_K = 1.0, Ratio_B = 0.0,
                Adress = 0xE9,
                UIDataType = "U8"

            };
            ParkKey= new CJNC_DataViewModel()
            {
                Name = "驻车", Value = 0, ValueMax = 1, ValueMin = 0, Ratio_K = 1.0, Ratio_B = 0.0,
                Adress = 0xEA,
                UIDataType = "U8"

            };
            CruiseKey = new CJNC_DataViewModel()
            {
                Name = "巡航", Value = 0, ValueMax = 1, ValueMin = 0, Ratio_K = 1.0, Ratio_B = 0.0,
                Adress = 0xEB,
                UIDataType = "U8"

            };
            ReverseKey = new CJNC_DataViewModel()
            {
                Name = "倒车", Value = 0, ValueMax = 1, ValueMin = 0, Ratio_K = 1.0, Ratio_B = 0.0,
                Adress = 0xEC,
                UIDataType = "U8"

            };
            SideKey = new CJNC_DataViewModel()
            {
                Name = "侧撑", Value = 0, ValueMax = 1, ValueMin = 0, Ratio_K = 1.0, Ratio_B = 0.0,
                Adress = 0xED,
                UIDataType = "U8"

            };
            BoostKey= new CJNC_DataViewModel()
            {
                Name = "BOOST", Value = 0, ValueMax = 1, ValueMin = 0, Ratio_K = 1.0, Ratio_B = 0.0,
                Adress = 0xEE,
                UIDataType = "U8"

            };
            // TS0Key and TS1Key take 0xF3 and 0xF4, just below FOCState at 0xF5.
            TS0Key = new CJNC_DataViewModel()
            {
                Name = "三速0", Value = 0, ValueMax = 1, ValueMin = 0, Ratio_K = 1.0, Ratio_B = 0.0,
                Adress = 0xF3,UIDataType="U8"

            };
            TS1Key = new CJNC_DataViewModel()
            {
                Name = "三速1", Value = 0, ValueMax = 1, ValueMin = 0, Ratio_K = 1.0, Ratio_B = 0.0,
                Adress = 0xF4, UIDataType = "U8"

            };
            // Starts with no entries, so a view bound to it shows an empty list at first.
            ErrorList = new BindingList<FaultCode>();
            // The loading indicator starts hidden, and nothing in this class shows it.
            LoadingVisable = Visibility.Hidden;
            
        }


    }
}
