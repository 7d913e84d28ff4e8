/*
 * Holds application-wide static state: a shared serial port object, a shared protocol object, a
 * language code defaulting to "zh-cn", string tags naming data types, a fault name and description
 * pair, and a restart helper.
 */
using CyveBex.ThirdParty;
using CyveBex.UILayer.CommInfo.Data;
using System.Diagnostics;
using System.IO;

namespace CyveBex.GlobalClass
{
    internal static class SystemClass
    {
        public class FaultCode
        {
            public string Name
            {
                get;
                set;
            }

            public string Description
            {
                get;
                set;
            }
        }
        public static void AppRestart()
        {
            // The path is resolved against the process working directory, not the executable's
            // folder, and Shutdown runs only after Process.Start has returned.
            Process.Start(Directory.GetCurrentDirectory() + "\\\\MSpeed.exe");
            System.Windows.Application.Current.Shutdown();
        }

        public struct DataType
        {

            public const string TYPE_U8 = "U8";
            public const string TYPE_I8 = "I8";
            public const string TYPE_U16 = "U16";
            public const string TYPE_I16 = "I16";
            public const string TYPE_U32 = "U32";
            public const string TYPE_I32 = "I32";
            public const string TYPE_STR = "STRING";
            public const string TYPE_FLOAT = "FLOAT";
        }
        /// <summary>
        /// readonly fixes only the references, so every caller shares and can change the same
        /// instances.
        /// </summary>
        public readonly static SerialportBase DebugPort = new SerialportBase();
        public static string LanguageSelect = "zh-cn";
        public readonly static SELSAVANCommProtocol SelsavanPowerProtocol = new SELSAVANCommProtocol();

    }
}
