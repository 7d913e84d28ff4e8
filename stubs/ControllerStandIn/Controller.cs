// 控制器替身：代替真实的电机控制器（一个设备），按程序自己的调用方式应答，让程序的通信代码可以运行。
// 应用模式说 SELSAVANCommProtocol 的帧 (0xA5, 长度, 帧体, 校验)；复位后的短时间内接受引导程序握手，
// 之后按经典格式（无帧头，一次接收即一帧）作为引导程序应答，直到跳转回应用。
using System.Text;

namespace ControllerStandIn;

public class Controller : IDisposable
{
    /// <summary>
    /// 控制器发往上位机的数据
    /// </summary>
    public event Action<byte[]> Output;
    /// <summary>
    /// 每执行一条命令报告一行
    /// </summary>
    public event Action<string> CommandLog;

    public const int SectorSize = 2048;
    public static readonly TimeSpan BootWindow = TimeSpan.FromSeconds(3);
    public static readonly TimeSpan LearnStepTime = TimeSpan.FromMilliseconds(500);

    private const byte FrameHead = 0xA5;
    private const byte ReadFlag = 0x80;
    private const byte LiveFlag = 0x40;
    private const ushort ParamFirst = 532, ParamEnd = 1117;
    private const ushort LearnStateAdr = 160;

    // 参数区与实时数据区的初值（原始值），地址、字节数与程序的参数表一致
    private static readonly (ushort Adr, int Width, long Raw)[] InitialValues =
    {
        (532, 2, 14864), (534, 2, 1893), (565, 1, 1), (566, 2, -104), (568, 2, 16), (572, 2, 10),
        (576, 2, 920), (578, 2, 900), (580, 2, 460), (582, 2, 480), (604, 1, 1), (606, 1, 140),
        (607, 1, 160), (610, 2, 30), (612, 2, 20), (616, 2, -2642), (618, 2, 5), (632, 2, 200),
        (634, 2, -5), (668, 4, 20000), (672, 4, 20000), (686, 4, 10000), (690, 4, 10000),
        (726, 4, 10000), (730, 4, 10000), (766, 4, 10000), (770, 4, 10000), (846, 4, 10000),
        (850, 4, 10000), (886, 4, 10000), (890, 4, 10000), (930, 2, 1655), (932, 2, 1655),
        (934, 2, 1655), (1000, 1, 1), (1001, 1, 1), (1002, 1, 1), (1003, 1, 1), (1007, 1, 1),
        (1008, 1, 2), (1010, 2, -20), (1012, 2, 150), (1014, 2, 1000), (1016, 2, 1000),
        (1018, 2, 1000), (1020, 2, 1000), (1030, 2, -150), (1032, 2, 100), (1036, 2, 2979),
        (1038, 2, 745), (1040, 2, 3612), (1042, 2, 112), (1050, 1, 2), (1053, 1, 1), (1054, 1, -1),
        (1056, 1, 5), (1062, 1, 1), (1063, 1, 1), (1064, 1, 1), (1065, 1, 1), (1066, 2, 100),
        (1068, 1, 40), (1069, 2, 40), (1071, 2, 10), (1077, 1, 1), (1078, 2, 100), (1080, 1, 10),
        (1082, 1, 3), (1083, 1, 20), (1084, 4, 10000), (1088, 4, 10000), (1092, 4, 10000),
        (1096, 4, 10000), (1100, 1, 1), (1101, 4, 10), (1105, 4, 10), (1109, 4, 10), (1113, 1, 1),
        (1116, 1, 1),
        // 实时数据: 运行状态, 霍尔, 转速, 电压, 功率, 母线电流, 挡位, 车辆状态, 转把电压, 温度, 相电流, 按键, 故障码, 驱动模式
        (0x39, 1, 4), (0x5A, 1, 1), (105, 2, 1200), (0x71, 2, 482), (115, 2, 350), (119, 2, 85),
        (0xC0, 1, 1), (0xCB, 1, 1), (0xDC, 2, 1563), (0xDE, 1, 75), (0xDF, 1, 85), (0xE0, 2, 991),
        (0xE8, 1, 0), (0xE9, 1, 0), (0xEA, 1, 0), (0xEB, 1, 1), (0xEC, 1, 0), (0xED, 1, 0),
        (0xEE, 1, 1), (0xEF, 4, 0), (0xF3, 1, 1), (0xF4, 1, 0), (0xF5, 1, 1),
    };

    private readonly object Sync = new();
    private readonly CancellationTokenSource Stop = new();
    private byte[] Memory = new byte[0x2000];
    private byte[] SavedMemory;
    private readonly Dictionary<ushort, byte[]> AppInfo;
    private readonly Dictionary<ushort, byte[]> BootInfo;
    private readonly List<(ushort Adr, byte Count)> LiveChannels = new();
    private readonly List<byte> RxBuffer = new();
    private bool Streaming;
    private DateTime BootWindowEnd = DateTime.MinValue;
    private DateTime? LearnStart;
    private byte[] Sector;
    private int SectorNumber = -1;
    private bool SectorChecked;
    private bool InBootloader;

