/*
 * Declares two speed-display descriptors, a U16 speed coefficient and a U8 meter code, fixed by
 * field initializers when the class is constructed.
 */
using CyveBex.SELSAVANControl.DataView;

using System.Windows;
using System.Windows.Controls;


namespace CyveBex.UILayer.EditorData.Data
{
    /// <summary>
    /// VelocityCoefficient sits at 1066 and defaults to 100 within 0..10000. SIFType sits at 1082,
    /// spans the full U8 range 0..255 and defaults to 0.
    /// </summary>
    class SpdAdjustData
    {
        #region 公开变量
        /// <summary>
        /// 速度系数
        /// </summary>
        public CJNC_DataViewModel VelocityCoefficient = new CJNC_DataViewModel()
        {
            EnAdress = 0,
            Name = "速度系数:",
            Adress = 1066,
            ValueMax = 10000,
            ValueMin = 0,
            Value = 100,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "U16",
        };

        /// <summary>
        /// 仪表代码
        /// </summary>
        public CJNC_DataViewModel SIFType = new CJNC_DataViewModel()
        {
            EnAdress = 0,
            Name = "仪表代码:",
            Adress = 1082,
            ValueMax = 255,
            ValueMin = 0,
            Value = 0,
            Ratio_K = 1,
            Ratio_B = 0,
            UIDataType = "U8",
        };
        #endregion
    }
}
