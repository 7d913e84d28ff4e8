/*
 * Describes throttle settings: a riding-mode selection, four voltage thresholds, and acceleration
 * and deceleration rates. DrivingMode chooses its labels from SystemClass.LanguageSelect at
 * construction, so an unknown language throws NotImplementedException. The four voltage entries
 * are FLOAT with Ratio_K 744.73, placed two apart from 1036 to 1042, and none of them sets
 * EnAdress.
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
    /// The defaults nest the valid window inside the protection limits: 0.15 &lt; 1 &lt; 4 &lt;
    /// 4.85 V. The ranges overlap (UpValid 2.5..5.5, UpProtected 4.5..5.5), so the ranges alone do
    /// not keep that order. DrivingMode allows 0 to 3, and 3 is the position of the unset label in
    /// its four-item list. RisingSpd and FallingSpd are I32 at 668 and 672, each with range 1 to
    /// 100, default 20 and Ratio_K 1000.
    /// </summary>
    class ThrottleData
    {
        #region 公开变量
        /// <summary>
        /// 骑行模式
        /// </summary>
        public CJNC_DataViewModel DrivingMode = new CJNC_DataViewModel()
        {
            EnAdress = 0,
            Name = "骑行模式:",
            Sourcce = SystemClass.LanguageSelect switch
            {
                "zh-cn" => new BindingList<string>() { "柔和", "普通", "运动", "未设置" },
                "en-us" => new BindingList<string>() { "ECO", "NORMAL", "SPORT", "NONE" },
                "tail" => new BindingList<string>() { "นุ่มนวล", "ทั่วไป", "กีฬา", "ยังไม่ได้ตั้งค่า" },
                _ => throw new NotImplementedException()
            },

            Adress = 1065,
            ValueMax = 3,
            ValueMin = 0,
            Value = 0,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "U8",
        };

        /// <summary>
        /// 有效上限
        /// </summary>
        public CJNC_DataViewModel UpValid = new CJNC_DataViewModel()
        {
            Name = "有效上限(V):",
            Value = 4,
            UIDataType = "FLOAT",
            ValueMax = 5.5,
            ValueMin = 2.5,
            Ratio_K = 744.73,
            Ratio_B = 0,
            Adress = 1036,
        };

        /// <summary>
        /// 有效下限
        /// </summary>
        public CJNC_DataViewModel DownValid = new CJNC_DataViewModel()
        {
            Name = "有效下限(V):",
            Value = 1,
            UIDataType = "FLOAT",
            ValueMax = 2.5,
            ValueMin = 0,
            Ratio_K = 744.73,
            Ratio_B = 0,
            Adress = 1038,
        };

        /// <summary>
        /// 过压保护值
        /// </summary>
        public CJNC_DataViewModel UpProtected = new CJNC_DataViewModel()
        {
            Name = "保护上限(V):",
            Value = 4.85,
            UIDataType = "FLOAT",
            ValueMax = 5.5,
            ValueMin = 4.5,
            Ratio_K = 744.73,
            Ratio_B = 0,
            Adress = 1040,
        };

        /// <summary>
        /// 欠压保护值
        /// </summary>
        public CJNC_DataViewModel DownProtected = new CJNC_DataViewModel()
        {
            Name = "保护下限(V):",
            Value = 0.15,
            UIDataType = "FLOAT",
            ValueMax = 1.5,
            ValueMin = 0,
            Ratio_K = 744.73,
            Ratio_B = 0,
            Adress = 1042,
        };


        /// <summary>
        /// 加速率
        /// </summary>
        public CJNC_DataViewModel RisingSpd = new CJNC_DataViewModel()
        {
            Name = "加速率:",
            Adress = 668,
            ValueMax = 100,
            ValueMin = 1,
            EnAdress = 0,
            Value = 20,
            Ratio_K = 1000,
            Ratio_B = 0,
            UIDataType = "I32",
        };

        /// <summary>
        /// 减速率
        /// </summary>
        public CJNC_DataViewModel FallingSpd = new CJNC_DataViewModel()
        {
            Name = "减速率:",
            Adress = 672,
            ValueMax = 100,
            ValueMin = 1,
            Value = 20,
            EnAdress = 0,
            Ratio_K = 1000,
            Ratio_B = 0,
            UIDataType = "I32",
        };

        #endregion
    }
}
