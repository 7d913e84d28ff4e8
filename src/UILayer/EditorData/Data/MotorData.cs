/*
 * Defines motor setup descriptors (speed limit, position sensor type, pole pairs, encoder lines,
 * phase shift and temperature sensing), plus progress and save-command fields for a configuration
 * view. Field initializers create every descriptor. HallType and MotorTempSensorSet choose their
 * labels from SystemClass.LanguageSelect at that point, so a language outside "zh-cn", "en-us" and
 * "tail" throws NotImplementedException on construction.
 */
using System;
using System.Text;

using CyveBex.SELSAVANControl.DataView;

using System.Windows;
using System.Windows.Controls;

using System.ComponentModel;


using CommunityToolkit.Mvvm.Input;

using CyveBex.GlobalClass;

namespace CyveBex.UILayer.EditorData.Data
{
    /// <summary>
    /// None of the descriptors here sets EnAdress. The sensor entries are packed closely: HallType
    /// (U8) is at 565, PhaseShift (I16) at 566, Ploar at 568 and EncoderLines at 572. The two
    /// temperature limits are adjacent U8 entries at 606 and 607, both with Ratio_B 40 and range 60
    /// to 180. Their defaults keep the warning (100) below the protection limit (120), but the
    /// shared range does not enforce that order. HallType's list has four items, and the last is
    /// the unset label.
    /// </summary>
    class MotorData
    {
        #region 公开变量
        /// <summary>
        /// 速度限制RPM
        /// </summary>
        public CJNC_DataViewModel MaxSpeed = new CJNC_DataViewModel()
        {
            Name = "最高转速(rpm):",
            UIDataType = "U16",
            Value = 1893,
            ValueMax = 10000,
            ValueMin = 200,
            Ratio_K = 1,
            Ratio_B = 0,
            Adress = 534,
        };
        /// <summary>
        /// 位置传感器类型
        /// </summary>
        public CJNC_DataViewModel HallType = new CJNC_DataViewModel()
        {
            Name = "位置传感器:",
            UIDataType = "U8",
            Value = 0,
            Ratio_K = 1,
            Ratio_B = 0,
            Adress = 565,
            Sourcce = SystemClass.LanguageSelect switch
            {
                "zh-cn" => new BindingList<string>() { "霍尔120°", "霍尔60°", "编码器", "未设置" },
                "en-us" => new BindingList<string>() { "HALL120", "HALL60", "Encoder", "None" },
                "tail" => new BindingList<string>() { "ฮอลล์120", "ฮอลล์60", "ตัวเข้ารหัส", "ยังไม่ได้ตั้งค่า" },
                _ => throw new NotImplementedException()
            },
        };
        /// <summary>
        /// 极对数
        /// </summary>
        public CJNC_DataViewModel Ploar = new CJNC_DataViewModel()
        {
            Name = "极对数(对):",
            UIDataType = "U16",
            Value = 16,
            ValueMax = 40,
            ValueMin = 1,
            Ratio_K = 1,
            Ratio_B = 0,
            Adress = 568,
        };
        /// <summary>
        /// 编码器线数
        /// </summary>
        public CJNC_DataViewModel EncoderLines = new CJNC_DataViewModel()
        {
            Name = "编码器线数:",
            UIDataType = "U16",
            Value = 10,
            ValueMax = 65535,
            ValueMin = 0,
            Ratio_K = 1,
            Ratio_B = 0,
            Adress = 572,
        };
        /// <summary>
        /// 电机相移角
        /// </summary>
        public CJNC_DataViewModel PhaseShift = new CJNC_DataViewModel()
        {
            Name = "电机相移角:",
            UIDataType = "I16",
            Value = -104,
            ValueMax = 32767,
            ValueMin = -32768,
            Ratio_K = 1,
            Ratio_B = 0,
            Adress = 566,
        };
        /// <summary>
        /// 电机温度传感器配置
        /// </summary>
        public CJNC_DataViewModel MotorTempSensorSet = new CJNC_DataViewModel()
        {
            Name = "电机温度检测:",
            UIDataType = "U8",
            Value = 0,
            Ratio_K = 1,
            Ratio_B = 0,
            Adress = 604,
            Sourcce = SystemClass.LanguageSelect switch
            {
                "zh-cn" => new BindingList<string>() { "关闭", "开启", "请设置" },
                "en-us" => new BindingList<string>() { "Close", "Open", "None" },
                "tail" => new BindingList<string>() { "ปิด", "เปิด", "ยังไม่ได้ตั้งค่า" },
                _ => throw new NotImplementedException()
            },
        };

        /// <summary>
        /// 电机过温警告
        /// </summary>
        public CJNC_DataViewModel MotorTempSonsorWarning = new CJNC_DataViewModel()
        {
            Name = "电机过温警告(℃):",
            UIDataType = "U8",
            Value = 100,
            ValueMax = 180,
            ValueMin = 60,
            Ratio_K = 1,
            Ratio_B = 40,
            Adress = 606,
        };

        /// <summary>
        /// 电机过温保护
        /// </summary>
        public CJNC_DataViewModel MotorTempSonsorProtect = new CJNC_DataViewModel()
        {
            Name = "电机过温保护(℃):",
            UIDataType = "U8",
            Value = 120,
            ValueMax = 180,
            ValueMin = 60,
            Ratio_K = 1,
            Ratio_B = 40,
            Adress = 607,
        };

        /// <summary>
        /// Plain int field with no change notification; it starts at 0, and nothing in this class
        /// updates it.
        /// </summary>
        public int CfgPgrsValue = 0;
        /// <summary>
        /// No initializer, so it holds the enum default Visibility.Visible until it is assigned.
        /// </summary>
        public Visibility CfgPgrsVis;

        /// <summary>
        /// 保存数据
        /// </summary>
        public RelayCommand<Button> SaveDataCommand;
        #endregion
    }
}
