/*
 * Holds fault search data. A fixed table pairs each fault name with the text of its long/short
 * signal pattern, and the other members hold the code searched and the list of results shown.
 */
using System.ComponentModel;

namespace CyveBex.UILayer.MiniTools.Data
{
    internal class FaultSearchData
    {
        public struct FaultInfo
        {
            public string Name {  get; set; }
            public string Description { get; set; }
        }
        //------------------------------fault search --------------
        public readonly BindingList<string[]> FaultCodeDict = new BindingList<string[]>{
            new string[]{"系统过压","1长1短"},
            new string[]{"系统欠压","1长1短"},
            new string[]{"系统过温","2长4短"},
            new string[]{"电机过温","3长1短"},
            new string[]{"启动失败","2长3短"},
            new string[]{"速度传感器故障","2长2短"},
            new string[]{"相过流","1长3短"},
            new string[]{"电机过载","1长3短"},
            new string[]{"相间硬件短路","1长4短"},
            new string[]{"母线过流","1长3短"},
            new string[]{"速度传感器故障","2长3短"},
            new string[]{"速度传感器故障","2长3短"},
            new string[]{"速度传感器故障","2长3短"},
            new string[]{"电机启动过时","2长1短"},
            new string[]{"电机堵转","2长1短"},
            new string[]{"电流传感器故障","2长3短"},
            new string[]{"软件故障","2长3短"},
            new string[]{"软件参数错误","2长3短"},
            new string[]{"","2长3短"},
            new string[]{"XXX","2长3短"},
            new string[]{"转把故障","3长2短"},
            new string[]{"系统温度传感器故障","2长3短"},
            new string[]{"电机温度传感器故障","2长3短"},
            new string[]{"系统防盗","2长3短"},
            new string[]{"转把初始化故障","3长2短"},
        };
        /// <summary>
        /// Neither this nor FaultInfoList is set here; both start as null.
        /// </summary>
        public string FaultCode;
        public BindingList<FaultInfo> FaultInfoList;
    }
}
