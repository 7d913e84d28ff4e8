/*
 * Describes the three-speed settings: speed-limit and current-limit percentages for gears G1 and
 * G2, and a selection for the three-speed mode. ThrSpdMode takes its labels from
 * SystemClass.LanguageSelect as the object is built, so an unknown language throws
 * NotImplementedException from the constructor.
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
    /// The four limits are I16 with range 10 to 100, default 100 and Ratio_K 10. Each gear's
    /// current limit sits two addresses below its speed limit: 1014/1016 for G1 and 1018/1020 for
    /// G2. ThrSpdMode defaults to 2, which is the position of the last, "None" label in its
    /// three-item list, and it sets no ValueMin or ValueMax.
    /// </summary>
    class ThreeSpdData
    {
        #region 公开变量
        /// <summary>
        /// G1转速限制
        /// </summary>
        public CJNC_DataViewModel G1LimitSpd = new CJNC_DataViewModel()
        {
            Name = "G1限速(%):",
            Adress = 1016,
            ValueMax = 100,
            ValueMin = 10,
            Value = 100,
            EnAdress = 0,
            Ratio_K = 10,
            Ratio_B = 0,
            UIDataType = "I16",
        };

        /// <summary>
        /// G1电流限制
        /// </summary>
        public CJNC_DataViewModel G1LimitTrq = new CJNC_DataViewModel()
        {
            Name = "G1限流(%):",
            Adress = 1014,
            ValueMax = 100,
            ValueMin = 10,
            Value = 100,
            EnAdress = 0,
            Ratio_K = 10,
            Ratio_B = 0,
            UIDataType = "I16",
        };

        /// <summary>
        /// G2转速限制
        /// </summary>
        public CJNC_DataViewModel G2LimitSpd = new CJNC_DataViewModel()
        {
            Name = "G2限速(%):",
            Adress = 1020,
            ValueMax = 100,
            ValueMin = 10,
            EnAdress = 0,
            Value = 100,
            Ratio_K = 10,
            Ratio_B = 0,
            UIDataType = "I16",
        };
        /// <summary>
        /// G2电流限制
        /// </summary>
        public CJNC_DataViewModel G2LimitTrq = new CJNC_DataViewModel()
        {
            Name = "G2限流(%):",
            Adress = 1018,
            ValueMax = 100,
            ValueMin = 10,
            EnAdress = 0,
            Value = 100,
            Ratio_K = 10,
            Ratio_B = 0,
            UIDataType = "I16",
        };

        /// <summary>
        /// 三速模式
        /// </summary>
        public CJNC_DataViewModel ThrSpdMode = new CJNC_DataViewModel()
        {
            Name = "三速模式:",
            Value = 2,
            Sourcce = SystemClass.LanguageSelect switch
            {
                "zh-cn" => new BindingList<string>() { "拨动", "点动", "请设置" },
                "en-us" => new BindingList<string>() { "Toggle", "Jog", "None" },
                "tail" => new BindingList<string>() { "สลับ", "แตะเบา ๆ", "ยังไม่ได้ตั้งค่า" },
                _ => throw new NotImplementedException()
            },
            Adress = 1050,
            EnAdress = 0,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "U8",
        };
        #endregion
    }
}