    /// <summary>
    /// 引导程序写入的固件映像
    /// </summary>
    public byte[] ProgramImage { get; private set; } = Array.Empty<byte>();

    public Controller()
    {
        foreach (var (adr, width, raw) in InitialValues)
        {
            BitConverter.GetBytes(raw).AsSpan(0, width).CopyTo(Memory.AsSpan(adr));
        }
        SavedMemory = (byte[])Memory.Clone();
        uint factoryTime = 1735689600; // 2025-01-01
        AppInfo = new()
        {
            [4] = Encoding.ASCII.GetBytes("HW-V1.2"),
            [5] = Encoding.ASCII.GetBytes("SW-V2.3.1"),
            [6] = Encoding.ASCII.GetBytes("MC72V-80A"),
            [7] = Encoding.ASCII.GetBytes("BOOT-V1.0"),
            [8] = Encoding.ASCII.GetBytes("3000W"),
            [9] = Encoding.ASCII.GetBytes("80A"),
            [10] = BitConverter.GetBytes(factoryTime),
        };
        BootInfo = new()
        {
            [0x00] = BitConverter.GetBytes((ushort)0xEF76),
            [0x02] = AppInfo[4],
            [0x0B] = AppInfo[6],
            [0x03] = AppInfo[7],
            [0x04] = AppInfo[10],
        };
        // 专用线程每 100 ms 发送一次实时数据
        new Thread(() =>
        {
            while (!Stop.Token.WaitHandle.WaitOne(100))
            {
                Tick();
            }
        }) { IsBackground = true }.Start();
    }

    public void Dispose()
    {
        Stop.Cancel();
    }

    /// <summary>
    /// 上位机发来的数据。应用模式下是字节流；引导模式下一次调用即一帧。
    /// </summary>
    public void Receive(byte[] data)
    {
        lock (Sync)
        {
            if (InBootloader)
            {
                HandleBoot(data);
                return;
            }
            // 复位窗口内，经典格式的 0x00 写入（握手）进入引导程序
            if (RxBuffer.Count == 0 && data.Length >= 3 && data[0] == 0 && data[1] == 0 && DateTime.Now < BootWindowEnd)
            {
                InBootloader = true;
                Streaming = false;
                Log("bootloader handshake");
                Send(new byte[] { 0, 0, 0 });
                return;
            }
            RxBuffer.AddRange(data);
            while (RxBuffer.Count > 0)
            {
                if (RxBuffer[0] != FrameHead)
                {
                    RxBuffer.RemoveAt(0);
                    continue;
                }
                if (RxBuffer.Count < 2 || RxBuffer.Count < RxBuffer[1] + 3)
                {
                    return;
                }
                byte[] body = RxBuffer.GetRange(2, RxBuffer[1]).ToArray();
                bool valid = body.Length >= 3 && RxBuffer[body.Length + 2] == Sum(body);
                RxBuffer.RemoveRange(0, valid ? body.Length + 3 : 1);
                if (valid)
                {
                    HandleApp(body);
                }
            }
        }
    }

    private static byte Sum(byte[] body)
    {
        int sum = 0;
        foreach (byte b in body)
        {
            sum += b;
        }
        return (byte)sum;
    }

    private void Send(byte[] data)
    {
        Output?.Invoke(data);
    }

    private void SendFrame(byte[] body)
    {
        Send(Frame(body));
    }

    private static byte[] Frame(byte[] body)
    {
        return [FrameHead, (byte)body.Length, .. body, Sum(body)];
    }

    private void Log(string line)
    {
        CommandLog?.Invoke(line);
    }

    private void HandleApp(byte[] body)
    {
        ushort adr = (ushort)(body[0] | (body[1] & 0x7F) << 8);
        if ((body[1] & ReadFlag) != 0)
        {
            byte[] value = ReadApp(adr, body[2]);
            Log($"read {adr} x{body[2]}" + (value == null ? ": no such register" : ""));
            if (value != null)
            {
                SendFrame([body[0], body[1], .. value]);
            }
            return;
        }
        byte status = WriteApp(adr, body[2..]);
        Log($"write {adr} = {Convert.ToHexString(body, 2, body.Length - 2)}" + (status == 0 ? "" : ": refused"));
        SendFrame([body[0], body[1], status]);
    }

    private byte[] ReadApp(ushort adr, int count)
    {
        if (AppInfo.TryGetValue(adr, out byte[] info))
        {
            return Fit(info, count);
        }
        if (adr + count > Memory.Length)
        {
            return null;
        }
        if (adr == LearnStateAdr)
        {
            Memory[adr] = LearnState();
        }
        return Memory[adr..(adr + count)];
    }

    /// <summary>
    /// 按请求的字节数截断或补零
    /// </summary>
    private static byte[] Fit(byte[] info, int count)
    {
        byte[] value = new byte[count];
        Array.Copy(info, value, Math.Min(count, info.Length));
        return value;
    }

