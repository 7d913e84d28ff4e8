using System.ComponentModel;

namespace CyveBex.SELSAVANControl.Data
{
    /// <summary>
    /// Plain data behind one parameter. Members are public fields, not properties, because
    /// CJNC_DataViewModel passes them by ref to SetProperty.
    /// </summary>
    public class CJNC_DataModel
    {
        /// <summary>
        /// 参数名称
        /// </summary>
        public string Name;
        /// <summary>
        /// 参数值
        /// </summary>
        public double Value;
        /// <summary>
        /// 参数最大值
        /// </summary>
        public double ValueMax;
        /// <summary>
        /// 参数最小值
        /// </summary>
        public double ValueMin;
        /// <summary>
        /// 显示类型
        /// </summary>
        public string UIDataType;
        /// <summary>
        /// 缩放比例 乘法系数
        /// </summary>
        public double Ratio_K;
        /// <summary>
        /// 缩放比例 偏移量
        /// </summary>
        public double Ratio_B;
        /// <summary>
        /// Modbus地址
        /// </summary>
        public ushort Adress;
        /// <summary>
        /// MOdbus使能地址
        /// </summary>
        public ushort EnAdress;
        /// <summary>
        /// Combox选项
        /// </summary>
        public BindingList<string> Sourcce;
    }
    class CJNC_StringModel
    {
        /// <summary>
        /// 参数名称
        /// </summary>
        public string Name;
        /// <summary>
        /// 参数值
        /// </summary>
        public string Value;
        /// <summary>
        /// Modbus地址
        /// </summary>
        public ushort Adress;
    }
}
