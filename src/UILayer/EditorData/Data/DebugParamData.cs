/*
 * Declares the default descriptors for a debug page of controller parameters: fourteen PI gain
 * entries, three current offset entries, direction and speed-step settings, and two on/off
 * selections. Each field is a CJNC_DataViewModel filled in by an object initializer, so every
 * value is fixed when a DebugParamData is constructed, and nothing in the file reads or writes the
 * device. ShortCircuProcEnable picks its option labels from SystemClass.LanguageSelect while the
 * object is being built. Any value other than "zh-cn", "en-us" or "tail" therefore throws
 * NotImplementedException out of the constructor.
 */
using System;

using CyveBex.SELSAVANControl.DataView;

using System.Windows;
using System.Windows.Controls;

using System.ComponentModel;
using CyveBex.GlobalClass;

namespace CyveBex.UILayer.EditorData.Data
{
    /// <summary>
    /// All fourteen gain entries are I32 with the full Int32 range, default 10000, Ratio_K 1 and
    /// Ratio_B 0. Each Ki sits four addresses after its Kp (686/690, 726/730, 766/770, 846/850,
    /// 886/890), and the last two pairs run from 1084 to 1096 in steps of four. The U16 offsets are
    /// two apart at 930, 932 and 934, each defaulting to 1655 within 0 to 4096. MotorDir (1053) and
    /// VetorDir (1054) are adjacent I8 entries with ranges 0..1 and -1..1. CycleGearEn keeps one
    /// fixed Chinese label list whatever the language, and neither selection entry sets ValueMin or
    /// ValueMax.
    /// </summary>
    class DebugParamData
    {
        #region 公开变量
        /// <summary>
        /// Idq最小Kp增益
        /// </summary>
        public CJNC_DataViewModel IdqMinKp = new CJNC_DataViewModel()
        {
            EnAdress = 0,
            Name = "Idq最小Kp增益",
            Adress = 686,
            ValueMax = 2147483647,
            ValueMin = -2147483648,
            Value = 10000,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "I32",
        };

        /// <summary>
        /// Idq最小Ki增益
        /// </summary>
        public CJNC_DataViewModel IdqMinKi = new CJNC_DataViewModel()
        {
            EnAdress = 0,
            Name = "Idq最小Ki增益",
            Adress = 690,
            ValueMax = 2147483647,
            ValueMin = -2147483648,
            Value = 10000,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "I32",
        };

        /// <summary>
        /// Idq最大Kp增益
        /// </summary>
        public CJNC_DataViewModel IdqMaxKp = new CJNC_DataViewModel()
        {
            EnAdress = 0,
            Name = "Idq最大Kp增益",
            Adress = 726,
            ValueMax = 2147483647,
            ValueMin = -2147483648,
            Value = 10000,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "I32",
        };

        /// <summary>
        /// Idq最大Ki增益
        /// </summary>
        public CJNC_DataViewModel IdqMaxKi = new CJNC_DataViewModel()
        {
            EnAdress = 0,
            Name = "Idq最大Ki增益",
            Adress = 730,
            ValueMax = 2147483647,
            ValueMin = -2147483648,
            Value = 10000,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "I32",
        };

        /// <summary>
        /// 速度环Kp
        /// </summary>
        public CJNC_DataViewModel PID_Spd_Kp = new CJNC_DataViewModel()
        {
            EnAdress = 0,
            Name = "速度环Kp",
            Adress = 766,
            ValueMax = 2147483647,
            ValueMin = -2147483648,
            Value = 10000,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "I32",
        };

        /// <summary>
        /// 速度环Ki
        /// </summary>
        public CJNC_DataViewModel PID_Spd_Ki = new CJNC_DataViewModel()
        {
            EnAdress = 0,
            Name = "速度环Ki",
            Adress = 770,
            ValueMax = 2147483647,
            ValueMin = -2147483648,
            Value = 10000,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "I32",
        };

        /// <summary>
        /// 限速环Kp
        /// </summary>
        public CJNC_DataViewModel PID_SpdLimt_Kp = new CJNC_DataViewModel()
        {
            EnAdress = 0,
            Name = "限速环Kp",
            Adress = 846,
            ValueMax = 2147483647,
            ValueMin = -2147483648,
            Value = 10000,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "I32",
        };

        /// <summary>
        /// 限速环Ki
        /// </summary>
        public CJNC_DataViewModel PID_SpdLimt_Ki = new CJNC_DataViewModel()
        {
            EnAdress = 0,
            Name = "限速环Ki",
            Adress = 850,
            ValueMax = 2147483647,
            ValueMin = -2147483648,
            Value = 10000,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "I32",
        };

        /// <summary>
        /// 母线限流闭环Kp
        /// </summary>
        public CJNC_DataViewModel PID_BusLimt_Kp = new CJNC_DataViewModel()
        {
            EnAdress = 0,
            Name = "母线限流环Kp",
            Adress = 886,
            ValueMax = 2147483647,
            ValueMin = -2147483648,
            Value = 10000,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "I32",
        };

