/*
 * Backs a debugging panel that sends single read or write requests to a device through the shared
 * protocol object, once, repeatedly, or from a queue, and logs each request and reply as chat
 * entries. Every bindable property forwards to a field of one DebugerHelperData instance, so that
 * model holds all the panel's state. One RelayCommand routes each button click by its string
 * parameter to a private handler. The send handlers run on a pool thread, where
 * DebugWriteCMDMessage and DebugReadCMDMessage make the blocking device call and pass chat entries
 * to the UI dispatcher.
 */
using CyveBex.GlobalClass;
using CyveBex.UILayer.MiniTools.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace CyveBex.UILayer.MiniTools.DataView
{
    internal class DebugerHelperDataView : CommunityToolkit.Mvvm.ComponentModel.ObservableObject
    {
        /// <summary>
        /// Maps the command parameter text of each button to its handler; it is filled once in the
        /// constructor and never changed afterwards.
        /// </summary>
        private readonly Dictionary<string, Action> BtnTrgEventDic;

        /// <summary>
        /// Single backing store for every bound property below; SetProperty writes to its fields by
        /// reference and raises PropertyChanged only when the new value differs from the stored
        /// one.
        /// </summary>
        private readonly DebugerHelperData DataModel = new DebugerHelperData();
        public ushort Adress
        {
            get { return DataModel.Adress; }
            set { SetProperty(ref DataModel.Adress, value); }
        }

        public int DataTypeIndex
        {
            get { return DataModel.DataTypeIndex; }
            set { SetProperty(ref DataModel.DataTypeIndex, value); }
        }

        public System.Collections.Generic.List<string> DataTypeList
        {
            get { return DataModel.DataTypeList; }
            set { SetProperty(ref DataModel.DataTypeList, value); }
        }

        /// <summary>
        /// Declared dynamic, so it holds whatever the view binds; it is copied unchanged into
        /// WriteData and rendered with ToString in the write log.
        /// </summary>
        public dynamic Data
        {
            get { return DataModel.Data; }
            set { SetProperty(ref DataModel.Data, value); }
        }
        public bool IsWriteCMD
        {
            get { return DataModel.IsWriteCMD; }
            set { SetProperty(ref DataModel.IsWriteCMD, value); }
        }

        public int TickInterval
        {
            get { return DataModel.TickInterval; }
            set { SetProperty(ref DataModel.TickInterval, value); }
        }

        public bool IsContinuationSend
        {
            get { return DataModel.IsContinuationSend; }
            set { SetProperty(ref DataModel.IsContinuationSend, value); }
        }
        public bool IsHexShowMsg
        {
            get { return DataModel.IsHexShowMsg; }
            set { SetProperty(ref DataModel.IsHexShowMsg, value); }
        }
        public BindingList<MessageInfoType> WaitTransList
        {
            get { return DataModel.WaitTransList; }
            set { SetProperty(ref DataModel.WaitTransList, value); }
        }
        public int WaitTransListSelectIdx
        {
            get { return DataModel.WaitTransListSelectIdx; }
            set { SetProperty(ref DataModel.WaitTransListSelectIdx, value); }
        }

        public int TxCount
        {
            get { return DataModel.TxCount; }
            set { SetProperty(ref DataModel.TxCount, value); }
        }
        public int RxCount
        {
            get { return DataModel.RxCount; }
            set { SetProperty(ref DataModel.RxCount, value); }
        }

        public CommunityToolkit.Mvvm.Input.RelayCommand<string> ButtonCommnd
        {
            get { return DataModel.ButtonCommnd; }
            set { SetProperty(ref DataModel.ButtonCommnd, value); }
        }

        public BindingList<ChatInfoModel> ChatInfos
        {
            get
            {
                return DataModel.ChatInfos;
            }
            set
            {
                SetProperty(ref DataModel.ChatInfos, value);
            }
        }

        /// <summary>
        /// Identifier for this instance, stamped as SenderId on both the request and the reply
        /// entries in the chat log.
        /// </summary>
        private readonly string _id = Guid.NewGuid().ToString();

        public DebugerHelperDataView()
        {
            BtnTrgEventDic = new Dictionary<string, Action>
            {
               {"发送",StartSendSingleMessage },
               {"停止",StopSendSingleMessage},
               {"加入列表",Add2WaitList },
               {"移出列表",Remove4WaitList},
               {"清空列表",ClearWaitList},
               {"发送列表",StartSendWaitListCycle},
               {"发送选中",SendSelectSendMessage},
               {"清空对话",ClearChatInfoList},
            };

            // A null parameter or one with no matching key does nothing, so a new button in the
            // view needs its own entry in BtnTrgEventDic.
            ButtonCommnd = new CommunityToolkit.Mvvm.Input.RelayCommand<string>((param) => {
                if (param != null && BtnTrgEventDic.TryGetValue(param, out Action? theEvent))
                {
                    theEvent?.Invoke();
                }
            });

        }

        private void ClearWaitList()
        {
            WaitTransList.Clear();
        }

        private async void SendSelectSendMessage()
        {
            try
            {
                // Awaited, so an exception inside the task reaches the catch below.
                await Task.Run(() =>
                {
                    // A selection index of -1 or an empty queue makes this send nothing. Entries
                    // tagged "写" take the write path and any other tag is read.
                    if (WaitTransListSelectIdx >= 0 && WaitTransList.Count > 0)
                    {
                        var TheMessage = WaitTransList[WaitTransListSelectIdx];
                        if (string.Equals(TheMessage.IsWrite, "写"))
                        {
                            DebugWriteCMDMessage(TheMessage);
                        }
                        else
                        {
                            DebugReadCMDMessage(TheMessage);
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // After the await this runs on the context that raised the command, so when the
                // click comes from the UI thread the box is shown there rather than on the pool
                // thread.
                HandyControl.Controls.MessageBox.Error(ex.Message, "Exception");
            }
        }
        private void StopSendSingleMessage()
        {
            // Only ends a continuous send loop, which still finishes its current send and sleep
            // before it checks the flag again.
            IsContinuationSend = false;
        }
        private void Remove4WaitList()
        {
            // With nothing selected the index is -1, and the queue is left as it is.
            if (WaitTransListSelectIdx >= 0)
            {
                WaitTransList.RemoveAt(WaitTransListSelectIdx);
            }
        }
        private async void StartSendWaitListCycle()
        {
            try
            {
                await Task.Run(() =>
                {
                    // Makes a single pass over a copy of the queue in list order, waiting
                    // TickInterval milliseconds after each entry, including the last one. Entries
                    // removed or cleared meanwhile are still sent in this pass.
                    foreach (var TheMessage in WaitTransList.ToList())
                    {
                        if (string.Equals(TheMessage.IsWrite, "写"))
                        {

                            DebugWriteCMDMessage(TheMessage);
                        }
                        else
                        {
                            DebugReadCMDMessage(TheMessage);
                        }
                        Thread.Sleep(TickInterval);
                    }
                });
            }
            catch (Exception ex)
            {
                HandyControl.Controls.MessageBox.Error(ex.Message, "Exception");
            }
        }
        private void Add2WaitList()
        {
            // Captures the current form values as a new queue entry; the tag is "写" or "读"
            // depending on IsWriteCMD, and the type name is taken from DataTypeList by position.
            MessageInfoType TheMessage = new MessageInfoType
            {
                ParamAdr = Adress,
                IsWrite = IsWriteCMD ? "写" : "读",
                WriteData = Data,
                DataType = DataTypeList[DataTypeIndex]
            };
            WaitTransList.Add(TheMessage);
        }

        private async void StartSendSingleMessage()
        {
            try
            {
                await Task.Run(() =>
                {
                    // Address, data and type are fixed when the task starts, so edits made during
                    // a continuous send do not reach the device; the branch below, however, reads
                    // IsWriteCMD again on every pass.
                    MessageInfoType TheMessage = new MessageInfoType
                    {
                        ParamAdr = Adress,
                        IsWrite = IsWriteCMD ? "写" : "读",
                        WriteData = Data,
                        DataType = DataTypeList[DataTypeIndex]
                    };
                    // The body always runs at least once, and IsContinuationSend is tested only
                    // after the sleep. For example, with TickInterval 200 and continuation off,
                    // one request is sent and the task ends about 200 ms later.
                    do
                    {
                        if (IsWriteCMD)
                        {
                            DebugWriteCMDMessage(TheMessage);

                        }
                        else
                        {
                            DebugReadCMDMessage(TheMessage);
                        }
                        Thread.Sleep(TickInterval);
                    } while (IsContinuationSend);
                });
            }
            catch (Exception ex)
            {
                HandyControl.Controls.MessageBox.Error(ex.Message, "Exception");
            }
        }

        private void ClearChatInfoList()
        {
            // The counters are reset together with the log, so a cleared chat starts again from
            // zero.
            TxCount = 0;
            RxCount = 0;
            ChatInfos.Clear();
        }

        private void DebugWriteCMDMessage(CyveBex.UILayer.MiniTools.Data.MessageInfoType msg)
        {
            string strResult;
            ChatInfoModel info = new ChatInfoModel()
            {
                Message = "写入地址:" + msg.ParamAdr + "写入数据:" + msg.WriteData.ToString(),
                SenderId = _id,
                Type = HandyControl.Data.ChatMessageType.String,
                Role = HandyControl.Data.ChatRoleType.Sender
            };
            // Invoke blocks until the UI thread has added the entry, so the request appears before
            // the blocking device call starts, and the UI-bound list is never changed from the
            // pool thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                ChatInfos.Add(info);
            });
            // A true result from the device call gives the success text and false gives the
            // no-response text; the 500 is passed through as given.
            strResult = (SystemClass.SelsavanPowerProtocol.WriteData2Device(msg.ParamAdr, msg.DataType, msg.WriteData, 500) ? "写入成功!" : "无响应,请检查硬件连接!");

            // ChatInfoModel is a struct, so the list holds a copy of the request entry added above;
            // the reply is written into the local value and added as a second entry with the
            // receiver role.
            info.Message = "控制器回复:" + strResult;
            info.Role = HandyControl.Data.ChatRoleType.Receiver;
            Application.Current.Dispatcher.Invoke(() =>
            {
                ChatInfos.Add(info);
            });
        }

        private void DebugReadCMDMessage(CyveBex.UILayer.MiniTools.Data.MessageInfoType msg)
        {
            var info = new ChatInfoModel()
            {
                Message = "读取地址:" + msg.ParamAdr,
                SenderId = _id,
                Type = HandyControl.Data.ChatMessageType.String,
                Role = HandyControl.Data.ChatRoleType.Sender
            };
            Application.Current.Dispatcher.Invoke(() =>
            {
                ChatInfos.Add(info);
            });
            // A null result is treated as no reply from the device; any other value is shown
            // through its ToString.
            var recmsg = SystemClass.SelsavanPowerProtocol.ReadData4Device(msg.ParamAdr, msg.DataType, 500);
            string strResult = recmsg == null ? "无响应,请检查硬件连接!" : recmsg.ToString();
            // The request entry is already in the list, so changing the local struct here and
            // adding it again leaves that entry unchanged and adds the reply as a separate entry.
            info.Message = "控制器回复:" + strResult;
            info.Role = HandyControl.Data.ChatRoleType.Receiver;

            Application.Current.Dispatcher.Invoke(() =>
            {
                ChatInfos.Add(info);
            });
        }
    }
}
