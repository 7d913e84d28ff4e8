/*
 * Lists the battery voltage and current-limit descriptors: under-voltage and over-voltage
 * protection and recovery points, discharge, charge and phase current limits, and a voltage
 * platform selection. Every entry is FLOAT except the U8 platform selection, and none sets
 * EnAdress. VoltagePlantform uses one fixed label list, so unlike the language-switched entries it
 * is built the same way for any SystemClass.LanguageSelect value.
 */
using CyveBex.SELSAVANControl.DataView;

using System.Windows;
using System.Windows.Controls;

using System.ComponentModel;

namespace CyveBex.UILayer.EditorData.Data
{
    /// <summary>
    /// The four voltage thresholds share range 20..120 and Ratio_K 10. They sit at 576
    /// (over-voltage protect), 578 (over-voltage recovery), 580 (under-voltage protect) and 582
    /// (under-voltage recovery). Their defaults keep 46 &lt; 48 &lt; 90 &lt; 92, with each recovery
    /// point inside its protection point, but the shared range does not enforce that order.
    /// ChargeLimit has Ratio_K -1 and PhaseCurrentMax has 33.03. VoltagePlantform's Value 1 is the
    /// position of "60V", and its ValueMax 5 is the position of the unset label.
    /// </summary>
    class VoltageCurrentData
    {
        #region 公开变量
        /// <summary>
        /// 欠压保护值
        /// </summary>
        public CJNC_DataViewModel UnderVolProtect = new CJNC_DataViewModel()
        {
            Name = "欠压保护(V):",
            Value = 46,
            ValueMax = 120,
            ValueMin = 20,
            Ratio_K = 10,
            Ratio_B = 0,
            Adress = 580,
            UIDataType = "FLOAT",
        };

        /// <summary>
        /// 欠压恢复值
        /// </summary>
        public CJNC_DataViewModel UnderVolRecovery = new CJNC_DataViewModel()
        {
            Name = "欠压恢复(V):",
            Value = 48,
            ValueMax = 120,
            ValueMin = 20,
            Ratio_K = 10,
            Ratio_B = 0,
            Adress = 582,
            UIDataType = "FLOAT",
        };

        /// <summary>
        /// 过压保护值
        /// </summary>
        public CJNC_DataViewModel OverVolProtect = new CJNC_DataViewModel()
        {
            Name = "过压保护(V):",
            Value = 92,
            ValueMax = 120,
            ValueMin = 20,
            Ratio_K = 10,
            Ratio_B = 0,
            Adress = 576,
            UIDataType = "FLOAT",
        };

        /// <summary>
        /// 过压恢复值
        /// </summary>
        public CJNC_DataViewModel OverVolRecovery = new CJNC_DataViewModel()
        {
            Name = "过压恢复(V):",
            Value = 90,
            ValueMax = 120,
            ValueMin = 20,
            Ratio_K = 10,
            Ratio_B = 0,
            Adress = 578,
            UIDataType = "FLOAT",
        };

        /// <summary>
        /// 放电限流值
        /// </summary>
        public CJNC_DataViewModel DischargeLimit = new CJNC_DataViewModel()
        {
            Name = "放电限流(A):",
            Value = 200,
            ValueMax = 300,
            ValueMin = 5,
            Ratio_K = 1,
            Ratio_B = 0,
            Adress = 632,
            UIDataType = "FLOAT",
        };

        /// <summary>
        /// 发电限流值
        /// </summary>
        public CJNC_DataViewModel ChargeLimit = new CJNC_DataViewModel()
        {
            Name = "发电限流(A):",
            Value = 5,
            ValueMax = 200,
            ValueMin = 0,
            Ratio_K = -1,
            Ratio_B = 0,
            Adress = 634,
            UIDataType = "FLOAT",
        };

        /// <summary>
        /// 相电流限制
        /// </summary>
        public CJNC_DataViewModel PhaseCurrentMax = new CJNC_DataViewModel()
        {
            Name = "最大相电流(A):",
            UIDataType = "FLOAT",
            Value = 450,
            ValueMax = 1000,
            ValueMin = 50,
            Ratio_K = 33.03,
            Ratio_B = 0,
            Adress = 532,
        };

        /// <summary>
        /// 母线电压
        /// </summary>
        public CJNC_DataViewModel VoltagePlantform = new CJNC_DataViewModel()
        {
            Name = "电压平台",
            Sourcce = new BindingList<string>() { "48V", "60V", "72V","84V","96V", "请设置" },
            UIDataType = "U8",
            Value = 1,
            ValueMax = 5,
            ValueMin = 0,
            Ratio_K = 1,
            Ratio_B = 0,
            Adress = 1113,

        };
        #endregion
    }
}