        /// <summary>
        /// 母线限流闭环Ki
        /// </summary>
        public CJNC_DataViewModel PID_BusLimt_Ki = new CJNC_DataViewModel()
        {
            EnAdress = 0,
            Name = "母线限流环Ki",
            Adress = 890,
            ValueMax = 2147483647,
            ValueMin = -2147483648,
            Value = 10000,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "I32",
        };

        /// <summary>
        /// 防盗闭环Kp
        /// </summary>
        public CJNC_DataViewModel PID_Anti_Kp = new CJNC_DataViewModel()
        {
            EnAdress = 0,
            Name = "防盗环Kp",
            Adress = 1084,
            ValueMax = 2147483647,
            ValueMin = -2147483648,
            Value = 10000,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "I32",
        };

        /// <summary>
        /// 防盗闭环Ki
        /// </summary>
        public CJNC_DataViewModel PID_Anti_Ki = new CJNC_DataViewModel()
        {
            EnAdress = 0,
            Name = "防盗环Ki",
            Adress = 1088,
            ValueMax = 2147483647,
            ValueMin = -2147483648,
            Value = 10000,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "I32",
        };

        /// <summary>
        /// 驻坡闭环Kp
        /// </summary>
        public CJNC_DataViewModel PID_Hold_Kp = new CJNC_DataViewModel()
        {
            EnAdress = 0,
            Name = "驻坡环Kp",
            Adress = 1092,
            ValueMax = 2147483647,
            ValueMin = -2147483648,
            Value = 10000,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "I32",
        };

        /// <summary>
        /// 驻坡闭环Ki
        /// </summary>
        public CJNC_DataViewModel PID_Hold_Ki = new CJNC_DataViewModel()
        {
            EnAdress = 0,
            Name = "驻坡环Ki",
            Adress = 1096,
            ValueMax = 2147483647,
            ValueMin = -2147483648,
            Value = 10000,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "I32",
        };

        #region 材料类
        /// <summary>
        /// 短路保护是否开启
        /// </summary>
        public CJNC_DataViewModel ShortCircuProcEnable = new CJNC_DataViewModel()
        {
            Name = "短路保护使能:",
            Sourcce = SystemClass.LanguageSelect switch
            {
                "zh-cn" => new BindingList<string>() { "关闭", "开启", "请设置" },
                "en-us" => new BindingList<string>() { "Close", "Open", "None" },
                "tail" => new BindingList<string>() { "ปิด", "เปิด", "ยังไม่ได้ตั้งค่า" },
                _ => throw new NotImplementedException()
            },
            Adress = 1100,
            EnAdress = 0,
            Value = 0,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "U8",
        };

        /// <summary>
        /// 循环挡是否开启
        /// </summary>
        public CJNC_DataViewModel CycleGearEn = new CJNC_DataViewModel()
        {
            Name = "循环挡使能:",
            Sourcce = new BindingList<string>() { "关闭", "开启", "请设置" },
            Adress = 1064,
            EnAdress = 0,
            Value = 0,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "U8",
        };

        /// <summary>
        /// 相电流A的offset
        /// </summary>
        public CJNC_DataViewModel Phase1Cal_PosAD = new CJNC_DataViewModel()
        {

            EnAdress = 0,
            Name = "相线1_Offset:",
            Adress = 930,
            ValueMax = 4096,
            ValueMin = 0,
            Value = 1655,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "U16",
        };

        /// <summary>
        /// 相电流B的offset
        /// </summary>
        public CJNC_DataViewModel Phase2Cal_PosAD = new CJNC_DataViewModel()
        {

            EnAdress = 0,
            Name = "相线2_Offset:",
            Adress = 932,
            ValueMax = 4096,
            ValueMin = 0,
            Value = 1655,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "U16",
        };

        /// <summary>
        /// 母线电流的offset
        /// </summary>
        public CJNC_DataViewModel DCCal_PosAD = new CJNC_DataViewModel()
        {

            EnAdress = 0,
            Name = "母线Offset:",
            Adress = 934,
            ValueMax = 4096,
            ValueMin = 0,
            Value = 1655,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "U16",
        };


        /// <summary>
        /// 矢量方向
        /// </summary>
        public CJNC_DataViewModel VetorDir = new CJNC_DataViewModel()
        {

            EnAdress = 0,
            Name = "矢量方向:",
            Adress = 1054,
            ValueMax = 1,
            ValueMin = -1,
            Value = -1,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "I8",
        };

        /// <summary>
        /// 电机方向
        /// </summary>
        public CJNC_DataViewModel MotorDir = new CJNC_DataViewModel()
        {

            EnAdress = 0,
            Name = "电机方向:",
            Adress = 1053,
            ValueMax = 1,
            ValueMin = 0,
            Value = 1,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "I8",
        };

        /// <summary>
        /// 速度步长
        /// </summary>
        public CJNC_DataViewModel SpdStepLen = new CJNC_DataViewModel()
        {

            EnAdress = 0,
            Name = "速度步长:",
            Adress = 1056,
            ValueMax = 100,
            ValueMin = 0,
            Value = 5,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "U8",
        };
        #endregion
        #endregion
    }
}
