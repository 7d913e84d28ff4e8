using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
namespace CyveBex.SELSAVANControl.DataView
{
    /// <summary>
    /// 类CJNC_DataViewModel
    /// 用于构建UI界面的数据模型
    /// </summary>
    public class CJNC_DataViewModel : ObservableObject
    {
        /// <summary>
        /// 参数名称
        /// </summary>
        public string Name { get => _DataModel.Name; set => SetProperty(ref _DataModel.Name, value); }
        /// <summary>
        /// 参数值
        /// </summary>
        public double Value { get => _DataModel.Value; set => SetProperty(ref _DataModel.Value, value); }
        /// <summary>
        /// 参数最大值
        /// </summary>
        public double ValueMax { get => _DataModel.ValueMax; set => SetProperty(ref _DataModel.ValueMax, value); }
        /// <summary>
        /// 参数最小值
        /// </summary>
        public double ValueMin { get => _DataModel.ValueMin; set => SetProperty(ref _DataModel.ValueMin, value); }
        /// <summary>
        /// 显示数据类型
        /// T-Text 文本框显示和修改参数
        /// C-CheckBox 复选框显示布尔值
        /// </summary>
        public string UIDataType { get => _DataModel.UIDataType; set => SetProperty(ref _DataModel.UIDataType, value); }
        /// <summary>
        /// 缩放比例 乘法系数
        /// </summary>
        public double Ratio_K { get => _DataModel.Ratio_K; set => SetProperty(ref _DataModel.Ratio_K, value); }
        /// <summary>
        /// 缩放比例 偏移量
        /// </summary>
        public double Ratio_B { get => _DataModel.Ratio_B; set => SetProperty(ref _DataModel.Ratio_B, value); }
        /// <summary>
        /// Modbus地址
        /// </summary>
        public ushort Adress { get => _DataModel.Adress; set => SetProperty(ref _DataModel.Adress, value); }
        /// <summary>
        /// MOdbus使能地址
        /// </summary>
        public ushort EnAdress { get => _DataModel.EnAdress; set => SetProperty(ref _DataModel.EnAdress, value); }

        /// <summary>
        /// Like the other properties, this writes straight into the model field and notifies the
        /// UI. The list is replaced as a whole; its own item changes are reported by BindingList,
        /// not by this property.
        /// </summary>
        public BindingList<string> Sourcce { get => _DataModel.Sourcce; set => SetProperty(ref _DataModel.Sourcce, value); }


        /// <summary>
        /// 数据模型
        /// </summary>
        private readonly Data.CJNC_DataModel _DataModel = new Data.CJNC_DataModel();
    }
}