    private byte LearnState()
    {
        if (LearnStart == null)
        {
            return 0;
        }
        return (byte)Math.Min(5, (DateTime.Now - LearnStart.Value) / LearnStepTime);
    }

    /// <summary>
    /// 返回写入状态：0 接受，1 拒绝（只读寄存器或数据不合法）
    /// </summary>
    private byte WriteApp(ushort adr, byte[] data)
    {
        switch (adr)
        {
            case 0:
                if (data[0] == 1)
                {
                    SavedMemory = (byte[])Memory.Clone();
                    Log("parameters saved");
                }
                return 0;
            case 2:
                if (data[0] == 1)
                {
                    Memory = (byte[])SavedMemory.Clone();
                    Streaming = false;
                    LiveChannels.Clear();
                    LearnStart = null;
                    BootWindowEnd = DateTime.Now + BootWindow;
                    Log("reset");
                }
                return 0;
            case 11:
                switch (data[0])
                {
                    case 0xFF:
                        Streaming = false;
                        LiveChannels.Clear();
                        return 0;
                    case 1:
                        Streaming = true;
                        return 0;
                    case 0:
                        Streaming = false;
                        return 0;
                    default:
                        return 1;
                }
            case 12:
                if (data.Length != 3 || (data[0] | data[1] << 8) + data[2] > Memory.Length)
                {
                    return 1;
                }
                LiveChannels.Add(((ushort)(data[0] | data[1] << 8), data[2]));
                return 0;
            case 159:
                if (data[0] == 1)
                {
                    LearnStart = DateTime.Now;
                    Log("self-learning started");
                }
                return 0;
        }
        if (adr < ParamFirst || adr + data.Length > ParamEnd)
        {
            return 1;
        }
        data.CopyTo(Memory, adr);
        return 0;
    }

    private void Tick()
    {
        lock (Sync)
        {
            if (!Streaming || InBootloader || LiveChannels.Count == 0)
            {
                return;
            }
            // 一个周期的所有通道合在一次发送里，接收方要能从中切出各帧
            List<byte> chunk = new();
            foreach (var (adr, count) in LiveChannels)
            {
                chunk.AddRange(Frame([(byte)adr, (byte)(adr >> 8 | LiveFlag), .. Memory[adr..(adr + count)]]));
            }
            Send(chunk.ToArray());
        }
    }

    private void HandleBoot(byte[] frame)
    {
        if (frame.Length < 3)
        {
            return;
        }
        ushort adr = (ushort)(frame[0] | (frame[1] & 0x7F) << 8);
        if ((frame[1] & ReadFlag) != 0)
        {
            Log($"boot read {adr}");
            if (BootInfo.TryGetValue(adr, out byte[] info))
            {
                Send([frame[0], frame[1], .. Fit(info, frame[2])]);
            }
            return;
        }
        byte[] data = frame[2..];
        byte status = WriteBoot(adr, data);
        Log($"boot write {adr} x{data.Length}" + (status == 0 ? "" : ": refused"));
        Send([frame[0], frame[1], status]);
        if (adr == 0x09 && status == 0)
        {
            InBootloader = false;
            BootWindowEnd = DateTime.MinValue;
            RxBuffer.Clear();
            Log("jump to application");
        }
    }

    private byte WriteBoot(ushort adr, byte[] data)
    {
        switch (adr)
        {
            case 0x00:
                return 0;
            case 0x05:
                int size = BitConverter.ToInt32(data);
                ProgramImage = new byte[(size + SectorSize - 1) / SectorSize * SectorSize];
                Array.Fill(ProgramImage, (byte)0xFF);
                return 0;
            case 0x06:
                SectorNumber = data[0];
                Sector = new byte[SectorSize];
                Array.Fill(Sector, (byte)0xFF);
                SectorChecked = false;
                return 0;
            case 0x07:
                SectorChecked = Sector != null && BitConverter.ToUInt16(data) == Crc16(Sector);
                return (byte)(SectorChecked ? 0 : 1);
            case 0x08:
                if (!SectorChecked || (SectorNumber + 1) * SectorSize > ProgramImage.Length)
                {
                    return 1;
                }
                Sector.CopyTo(ProgramImage, SectorNumber * SectorSize);
                SectorChecked = false;
                return 0;
            case 0x09:
                return (byte)(data[0] == 0xFF ? 0 : 1);
        }
        int offset = adr - 20;
        if (Sector == null || offset < 0 || offset + data.Length > SectorSize)
        {
            return 1;
        }
        data.CopyTo(Sector, offset);
        SectorChecked = false;
        return 0;
    }

    /// <summary>
    /// CRC-16：初值 0xFFFF，反射多项式 0xA001
    /// </summary>
    private static ushort Crc16(byte[] data)
    {
        int crc = 0xFFFF;
        foreach (byte b in data)
        {
            crc ^= b;
            for (int bit = 0; bit < 8; bit++)
            {
                crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
            }
        }
        return (ushort)crc;
    }
}
