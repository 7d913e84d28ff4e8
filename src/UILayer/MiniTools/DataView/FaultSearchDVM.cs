/*
 * Decodes a numeric fault code into the list of faults whose bits are set, for display in a bound
 * list. The search command parses the FaultCode text and tests each bit position from 0 up to the
 * number of dictionary entries. For each set bit it adds the name and description stored at that
 * position to FaultList. Both properties write straight into one FaultSearchData instance.
 */
using HandyControl.Controls;
using CyveBex.GlobalClass;
using CyveBex.UILayer.MiniTools.Data;
using System;
using System.ComponentModel;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MessageBox = HandyControl.Controls.MessageBox;

namespace CyveBex.UILayer.MiniTools.DataView
{
    internal class FaultSearchDVM : ObservableObject
    {
        readonly FaultSearchData fault = new FaultSearchData();
        /// <summary>
        /// 构造函数
        /// </summary>
        public FaultSearchDVM()
        {
            // The placeholder prompt is not numeric, so searching before the user replaces it
            // fails parsing and shows the error box.
            fault.FaultCode = "请输入故障码";
            fault.FaultInfoList = new BindingList<FaultSearchData.FaultInfo>();
            SearchFaultCommnd = new RelayCommand(() =>
            {
                try
                {
                    // Earlier results are cleared before parsing, so a parse failure leaves the
                    // list empty.
                    FaultList?.Clear();
                    uint iFaultCode = Convert.ToUInt32(FaultCode);
                    for (int i = 0; i < fault.FaultCodeDict.Count; i++)
                    {
                        // Bit i selects entry i. For example, code 5 (binary 101) adds entries 0
                        // and 2.
                        if (((iFaultCode >> i) & 0x01) == 1)
                        {
                            var faultInfo = new FaultSearchData.FaultInfo
                            {
                                Name = fault.FaultCodeDict[i][0],
                                Description = fault.FaultCodeDict[i][1]
                            };
                            FaultList?.Add(faultInfo);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Non-numeric, negative or too-large input makes Convert.ToUInt32 throw, and
                    // the error is reported here instead of escaping the command.
                    MessageBox.Error(e.Message, "错误");
                }

            });
        }

        #region Public Property
        //定义故障列表属性
        public BindingList<FaultSearchData.FaultInfo> FaultList
        {
            get { return fault.FaultInfoList; }
            set { SetProperty(ref fault.FaultInfoList, value); }
        }
        //故障码
        public string FaultCode
        {
            get { return fault.FaultCode; }
            set { SetProperty(ref fault.FaultCode, value); }
        }
        #endregion
        private RelayCommand sSearchFaultCommnd;
        public RelayCommand SearchFaultCommnd { get => sSearchFaultCommnd; set => SetProperty(ref sSearchFaultCommnd, value); }
    }
}
