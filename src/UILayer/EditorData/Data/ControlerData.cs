/*
 * Builds a fixed set of controller setting descriptors, one public CJNC_DataViewModel per setting.
 * Each descriptor holds a display label, a device address, a default value, scaling factors and a
 * data type tag. Every value is set in the constructor, and nothing is read from a device here.
 * Most settings are U8 and carry a three-entry option list chosen by SystemClass.LanguageSelect.
 * The two reverse-limit settings are I16, with a 10 to 100 range and no option list. A
 * LanguageSelect other than the three handled keys throws NotImplementedException from the first
 * switch reached, so no instance is produced.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CyveBex.SELSAVANControl.DataView;
using CyveBex.GlobalClass;
using System.ComponentModel;

namespace CyveBex.UILayer.EditorData.Data
{
    /// <summary>
    /// The fields are public and mutable, so callers can edit or replace any descriptor after
    /// construction.
    /// </summary>
    internal class ControlerData
    {

        public CJNC_DataViewModel CruiseKey;
        public CJNC_DataViewModel ParkKey;
        public CJNC_DataViewModel SlopModeEn;
        public CJNC_DataViewModel AntiTheftEn;
        public CJNC_DataViewModel BoostKey;
        public CJNC_DataViewModel BreakEn;
        public CJNC_DataViewModel SideSupportKey;
        public CJNC_DataViewModel ReverMode;
        public CJNC_DataViewModel ReverLimitTrq;
        public CJNC_DataViewModel ReverLimitSpd;
        /// <summary>
        /// Fields are initialised in a different order from their declarations. Each descriptor is
        /// independent, so the order only decides which language switch throws first.
        /// </summary>
        public ControlerData()
        {
            // This address is written in hex: 0x406 is 1030, in the same decimal neighbourhood as
            // the U8 settings. LiveDataViewModel applies value = (raw − Ratio_B) / Ratio_K to
            // these same fields. Under that rule, K = -10 flips the sign, so a raw 150 would give
            // -15.
            ReverLimitTrq = new CJNC_DataViewModel()
            {
                Name = "倒车限流比例(%):",
                Adress = 0x406,
                ValueMax = 100,
                ValueMin = 10,
                EnAdress = 0,
                Value = 15,
                Ratio_K = -10,
                Ratio_B = 0,
                UIDataType = "I16"
            };
            // 0x408 is 1032. With K = 10 and B = 0, the same rule turns a raw 150 into 15, and the
            // default here is 10.
            ReverLimitSpd = new CJNC_DataViewModel()
            {
                Name = "倒车限速比例(%):",
                Adress = 0x408,
                ValueMax = 100,
                ValueMin = 10,
                EnAdress = 0,
                Value = 10,
                Ratio_K = 10,
                Ratio_B = 0,
                UIDataType = "I16"
            };
            // Each option list is a new BindingList, so no two settings share one instance. The
            // three entries keep the same order in every language, so a position means the same
            // option whichever language is active.
            AntiTheftEn = new CJNC_DataViewModel
            {
                Name = "防盗使能:",
                Adress = 1001,
                EnAdress = 0,
                Sourcce = SystemClass.LanguageSelect switch
                {
                    "zh-cn" => new BindingList<string>() { "关闭", "开启", "请设置" },
                    "en-us" => new BindingList<string>() { "Close", "Open", "None" },
					"tail" => new BindingList<string>() { "ปิด", "เปิด", "ยังไม่ได้ตั้งค่า" },
					_ => throw new System.NotImplementedException(),
                },
                Value = 0,
                Ratio_K = 1,
                Ratio_B = 0,
                UIDataType = "U8"
            };
            // This descriptor sets no EnAdress, unlike AntiTheftEn and SlopModeEn, so it keeps
            // whatever default CJNC_DataViewModel gives it.
            CruiseKey = new CJNC_DataViewModel
            {
                Name = "巡航按键模式:",
                Value = 0,
                Sourcce = SystemClass.LanguageSelect switch
                {
                    "zh-cn" => new BindingList<string>() { "关闭", "开启", "请设置" },
                    "en-us" => new BindingList<string>() { "Close", "Open", "None" },
					"tail" => new BindingList<string>() { "ปิด", "เปิด", "ยังไม่ได้ตั้งค่า" },
					_ => throw new System.NotImplementedException(),
                },
                Adress = 1003,
                Ratio_K=1,
                Ratio_B=0,
                UIDataType="U8"
            };
            ParkKey = new CJNC_DataViewModel
            {
                Name = "P挡按键模式:",
                Value = 0,
                Sourcce = SystemClass.LanguageSelect switch
                {
                    "zh-cn" => new BindingList<string>() { "关闭", "开启", "请设置" },
                    "en-us" => new BindingList<string>() { "Close", "Open", "None" },
					"tail" => new BindingList<string>() { "ปิด", "เปิด", "ยังไม่ได้ตั้งค่า" },
					_ => throw new System.NotImplementedException(),
                },
                Adress = 1002,
                Ratio_K = 1,
                Ratio_B = 0,
                UIDataType = "U8"
            };
            // BoostKey defaults to 2 and BreakEn to 1, while the other switch-style settings
            // default to 0.
            BoostKey = new CJNC_DataViewModel
            {
                Name = "Boost模式:",
                Value = 2,
                Sourcce = SystemClass.LanguageSelect switch
                {
                    "zh-cn" => new BindingList<string>() { "关闭", "开启", "请设置" },
                    "en-us" => new BindingList<string>() { "Close", "Open", "None" },
					"tail" => new BindingList<string>() { "ปิด", "เปิด", "ยังไม่ได้ตั้งค่า" },
					_ => throw new System.NotImplementedException(),
                },
                Adress = 1008,
                Ratio_K = 1,
                Ratio_B = 0,
                UIDataType = "U8"
            };
            BreakEn = new CJNC_DataViewModel
            {
                Name = "刹车检测:",
                Value = 1,
                Sourcce = SystemClass.LanguageSelect switch
                {
                    "zh-cn" => new BindingList<string>() { "关闭", "开启", "请设置" },
                    "en-us" => new BindingList<string>() { "Close", "Open", "None" },
					"tail" => new BindingList<string>() { "ปิด", "เปิด", "ยังไม่ได้ตั้งค่า" },
					_ => throw new System.NotImplementedException(),
                },
                Adress = 1000,
                Ratio_K = 1,
                Ratio_B = 0,
                UIDataType = "U8"
            };
            SideSupportKey = new CJNC_DataViewModel
            {
                Name = "边撑按键模式:",
                Sourcce = SystemClass.LanguageSelect switch
                {
                    "zh-cn" => new BindingList<string>() { "关闭", "开启", "请设置" },
                    "en-us" => new BindingList<string>() { "Close", "Open", "None" },
					"tail" => new BindingList<string>() { "ปิด", "เปิด", "ยังไม่ได้ตั้งค่า" },
					_ => throw new System.NotImplementedException(),
                },
                Adress = 1007,
                Value = 0,
                Ratio_K = 1,
                Ratio_B = 0,
                UIDataType = "U8"
            };
            // ReverMode is the only U8 setting with a different option list, whose first two
            // entries name throttle and key rather than off and on. It defaults to 1.
            ReverMode = new()
            {
                Name = "倒车模式:",
                Value = 1,
                Sourcce = SystemClass.LanguageSelect switch
                {
                    "zh-cn" => new BindingList<string>() { "油门", "按键", "请设置" },
                    "en-us" => new BindingList<string>() { "Handle", "Key", "None" },
					"tail" => new BindingList<string>() { "หมุนรอบ", "ปุ่มกด", "ยังไม่ได้ตั้งค่า" },
					_ => throw new System.NotImplementedException(),
                },
                Adress = 1062,
                Ratio_K = 1,
                Ratio_B = 0,
                UIDataType = "U8"
            };
            // SlopModeEn has the highest of the decimal addresses (1063), next to ReverMode at
            // 1062.
            SlopModeEn = new()
            {
                Name = "驻坡功能:",
                Sourcce = SystemClass.LanguageSelect switch
                {
                    "zh-cn" => new BindingList<string>() { "关闭", "开启", "请设置" },
                    "en-us" => new BindingList<string>() { "Close", "Open", "None" },
					"tail" => new BindingList<string>() { "ปิด", "เปิด", "ยังไม่ได้ตั้งค่า" },
					_ => throw new System.NotImplementedException(),
                },
                Adress = 1063,
                EnAdress = 0,
                Value = 0,
                Ratio_K = 1,
                Ratio_B = 0,
                UIDataType = "U8"
            };
        }
    }
}
