/*
 * Holds four EBS descriptors as initialized fields: a charge current, entry and exit speeds, and a
 * torque-mode selection. EBSTrqMode reads SystemClass.LanguageSelect during construction, so an
 * unrecognised language makes new EBSData() throw NotImplementedException.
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
    /// EBSCurrent is the only entry here with Ratio_K -1, and its range is 0 to 50. The entry speed
    /// defaults to 150 and the exit speed to 100, both limited to 100..10000, so the ranges alone
    /// do not keep entry above exit. EBSTrqMode allows only 0 to 1, which covers the first two of
    /// its three labels, and it sets no EnAdress.
    /// </summary>
    class EBSData
    {
        #region 公开变量
        /// <summary>
        /// EBS充电电流
        /// </summary>
        public CJNC_DataViewModel EBSCurrent = new CJNC_DataViewModel()
        {

            EnAdress = 0,
            Name = "EBS充电电流:",
            Adress = 1010,
            ValueMax = 50,
            ValueMin = 0,
            Value = 0,
            Ratio_K = -1,
            Ratio_B = 0,
            UIDataType = "I16",
        };

        /// <summary>
        /// EBS退出转速
        /// </summary>
        public CJNC_DataViewModel ExitEBSSpd = new CJNC_DataViewModel()
        {

            EnAdress = 0,
            Name = "EBS退出RPM:",
            Adress = 1078,
            ValueMax = 10000,
            ValueMin = 100,
            Value = 100,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "I16",
        };

        /// <summary>
        /// EBS进入转速
        /// </summary>
        public CJNC_DataViewModel EnterEBSSpd = new CJNC_DataViewModel()
        {

            EnAdress = 0,
            Name = "EBS进入RPM:",
            Adress = 1012,
            ValueMax = 10000,
            ValueMin = 100,
            Value = 150,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "I16",
        };

        /// <summary>
        /// EBS刹车模式选择开关
        /// </summary>
        public CJNC_DataViewModel EBSTrqMode = new CJNC_DataViewModel()
        {
            EnAdress = 0,
            Name = "EBS扭矩控制:",
            Sourcce = SystemClass.LanguageSelect switch
            {
                "zh-cn" => new BindingList<string>() { "固定扭矩", "线性扭矩", "请设置" },
                "en-us" => new BindingList<string>() { "Fixed torque", "Linear torque", "None" },
                "tail" => new BindingList<string>() { "แรงบิดคงที่", "แรงบิดเชิงเส้น", "ยังไม่ได้ตั้งค่า" },
                _ => throw new NotImplementedException()
            },

            Adress = 1077,
            ValueMax = 1,
            ValueMin = 0,
            Value = 0,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "U8",
        };


        #endregion
    }
}
