/*
 * Holds the state of the debug helper: the parameter address and type to send, the send options,
 * the queue waiting to be sent, the counters and the chat-style message log. BindingList lets
 * bound controls follow additions and removals.
 */
using CommunityToolkit.Mvvm.Input;
using CyveBex.UILayer.MiniTools.DataView;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using HandyControl.Data;
namespace CyveBex.UILayer.MiniTools.Data
{
    /// <summary>
    /// One entry of the chat log; Message and Enclosure are untyped, so readers must cast them.
    /// </summary>
    internal struct ChatInfoModel
    {
        public object Message { get; set; }
        public string SenderId { get; set; }
        public ChatRoleType Role { get; set; }
        public ChatMessageType Type { get; set; }
        public object Enclosure { get; set; }

    }
    internal class DebugerHelperData
    {
        public DebugerHelperData()
        {
            WaitTransList = new();
            IsContinuationSend = false;
            Adress=0;
            DataTypeIndex = 0;
            TxCount = 0;
            RxCount = 0;
            IsHexShowMsg = false;
            TickInterval = 1000;
            IsWriteCMD=false;
            // DataTypeIndex indexes this list, for example 0 gives "U8" and 6 gives "STRING".
            DataTypeList = new List<String>()
            { "U8", "I8", "U16", "I16", "U32", "I32", "STRING" };
            ChatInfos = new BindingList<ChatInfoModel>();
        }
        public UInt16 Adress; //参数地址
        public int DataTypeIndex; //参数类型索引
        public List<string> DataTypeList; //参数List
        /// <summary>
        /// The constructor leaves Data, WaitTransListSelectIdx and ButtonCommnd unset, so they stay
        /// null or 0 until assigned.
        /// </summary>
        public object Data;//data数据
        public bool IsWriteCMD;//是否选择了写指令
        public int TickInterval;//定时间隔
        public bool IsContinuationSend; //是否连续发送
        public bool IsHexShowMsg;//是否hex显示
        public BindingList<MessageInfoType> WaitTransList;//等待发送队列
        public int TxCount;//发送数据计数
        public int RxCount;//接收数据计数
        public int WaitTransListSelectIdx;//等待发送队列选择索引 
        public RelayCommand<String> ButtonCommnd;//发送按钮命令
        public BindingList<ChatInfoModel> ChatInfos;
    }
}
