/*
 * Holds the state of the motor self-learn wizard. The constructor picks the button text, hint and
 * direction choices for the current language, starts at step 0, and hides the direction selector
 * and the loading indicator. The step index, texts and visibilities are meant to change as the
 * wizard advances.
 */
using System;
using System.Collections.Generic;
using CommunityToolkit.Mvvm.Input;
using CyveBex.GlobalClass;
using System.Windows;

namespace CyveBex.UILayer.MiniTools.Data
{
    internal class SelfLearnData
    {
        /// <summary>
        /// State names in order; the learning state read from register 160 indexes this array, from
        /// 0 to 5.
        /// </summary>
        public readonly string[] LEARNING_STATE = {"WAITING","VECTOR_POLLING_ING","VECTOR_POLLING_OVER",
                                                     "ROTATE_WORK_ING","ROTATE_WORK_OVER","LEARN_PARA_SAVE"};
        public int StepIndex;
        public RelayCommand<String> ButtonCommnd;
        public string TipsString;
        public string ButtonContent;
        public Visibility DirComboBoxVisibility;
        public int DirComboBoxSelectInx;
        public Visibility LoadingVisibility;
        public List<string> DirComboBoxSource;
        public bool ButtonIsEnable;
        public SelfLearnData()
        {
            StepIndex = 0;
            // Each switch throws NotImplementedException for any language other than the three
            // listed, so SystemClass.LanguageSelect must hold one of them before this object is
            // created.
            ButtonContent = SystemClass.LanguageSelect switch
            {
                "zh-cn" => "下一步",
                "en-us" => "Next",
                "tail" => "ขั้นตอนต่อไป",
                _ => throw new System.NotImplementedException(),
            };
            TipsString = SystemClass.LanguageSelect switch
            {
                "zh-cn" => "下一步",
                "en-us" => "Please keep the power supply normal and ensure safety before clicking Next",
                "tail" => "โปรดเก็บพลังงานตามปกติและคลิกถัดไปหลังจากที่คุณปลอดภัย",
                _ => throw new System.NotImplementedException(),
            };
            DirComboBoxSource = SystemClass.LanguageSelect switch
            {
                "zh-cn" => new List<string> { "方向0", "方向1" },
                "en-us" => new List<string> { "Direction0", "Direction1" },
                "tail" => new List<string> { "ทิศทาง 0", "ทิศทาง 1" },
                _ => throw new System.NotImplementedException()
            };
            // Index 1 selects the second choice, for example "Direction1" under en-us.
            DirComboBoxSelectInx = 1;
            // Hidden keeps the control's layout space, so showing it later does not shift the
            // page.
            DirComboBoxVisibility = Visibility.Hidden;
            LoadingVisibility = Visibility.Hidden;
            ButtonIsEnable = true;
        }
    }
}
