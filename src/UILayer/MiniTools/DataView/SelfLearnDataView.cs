/*
 * Drives a four-step self-learning wizard on a connected device through one button whose command
 * moves StepIndex from 0 to 3 and back to 0. Step 0 shows the direction selector and step 1 writes
 * the chosen direction to the device. Step 2 runs the learning sequence and polls its state, and
 * step 3 resets the prompt for another round. Any exception in a step, including those raised
 * inside the background learning task, lands in one handler that restores the controls and lets
 * the user restart. All bound values live in one SelfLearnData instance that the properties write
 * through to.
 */
using CyveBex.GlobalClass;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO.Ports;
using Microsoft.Win32;
using System.Windows;
using HandyControl.Controls;
using System.Windows.Documents;
using CyveBex.UILayer.MiniTools.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MessageBox = HandyControl.Controls.MessageBox;

namespace CyveBex.UILayer.MiniTools.DataView
{
    internal class SelfLearnDataView : ObservableObject
    {

        /// <summary>
        /// Holds every bound value. Its fields are passed by ref to SetProperty, which raises
        /// PropertyChanged only on a real change.
        /// </summary>
        private readonly SelfLearnData SelfLearnData = new SelfLearnData();

        private bool LearnOkFlag;

        public SelfLearnDataView()
        {
            // Every press of the single button goes to ButtonPressEvent. The string parameter is
            // ignored, and the action depends only on StepIndex.
            ButtonCommnd = new RelayCommand<string>(ButtonPressEvent);

        }

        public int StepIndex
        {
            get { return SelfLearnData.StepIndex; }
            set { SetProperty(ref SelfLearnData.StepIndex, value); }
        }

        public RelayCommand<string> ButtonCommnd
        {
            get { return SelfLearnData.ButtonCommnd; }
            set { SetProperty(ref SelfLearnData.ButtonCommnd, value); }
        }

        public string TipString
        {
            get { return SelfLearnData.TipsString; }
            set { SetProperty(ref SelfLearnData.TipsString, value); }
        }

        public int DirComboBoxSelectInx
        {
            get { return SelfLearnData.DirComboBoxSelectInx; }
            set { SetProperty(ref SelfLearnData.DirComboBoxSelectInx, value); }
        }
        public List<string> DirComboBoxSource
        {
            get { return SelfLearnData.DirComboBoxSource; }
            set { SetProperty(ref SelfLearnData.DirComboBoxSource, value); }
        }
        public string ButtonContent
        {
            get { return SelfLearnData.ButtonContent; }
            set { SetProperty(ref SelfLearnData.ButtonContent, value); }
        }
        public Visibility DirComboBoxVisibility
        {
            get { return SelfLearnData.DirComboBoxVisibility; }
            set { SetProperty(ref SelfLearnData.DirComboBoxVisibility, value); }
        }
        public Visibility LoadingVisibility
        {
            get { return SelfLearnData.LoadingVisibility; }
            set { SetProperty(ref SelfLearnData.LoadingVisibility, value); }
        }

        public Boolean ButtonIsEnable
        {
            get { return SelfLearnData.ButtonIsEnable; }
            set { SetProperty(ref SelfLearnData.ButtonIsEnable, value); }
        }

        /// <summary>
        /// Runs the learning sequence on a worker thread. It writes 1 to item 2, waits 3 s, writes
        /// 1 to item 159, waits 1 s, then polls item 160 until it sees a finishing state, an error
        /// state, or 60 s pass. Exceptions thrown here pass through the await into the catch block
        /// of ButtonPressEvent.
        /// </summary>
        async private Task LearningStateReadTask()
        {
            await Task.Run(() =>
            {
                bool res = SystemClass.SelsavanPowerProtocol.WriteData2Device(2, "U8", (byte)1, 500);
                // A failed write stops the sequence at once. Its message reaches the user only if
                // they choose not to restart in the failure dialog.
                if (res == false)
                    throw (new Exception("reset fail"));
                System.Threading.Thread.Sleep(3000);

                res = SystemClass.SelsavanPowerProtocol.WriteData2Device(159, "U8", (byte)1, 500);

                if (res == false)
                    throw (new Exception("start fail"));
                System.Threading.Thread.Sleep(1000);
                var startTimestamp = DateTimeOffset.Now.ToUnixTimeSeconds();
                bool readState = true;
                do
                {
                    var resp = SystemClass.SelsavanPowerProtocol.ReadData4Device(160, "U8", 500);
                    // A null read is not an error by itself. The loop reads again at once, and
                    // only the timeout ends it.
                    if (resp != null)
                    {
                        byte state = resp;
                        // State 0x0F is tested before the table bound, so it is always an error,
                        // even when the state table has more than 15 entries.
                        if (state == 0x0F)
                        {
                            throw (new Exception("Code:15"));
                        }
                        else if (state < SelfLearnData.LEARNING_STATE.Length)
                        {
                            TipString = SelfLearnData.LEARNING_STATE[state];
                            // States from 5 up to the end of the table count as finished. The item
                            // 2 write is repeated without checking its result, and after 2 s the
                            // success text replaces the state text.
                            if (state >= 0x05)
                            {
                                SystemClass.SelsavanPowerProtocol.WriteData2Device(2, "U8", (byte)1, 500);
                                System.Threading.Thread.Sleep(2000);
                                // Only zh-cn, en-us and tail have texts. Any other LanguageSelect
                                // value throws NotSupportedException, here and in each similar
                                // switch in this class.
                                TipString = SystemClass.LanguageSelect switch
                                {
                                    "zh-cn" => "自学习成功",
                                    "en-us" => "Successfully identified",
                                    "tail" => "ระบุความสำเร็จ",
                                    _ => throw new NotSupportedException(),
                                };
                                readState = false;
                                break;
                            }
                        }
                        else
                        {
                            throw (new Exception("Code:" + state.ToString()));
                        }
                    }
                    var escapeTimestamp = DateTimeOffset.Now.ToUnixTimeSeconds();
                    // The limit is measured from after the start write and the 1 s wait, and it is
                    // checked only after each read returns.
                    if ((escapeTimestamp - startTimestamp) > 60)
                    {
                        readState = false;
                        throw (new Exception("timeout"));
                    }

                } while (readState);
            });
        }

