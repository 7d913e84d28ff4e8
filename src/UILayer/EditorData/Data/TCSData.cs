using System;

using CyveBex.SELSAVANControl.DataView;

using System.Windows;
using System.Windows.Controls;

using System.ComponentModel;
using CyveBex.GlobalClass;

namespace CyveBex.UILayer.EditorData.Data
{
    /// <summary>
    /// Traction control entries. The three U32 thresholds sit four addresses apart at 1101, 1105
    /// and 1109, and TCSEnable at 1116 follows them. TCSEnable labels follow
    /// SystemClass.LanguageSelect, and an unknown language throws when the class is built.
    /// </summary>
    class TCSData
    {
        #region 公开变量
        /// <summary>
        /// TCS使能是否开启
        /// </summary>
        public CJNC_DataViewModel TCSEnable = new CJNC_DataViewModel()
        {
            Name = "TCS使能",
            Sourcce = SystemClass.LanguageSelect switch
            {
                "zh-cn" => new BindingList<string>() { "关闭", "开启", "请设置" },
                "en-us" => new BindingList<string>() { "Close", "Open", "None" },
                "tail" => new BindingList<string>() { "ปิด", "เปิด", "ยังไม่ได้ตั้งค่า" },
                _ => throw new NotImplementedException()
            },
            Adress = 1116,
            ValueMax = 255,
            ValueMin = 0,
            Value = 0,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "U8",
        };
        /// <summary>
        /// 起步阈值
        /// </summary>
        public CJNC_DataViewModel TCSStartThrold = new CJNC_DataViewModel
        {
            Name = "起步阈值",
            Adress = 1101,
            ValueMax = 1000000,
            ValueMin = 10,
            Value = 10,
            EnAdress = 0,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "U32",
        };

        /// <summary>
        /// 加速阈值
        /// </summary>
        public CJNC_DataViewModel TCSAccThrold = new CJNC_DataViewModel
        {
            Name = "加速阈值",
            Adress = 1105,
            ValueMax = 1000000,
            ValueMin = 10,
            Value = 10,
            EnAdress = 0,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "U32",
        };

        /// <summary>
        /// 高速阈值
        /// </summary>
        public CJNC_DataViewModel TCSHighThrold = new CJNC_DataViewModel
        {
            Name = "高速阈值",
            Adress = 1109,
            ValueMax = 1000000,
            ValueMin = 10,
            Value = 10,
            EnAdress = 0,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "U32",
        };
        #endregion
    }
}
