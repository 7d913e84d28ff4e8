/*
 * Reads a text firmware image and cuts its payload into fixed-size sectors and smaller packs for
 * transfer. ReadElf treats the first 14 lines as a header of ".Key:value" entries and stores them
 * in the public fields. Every later line is read as a hex record after its last colon. Data from
 * records with command byte 0 is joined in file order, split into SectorSize sectors padded with
 * 0xFF, and each sector is split into PayLoad-sized packs with their offsets. Any exception is
 * shown in a message box and null is returned, while header fields read before the failure keep
 * their new values.
 */
using HandyControl.Controls;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace CyveBex.ThirdParty
{
    internal class ElfProcess
    {

        /// <summary>
        /// These are set only by ReadElf and keep their defaults when the header lacks the key;
        /// Help and EncryptionToolVersion stay null in that case.
        /// </summary>
        public int ElfSize;
        public string ElfSizeStr = "0";
        public string HIN = "0000";
        public string Version = "00.00.00.00";
        public string ReleaseTime = "1900/00/00";
        public string ProductDescription = "---";
        public byte DeviceType;
        public byte CustomCode;
        public string Help;
        public string EncryptionToolVersion;

        /// <summary>
        /// Takes consecutive digit pairs, so "0A1F" gives {0x0A, 0x1F}. An odd trailing digit is
        /// dropped by the integer division, and a non-hex pair throws FormatException from
        /// Convert.ToByte.
        /// </summary>
        private static byte[] GetByteArray(string shex)
        {
            string[] hexPairs = new string[shex.Length / 2];
            for (int i = 0; i < shex.Length / 2; i++)
            {
                hexPairs[i] = shex.Substring(i * 2, 2);
            }

            List<byte> list = new List<byte>();
            foreach (string pair in hexPairs)
            {
                list.Add(Convert.ToByte(pair, 16));
            }

            return list.ToArray();
        }

        /// <summary>
        /// 读取elf文件
        /// </summary>
        /// <param name="Path">文件地址</param>
        /// <param name="SectorSize">扇区大小 </param>
        /// <param name="PayLoad">数据分片大小</param>
        /// <returns></returns>
        public List<ElfFileInfo.SectorDataStruct> ReadElf(string Path, int SectorSize, int PayLoad)
        {
            try
            {
                List<ElfFileInfo.LineInfo> HexDataList = new List<ElfFileInfo.LineInfo>();
                List<ElfFileInfo.SectorDataStruct> DataList = new List<ElfFileInfo.SectorDataStruct>();
                string[] lines = File.ReadAllLines(Path);
                string[] TextArray = new string[14];
                // A file of fewer than 14 lines makes this size negative and throws, which ends in
                // the error box and a null result.
                string[] HexArray = new string[lines.Length - 14];
                Array.Copy(lines, 0, TextArray, 0, 14);
                Array.Copy(lines, 14, HexArray, 0, lines.Length - 14);

                foreach (string value in TextArray)
                {
                    // Keys are found anywhere in the line, and the value is everything after the
                    // key. Each numeric offset below is the key's length, so ".HIN:0123" yields
                    // "0123".
                    int index = value.LastIndexOf(".SegmentSize(Bytes):");
                    if (index != -1)
                    {
                        ElfSizeStr = value.Substring(index + 20, value.Length - (index + 20));
                        // ElfSize keeps only the digits, so " 1024 Bytes" gives 1024 while
                        // ElfSizeStr keeps the raw text. A value with no digits throws
                        // FormatException.
                        string digits = Regex.Replace(ElfSizeStr, "[^0-9]+", "");
                        ElfSize = Convert.ToInt32(digits);
                    }

                    index = value.LastIndexOf(".HIN:");
                    if (index != -1)
                    {
                        HIN = value.Substring(index + 5, value.Length - (index + 5));
                    }

                    index = value.LastIndexOf(".FirmwareVersion:");
                    if (index != -1)
                    {
                        Version = value.Substring(index + 17, value.Length - (index + 17));
                    }

                    index = value.LastIndexOf(".ReleaseTime:");
                    if (index != -1)
                    {
                        ReleaseTime = value.Substring(index + 13, value.Length - (index + 13));
                    }

                    index = value.LastIndexOf(".ProductDescription:");
                    if (index != -1)
                    {
                        ProductDescription = value.Substring(index + 20, value.Length - (index + 20));
                    }

                    index = value.LastIndexOf(".Help:");
                    if (index != -1)
                    {
                        Help = value.Substring(index + 6, value.Length - (index + 6));
                    }

                    index = value.LastIndexOf(".EncryptionToolVersion:");
                    if (index != -1)
                    {
                        EncryptionToolVersion = value.Substring(index + 23, value.Length - (index + 23));
                    }
                }

                foreach (string hexLine in HexArray)
                {
                    int colonIndex = hexLine.LastIndexOf(":");
                    if (colonIndex != -1)
                    {
                        ElfFileInfo.LineInfo lineInfo = default(ElfFileInfo.LineInfo);
                        // The record layout by byte is: length, position high, position low,
                        // command, data, and the checksum last.
                        byte[] byteArray = GetByteArray(hexLine.Substring(colonIndex + 1, hexLine.Length - (colonIndex + 1)));
                        lineInfo.Len = byteArray[0];
                        lineInfo.Pos = Convert.ToUInt32(((byteArray[1] << 8) | byteArray[2]));
                        lineInfo.Cmd = byteArray[3];
                        lineInfo.Data = new byte[16];
                        // Data takes all bytes between the command and the checksum into a 16-byte
                        // buffer. A 10-byte record copies 5 bytes and leaves 11 zeros, and records
                        // longer than 21 bytes or shorter than 5 throw.
                        Array.Copy(byteArray, 4, lineInfo.Data, 0, byteArray.Length - 5);
                        lineInfo.Crc = byteArray[byteArray.Length - 1];
                        HexDataList.Add(lineInfo);
                    }
                }

                List<byte> list = new List<byte>();
                foreach (ElfFileInfo.LineInfo lineItem in HexDataList)
                {
                    // Each command-0 record adds all 16 buffer bytes, zero padding included.
                    // Records are appended in file order, so placement does not follow Pos.
                    if (lineItem.Cmd == 0)
                    {
                        byte[] data = lineItem.Data;
                        foreach (byte dataByte in data)
                        {
                            list.Add(dataByte);
                        }
                    }
                }

                byte[] allBytes = list.ToArray();
                // For example, 1000 bytes with SectorSize 256 gives three full sectors and a
                // remainder of 232. A SectorSize of 0 throws DivideByZeroException.
                int fullSectors = list.Count / SectorSize;
                int sectorRemainder = list.Count % SectorSize;
                for (int i = 0; i < fullSectors; i++)
                {
                    ElfFileInfo.SectorDataStruct sector = new ElfFileInfo.SectorDataStruct
                    {
                        Source = new byte[SectorSize],
                        Nbr = i,
                        Packs = new List<ElfFileInfo.SectorUintStruct>()
                    };
                    Array.Copy(allBytes, i * SectorSize, sector.Source, 0, SectorSize);
                    DataList.Add(sector);
                }

                if (sectorRemainder != 0)
                {
                    ElfFileInfo.SectorDataStruct sector = new ElfFileInfo.SectorDataStruct
                    {
                        Source = new byte[SectorSize],
                        Nbr = fullSectors,
                        Packs = new List<ElfFileInfo.SectorUintStruct>()
                    };
                    // The sector is pre-filled with 0xFF so the bytes after the remainder read as
                    // 0xFF, which in the example above is the last 24 of 256.
                    for (int j = 0; j < sector.Source.Length; j++)
                    {
                        sector.Source[j] = byte.MaxValue;
                    }

                    Array.Copy(allBytes, fullSectors * SectorSize, sector.Source, 0, sectorRemainder);
                    DataList.Add(sector);
                }

                foreach (ElfFileInfo.SectorDataStruct sectorData in DataList)
                {
                    int offset = 0;
                    if (sectorData.Source == null)
                    {
                        throw new Exception("扇区表内的数据为空!");
                    }

                    // Every Source is SectorSize long, so each sector splits the same way.
                    // SectorSize 256 with PayLoad 60 gives packs at offsets 0, 60, 120 and 180,
                    // plus a 16-byte pack at 240.
                    int fullPacks = sectorData.Source.Length / PayLoad;
                    int packRemainder = sectorData.Source.Length % PayLoad;
                    int sourceIndex = 0;
                    for (int k = 0; k < fullPacks; k++)
                    {
                        ElfFileInfo.SectorUintStruct pack = new ElfFileInfo.SectorUintStruct
                        {
                            Data = new byte[PayLoad]
                        };
                        Array.Copy(sectorData.Source, sourceIndex, pack.Data, 0, PayLoad);
                        pack.Offset = offset;
                        // sectorData is a struct copy, but Packs refers to the same List as the
                        // element in DataList, so packs added here appear in the returned sectors.
                        sectorData.Packs.Add(pack);
                        offset += PayLoad;
                        sourceIndex += PayLoad;
                    }

                    if (packRemainder != 0)
                    {
                        ElfFileInfo.SectorUintStruct pack = new ElfFileInfo.SectorUintStruct
                        {
                            Data = new byte[packRemainder]
                        };
                        for (int l = 0; l < pack.Data.Length; l++)
                        {
                            pack.Data[l] = byte.MaxValue;
                        }

                        Array.Copy(sectorData.Source, sourceIndex, pack.Data, 0, packRemainder);
                        pack.Offset = offset;
                        sectorData.Packs.Add(pack);
                        offset += packRemainder;
                    }
                }

                return DataList;
            }
            catch (Exception ex)
            {
                // Callers must check for null, because the exception is not rethrown.
                HandyControl.Controls.MessageBox.Error(ex.Message, "错误");
            }

            return null;
        }

        internal static class ElfFileInfo
        {
            public struct SectorDataStruct
            {
                /// <summary>
                /// Zero-based sector index, in the order of the joined data.
                /// </summary>
                public int Nbr;
                private List<SectorUintStruct> pack;
                public byte[] Source;

                public List<SectorUintStruct> Packs
                {
                    readonly get
                    {
                        return pack;
                    }
                    set
                    {
                        pack = value;
                    }
                }
            }

            public struct LineInfo
            {
                public byte Len;
                public uint Pos;
                public byte Cmd;
                public byte[] Data;
                public byte Crc;
            }

            public struct SectorUintStruct
            {
                /// <summary>
                /// Byte position of this pack's data within its sector's Source.
                /// </summary>
                public int Offset;
                public byte[] Data;
            }
        }
    }
}