        /// <summary>
        /// Declared async void so it can serve as the command action. Awaiting the learning task
        /// keeps later steps from running until that task ends.
        /// </summary>
        async private void ButtonPressEvent(string? obj)
        {

            try
            {
                if (StepIndex == 0)//点击确定/开始学习，学习方向设置界面
                {
                    LearnOkFlag = false;
                    TipString = SystemClass.LanguageSelect switch
                    {
                        "zh-cn" => "请设置学习方向",
                        "en-us" => "Please set the learning direction",
                        "tail" => "กรุณากำหนดทิศทางการเรียนรู้",
                        _ => throw new NotSupportedException(),
                    };

                    DirComboBoxVisibility = Visibility.Visible;

                    StepIndex = 1;
                    return;
                }

                if (StepIndex == 1)//点击确定按键
                {
                    // The combo box index itself is the value sent, so the second item sends 1.
                    // The write to item 0 follows only if this one succeeds.
                    bool ret = SystemClass.SelsavanPowerProtocol.WriteData2Device(0x041d, "U8", (byte)DirComboBoxSelectInx, 500);

                    if (ret == false)
                        throw (new Exception("设置学习方向失败"));

                    ret = SystemClass.SelsavanPowerProtocol.WriteData2Device(0x0000, "U8", (byte)1, 500);

                    if (ret == false)
                        throw (new Exception("保存学习方向失败"));

                    TipString = SystemClass.LanguageSelect switch
                    {
                        "zh-cn" => "请设置学习方向",
                        "en-us" => "Please set the learning direction",
                        "tail" => "กรุณากำหนดทิศทางการเรียนรู้",
                        _ => throw new NotSupportedException(),
                    };
                    ButtonContent = "开始学习";


                    DirComboBoxVisibility = Visibility.Hidden;
                    StepIndex = 2;
                    return;
                }

                if (StepIndex == 2)
                {
                    LoadingVisibility = Visibility.Visible;
                    TipString = SystemClass.LanguageSelect switch
                    {
                        "zh-cn" => "正在进行学习，请稍后...",
                        "en-us" => "Learning in progress, please wait",
                        "tail" => "กำลังศึกษาอยู่ ไว้ทีหลังนะ",
                        _ => throw new NotSupportedException(),
                    };
                    ButtonContent = "确定";
                    // The button is disabled while learning runs, so a second press cannot start
                    // another sequence. It is enabled again after success or in the catch block.
                    ButtonIsEnable = false;
                    await LearningStateReadTask();

                    ButtonIsEnable = true;
                    // Step 3 is reached only when the task ends without an exception.
                    StepIndex = 3;
                    LoadingVisibility = Visibility.Hidden;

                    return;
                }


                if (StepIndex == 3)
                {
                    // Returning to step 0 lets the next press start a new round from the direction
                    // prompt.
                    StepIndex = 0;
                    TipString = SystemClass.LanguageSelect switch
                    {
                        "zh-cn" => "请打开电门锁，然后进行下一步",
                        "en-us" => "Please open the switch lock and proceed to the next step",
                        "tail" => "กรุณาเปิดล็อคประตูไฟฟ้าแล้วดำเนินการต่อไป",
                        _ => throw new NotSupportedException(),
                    };
                    return;
                }
            }
            catch (System.Exception ex)
            {
                ButtonIsEnable = true;
                DirComboBoxVisibility = Visibility.Hidden;
                LoadingVisibility = Visibility.Hidden;
                // Any failure hides the selector and the indicator and enables the button again.
                // OK restarts at step 0, and any other dialog result stays at step 3 with the
                // exception message shown as the tip.
                if (MessageBox.Error(SystemClass.LanguageSelect switch
                {
                    "zh-cn" => "自学习失败",
                    "en-us" => "Recognition failed",
                    "tail" => "การระบุล้มเหลว",
                    _ => throw new NotSupportedException(),
                }) == MessageBoxResult.OK)
                {
                    StepIndex = 0;
                    TipString = SystemClass.LanguageSelect switch
                    {
                        "zh-cn" => "请打开电门锁，然后进行下一步",
                        "en-us" => "Please open the switch lock and proceed to the next step",
                        "tail" => "กรุณาเปิดล็อคประตูไฟฟ้าแล้วดำเนินการต่อไป",
                        _ => throw new NotSupportedException(),
                    };
                }
                else
                {
                    StepIndex = 3;
                    TipString = ex.Message;
                }
                return;

            }


        }
    }
}
