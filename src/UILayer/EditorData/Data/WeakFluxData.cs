/*
 * Builds the weak-flux tuning parameters as nine data view models, each pairing a display label
 * with a numeric address, an allowed range, a default value, a K/B ratio pair and a data type
 * string. Each new WeakFluxData creates its own fresh set of view models in the constructor, so
 * two instances never share a parameter object at creation.
 */
using CyveBex.SELSAVANControl.DataView;
using System.Windows;

namespace CyveBex.UILayer.EditorData.Data
{
    internal class WeakFluxData
    {
        /// <summary>
        /// The fields are public and writable, so a caller can swap in a different view model after
        /// construction; the constructor only supplies the starting set.
        /// </summary>
        public CJNC_DataViewModel WeakCurrent;
        public CJNC_DataViewModel FwResponseCoeffPlus;
        public CJNC_DataViewModel FwResponseCoeffMid;
        public CJNC_DataViewModel TqCmpCoeff1;
        public CJNC_DataViewModel TqCmpCoeff2;
        public CJNC_DataViewModel BusCurCmpCoeff;
        public CJNC_DataViewModel OpenWeakRatio;
        public CJNC_DataViewModel CloseWeakRatio;
        public CJNC_DataViewModel WeakSensitivity;

        /// <summary>
        /// Every default Value lies inside its ValueMin to ValueMax range; for example, WeakCurrent
        /// starts at 80 within 0 to 1000.
        /// </summary>
        public WeakFluxData()
        {
            // This is the only parameter with a Ratio_K other than 1 and the FLOAT type; the other
            // eight use K = 1, B = 0 and integer type strings.
            WeakCurrent = new CJNC_DataViewModel
            {
                Name = "弱磁电流(A):",
                Adress = 616,
                EnAdress = 0,
                ValueMax = 1000,
                ValueMin = 0,
                Value = 80,
                Ratio_K = -33.03,
                Ratio_B = 0,
                UIDataType = "FLOAT"
            };

            // EnAdress is 0 for every parameter in this class.
            FwResponseCoeffPlus = new CJNC_DataViewModel
            {
                EnAdress = 0,
                Name = "加速弱磁响应:",
                Adress = 1068,
                ValueMax = 255,
                ValueMin = 0,
                Value = 40,
                Ratio_K = 1,
                Ratio_B = 0,
                UIDataType = "U8"
            };

            FwResponseCoeffMid = new CJNC_DataViewModel
            {
                EnAdress = 0,
                Name = "减速弱磁响应:",
                Adress = 1080,
                ValueMax = 255,
                ValueMin = 0,
                Value = 10,
                Ratio_K = 1,
                Ratio_B = 0,
                UIDataType = "U8"
            };

            TqCmpCoeff1 = new CJNC_DataViewModel
            {
                EnAdress = 0,
                Name = "扭矩补偿系数1:",
                Adress = 1069,
                ValueMax = 255,
                ValueMin = 0,
                Value = 40,
                Ratio_K = 1,
                Ratio_B = 0,
                UIDataType = "U16"
            };

            TqCmpCoeff2 = new CJNC_DataViewModel
            {
                EnAdress = 0,
                Name = "扭矩补偿系数2:",
                Adress = 1083,
                ValueMax = 255,
                ValueMin = 0,
                Value = 0,
                Ratio_K = 1,
                Ratio_B = 0,
                UIDataType = "U8"
            };

            // The other coefficients stop at 255, but this one allows the full unsigned 16-bit
            // span of 0 to 65535.
            BusCurCmpCoeff = new CJNC_DataViewModel
            {
                EnAdress = 0,
                Name = "母线电流补偿系数:",
                Adress = 1071,
                ValueMax = 65535,
                ValueMin = 0,
                Value = 10,
                Ratio_K = 1,
                Ratio_B = 0,
                UIDataType = "U16"
            };

            // OpenWeakRatio and CloseWeakRatio share the 0 to 100 percent range and both default
            // to 0. Their addresses, 610 and 612, are two apart, like 616 and 618 used by
            // WeakCurrent and WeakSensitivity.
            OpenWeakRatio = new CJNC_DataViewModel
            {
                EnAdress = 0,
                Name = "开启弱磁比例(%):",
                Adress = 610,
                ValueMax = 100,
                ValueMin = 0,
                Value = 0,
                Ratio_K = 1,
                Ratio_B = 0,
                UIDataType = "U16"
            };

            CloseWeakRatio = new CJNC_DataViewModel
            {
                EnAdress = 0,
                Name = "关闭弱磁比例(%):",
                Adress = 612,
                ValueMax = 100,
                ValueMin = 0,
                Value = 0,
                Ratio_K = 1,
                Ratio_B = 0,
                UIDataType = "U16"
            };

            // This has the narrowest range in the group, 0 to 10, and defaults to its lower bound.
            WeakSensitivity = new CJNC_DataViewModel
            {
                EnAdress = 0,
                Name = "弱磁灵敏度:",
                Adress = 618,
                ValueMax = 10,
                ValueMin = 0,
                Value = 0,
                Ratio_K = 1,
                Ratio_B = 0,
                UIDataType = "U16"
            };
        }
    }
}
