using System;

namespace CyveBex.UILayer.MiniTools.Data
{
    /// <summary>
    /// One entry of the debug helper send list.
    /// </summary>
    internal class MessageInfoType /*用于调试助手的列表单位*/
    {
        //互斥性 第二个有一个为true 则要另一个为false
        public UInt16 ParamAdr { get; set; }//参数地址
        public string IsWrite { get; set; }//是否是写指令
        public string DataType { get; set; }//参数数据类型

        public object WriteData { get; set; }//写数据
        public object ReadData { get; set; }//读数据
        public byte[] TxDataArray { get; set; }//发送数据
        public byte[] RxDataArray { get; set; }//接收数据

        /// <summary>
        /// Nullable, unlike the other members, so it may be left unset.
        /// </summary>
        public string? DataStr { get; set; }
    }
}
