/*
 * Reads and writes typed values at 16-bit device addresses over a byte-frame link that the caller
 * supplies through events. A write sends the address as two little-endian bytes followed by the
 * value's bytes, then polls for a reply that echoes the address with a zero status byte. A read
 * sends the address with 0x80 set in its high byte plus a one-byte length, gathers received frames
 * until enough bytes have arrived, and converts them back to the requested type. Both paths poll
 * the pending-frame count every 10 ms and drain that many frames, so they depend on the transmit,
 * pending-count and receive events being subscribed. Failures are written to Trace and returned as
 * false or null rather than thrown.
 */
global using System;
global using System.Collections.Generic;
global using System.Configuration;
global using System.Diagnostics;
global using System.Linq;
global using System.Text;

namespace CyveBex.ThirdParty;

internal class SELSAVANCommClassicProtocol
{
    /// <summary>
    /// These strings are the type keys that the switches below match on; any other key raises
    /// NotImplementedException, which the public methods catch and turn into false or null.
    /// </summary>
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
        public const string TYPE_BUFFER = "ARRAY";
    }

    public delegate void MessageTransmitDelegate(byte[] data);
    /// <summary>
    /// Returns false when no frame was taken, and the callers then add nothing to their buffers.
    /// </summary>
    public delegate bool MessageReciveDelegate(out byte[] data);
    public delegate void MessageFree();
    /// <summary>
    /// Reports how many received frames are waiting; a result of zero makes the wait loops sleep 10
    /// ms.
    /// </summary>
    public delegate int MessagePacksGet();
    public event MessageTransmitDelegate MessageTransmitEvent;
    public event MessageReciveDelegate MessageReciveEvent;
    public event MessageReciveDelegate MessagePeekEvent;
    public event MessageFree MessageFreeEvent;
    public event MessagePacksGet MessagePacksGetEvent;

    private bool WaitECUAck(UInt16 adr,int WaitTimeMs)
    {
        bool result = false;
        try
        {
            List<byte[]> data;
            data = new();
            int receivedDataLength = default;
            byte[] tmpdata;
            // Only empty polls use up the budget, so a 100 ms wait allows 11 empty polls (100 down
            // to 0) before the loop exits at -10; time spent draining frames is not deducted.
            while (WaitTimeMs >= 0)
            {
                var frames = MessagePacksGetEvent?.Invoke();
                if (frames == 0)
                {
                    WaitTimeMs -= 10;
                    Thread.Sleep(10);
                    continue;
                }
                // The body runs once more than the reported count because the test decrements
                // after comparing.
                do
                {
                    if (MessageReciveEvent?.Invoke(out tmpdata) == true)
                    {
                        receivedDataLength += tmpdata.Length;
                        data.Add(tmpdata);
                    }
                } while (frames-- > 0);
                // Stop once at least 3 bytes are collected, so the ack check can read index 2.
                // Fewer bytes can still arrive if the reply is short.
                if (receivedDataLength >= 3)
                    break;
            }
            
            // A loop that ran out of time leaves WaitTimeMs negative, and one that stopped at
            // exactly 0 also fails this test, so both throw even if some bytes arrived; the catch
            // turns that into false.
            if (data.Count > 0 && WaitTimeMs > 0)
            {
                List<byte> dataCollect = new();
                foreach (var item in data)
                {
                    for (int i = 0; i < item.Length; i++)
                    {
                        dataCollect.Add(item[i]);
                    }
                }

                // Example: for adr 0x0123, the reply bytes 23 01 00 mask to 0x0123 with status 0,
                // so the write is acknowledged; fewer than 3 bytes throw on indexing, which also
                // yields false.
                var datas = dataCollect.ToArray();
                // The first two reply bytes are the echoed address, little-endian and masked to 13
                // bits. The status byte at index 2 must be 0 for the write to count as acknowledged.
                if (datas != null)
                    if ((UInt16)((datas[0] | (datas[1] << 8)) & 0x1FFF) == adr)
                        if ((datas[2] == 0))
                        {
                            result = true;
                        }
            }
            else
            {
                throw new Exception("等待超时无数据");
            }

        }
        catch (Exception ex)
        {
            Trace.WriteLine(ex.Message);
            result = false;
        }
        return result;
    }
    private byte[] WaitECUData(UInt16 adr, int WaitTimeMs, string type)
    {
        byte[] response = null;
        try
        {
            List<byte[]> data;
            data = new();
            var receivedDataLength = 0;
            // This is the number of value bytes the request asks for; waiting stops once they and
            // the 2 echoed address bytes are collected. FLOAT values travel as 16-bit integers.
            int responseDataCount = type switch
            {
                "U8" => 1,
                "I8" => 1,
                "U16" => 2,
                "I16" => 2,
                "U32" => 4,
                "I32" => 4,
                "FLOAT" => 2,
                "STRING" => 16,
                "ARRAY" => 4,
                _ => throw new NotImplementedException()
            };
            while (WaitTimeMs >= 0)
            {
                var frames = MessagePacksGetEvent?.Invoke();
                if (frames == 0)
                {
                    WaitTimeMs -= 10;
                    Thread.Sleep(10);
                    continue;
                }
                do
                {
                    // The out argument overwrites response on each call, but this method only
                    // returns the copied slice or null.
                    if (MessageReciveEvent?.Invoke(out response) == true)
                    {
                        receivedDataLength += response.Length;
                        data.Add(response);
                    }
                } while (frames-- > 0);
                // For U16 this waits for 4 bytes; frames are joined in arrival order, so any bytes
                // beyond that stay in the result.
                if (receivedDataLength >= responseDataCount + 2)
                    break;
            }
            if (data.Count > 0 && WaitTimeMs > 0)
            {
                List<byte> dataCollect = new();
                foreach (var item in data)
                {
                    for (int i = 0; i < item.Length; i++)
                    {
                        dataCollect.Add(item[i]);
                    }
                }

                // The 0x7FFF mask clears the 0x80 read flag that ReadData4Device sets, so the echo
                // 23 81 still matches adr 0x0123. A mismatch returns null without logging.
                var datas = dataCollect.ToArray();
                if (datas != null)
                    if ((UInt16)((datas[0] | (datas[1] << 8)) & 0x7FFF) == adr)
                    {
                        // 去除地址
                        byte[] responseData = new byte[datas.Length - 2];
                        Array.Copy(datas, 2, responseData, 0, datas.Length - 2);
                        return responseData;
                    }
            }
            else
            {
                throw new Exception("等待超时无数据");
            }

        }
        catch (Exception ex)
        {
            Trace.WriteLine(ex.Message);
        }
        return null;
    }

    public bool WriteData2Device(UInt16 Adr, string Type, object Data,int WaitTimeMs = 100)
    {
        try
        {
            if (Data != null)
            {
                byte[] cData;
                // Out-of-range values make Convert throw OverflowException before anything is
                // sent. FLOAT rounds to the nearest Int16, so 12.5 becomes 12 (ties go to even).
                // ARRAY sends Data as given, so it must already hold bytes.
                dynamic src = Type switch
                {
                    "U8" => new byte[] { Convert.ToByte(Data) },
                    "I8" => new sbyte[] { Convert.ToSByte(Data) },
                    "U16" => BitConverter.GetBytes(Convert.ToUInt16(Data)),
                    "I16" => BitConverter.GetBytes(Convert.ToInt16(Data)),
                    "U32" => BitConverter.GetBytes(Convert.ToUInt32(Data)),
                    "I32" => BitConverter.GetBytes(Convert.ToInt32(Data)),
                    "FLOAT" => BitConverter.GetBytes(Convert.ToInt16(Data)),
                    "STRING" => Encoding.Default.GetBytes(Convert.ToString(Data)),
                    "ARRAY" => Data,
                    _ => throw new NotImplementedException()
                };
                cData = src;
                // Example: Adr 0x0123 with U16 0x1234 produces 23 01 34 12 on a little-endian
                // host.
                byte[] data = new byte[2 + cData.Length];
                data[0] = (byte)(Adr & 0xFF);
                data[1] = (byte)((Adr >> 8) & 0xFF);
                Array.Copy(cData, 0, data, 2, cData.Length);
                MessageTransmitEvent?.Invoke(data);
                // The write succeeds only if the echoed acknowledgement arrives within WaitTimeMs;
                // no retransmission happens.
                return WaitECUAck(Adr,WaitTimeMs);
            }
        }
        catch (Exception ex)
        {
            Trace.WriteLine(ex.Message);
        }
        return false;
    }

    public dynamic ReadData4Device(UInt16 Adr, string Type,int WaitTimeMs = 100)
    { 
        try
        { 
            // The request payload is only the byte count wanted. ARRAY has no entry here, so
            // reading it ends in NotImplementedException and null.
            var d = Type switch
            {
                "U8" => new byte[] { 0x01 },
                "I8" => new byte[] { 0x01 },
                "U16" => new byte[] { 0x02 },
                "I16" => new byte[] { 0x02 },
                "U32" => new byte[] { 0x04 },
                "I32" => new byte[] { 0x04 },
                "FLOAT" => new byte[] { 0x02 },
                "STRING" => new byte[] { 0x10 },
                _ => throw new NotImplementedException()
            };
            byte[] data = new byte[2 + d.Length];
            data[0] = (byte)(Adr & 0xFF);
            // Setting 0x80 in the high byte marks the frame as a read, whereas writes send the
            // high byte unchanged.
            data[1] = (byte)((Adr >> 8) & 0xFF | 0x80);
            Array.Copy(d, 0, data, 2, d.Length);
            MessageTransmitEvent?.Invoke(data);
            // 拼接多帧数据
            var response = WaitECUData(Adr, WaitTimeMs,Type);
            if (response != null)
            {
                // BitConverter reads from the start of the response, so extra bytes are ignored
                // and a response too short throws ArgumentException, which yields null. FLOAT is
                // returned as the raw Int16, and STRING decodes every returned byte.
                return Type switch
                {
                    "U8" => (response[0]),
                    "I8" => ((sbyte)response[0]),
                    "U16" => (BitConverter.ToUInt16(response)),
                    "I16" => (BitConverter.ToInt16(response)),
                    "U32" => BitConverter.ToUInt32(response),
                    "I32" => BitConverter.ToInt32(response),
                    "FLOAT" => BitConverter.ToInt16(response),
                    "STRING" => Encoding.Default.GetString(response),
                    _ => throw new NotImplementedException()
                };
            }
            
        }
        catch (Exception ex)
        {
            Trace.WriteLine(ex.Message);
        }
        return null;
    }
}
