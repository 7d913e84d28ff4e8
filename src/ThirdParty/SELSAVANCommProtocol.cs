/*
 * Sits between a byte-stream port and an inner classic-protocol instance. Each request runs on the
 * caller's thread under one lock: stale replies are cleared, the classic instance encodes the
 * body, and Pack wraps it into a frame for MessageTransmitEvent. A reply reaches the waiting
 * request only through the analyse task, which polls MessageReciveEvent, cuts frames out of
 * RxBuffer and puts each body into ReplyQueue, where the classic instance reads it, or into
 * BaseDataUintQueue when the live flag is set. Requests can therefore only succeed between
 * StartAnalyseTask and StopAnalyseTask.
 */
using System.Collections.Concurrent;

namespace CyveBex.ThirdParty;

/// <summary>
/// 应用模式下与控制器通信的协议。
/// 帧格式: 0xA5, 长度 N, N 字节帧体, 校验(帧体各字节之和的低 8 位)。
/// 帧体沿用 SELSAVANCommClassicProtocol 的格式: 2 字节小端地址在前。
///   写请求: 地址, 数据字节;       写应答: 地址, 状态(0 表示接受)。
///   读请求: 地址|0x8000, 字节数;  读应答: 地址|0x8000, 数据字节。
///   实时数据: 地址|0x4000, SetRealTimeDataConfig 配置的字节数的数据, 由控制器主动上送。
/// 请求由内部的经典协议实例编码、等待和校验；解析任务把应答帧体交给它，把实时数据放入 BaseDataUintQueue。
/// </summary>
internal class SELSAVANCommProtocol
{
    /// <summary>
    /// One live-data frame. Adress is the body's address with the 0x40 flag bit cleared, and Data
    /// is everything after the two address bytes, so its length is whatever the controller sent.
    /// </summary>
    public class BaseDataUint
    {
        public ushort Adress;
        public byte[] Data;
    }

    public delegate void MessageTransmitDelegate(byte[] data);
    public delegate bool MessageReciveDelegate(out byte[] data);
    /// <summary>
    /// Receives complete frames, with the head, length and checksum included.
    /// </summary>
    public event MessageTransmitDelegate MessageTransmitEvent;
    /// <summary>
    /// Polled by the analyse thread. A call may return part of a frame or several frames, since
    /// CutFrames reassembles them; false or an empty array makes the loop sleep 2 ms.
    /// </summary>
    public event MessageReciveDelegate MessageReciveEvent;

    /// <summary>
    /// 实时数据帧, 由实时数据页面取出显示
    /// </summary>
    public readonly ConcurrentQueue<BaseDataUint> BaseDataUintQueue = new();

    private const byte FrameHead = 0xA5;
    /// <summary>
    /// Tested on the address high byte, which is bit 0x4000 of the address.
    /// </summary>
    private const byte LiveFlag = 0x40;
    /// <summary>
    /// 实时数据通道配置寄存器: 写入 地址低字节, 地址高字节, 字节数
    /// </summary>
    private const ushort RealTimeConfigAdr = 12;

    /// <summary>
    /// Never touches the port: its output is framed by Pack, and its input is ReplyQueue, which the
    /// analyse task fills.
    /// </summary>
    private readonly SELSAVANCommClassicProtocol Classic = new();
    private readonly ConcurrentQueue<byte[]> ReplyQueue = new();
    /// <summary>
    /// Owned by the analyse thread; StartAnalyseTask clears it only when no task is running.
    /// </summary>
    private readonly List<byte> RxBuffer = new();
    /// <summary>
    /// Held for a whole request, so only one reply is awaited at a time and ReplyQueue needs no
    /// tagging.
    /// </summary>
    private readonly object RequestLock = new();
    private readonly object TaskLock = new();
    private CancellationTokenSource AnalyseCancel;
    private Task AnalyseTask;

    public SELSAVANCommProtocol()
    {
        Classic.MessageTransmitEvent += body => MessageTransmitEvent?.Invoke(Pack(body));
        Classic.MessageReciveEvent += ReplyQueue.TryDequeue;
        Classic.MessagePacksGetEvent += () => ReplyQueue.Count;
    }

    public bool WriteData2Device(UInt16 Adr, string Type, object Data, int WaitTimeMs = 100)
    {
        lock (RequestLock)
        {
            // A reply that arrived after an earlier request gave up would otherwise be dequeued
            // first and taken for this request's answer.
            ReplyQueue.Clear();
            return Classic.WriteData2Device(Adr, Type, Data, WaitTimeMs);
        }
    }

    public dynamic ReadData4Device(UInt16 Adr, string Type, int WaitTimeMs = 100)
    {
        lock (RequestLock)
        {
            ReplyQueue.Clear();
            return Classic.ReadData4Device(Adr, Type, WaitTimeMs);
        }
    }

    /// <summary>
    /// 把一个通道(地址和字节数)加入控制器的实时数据列表
    /// </summary>
    public bool SetRealTimeDataConfig(UInt16 Adr, byte ByteCount, int WaitTimeMs)
    {
        // Little-endian address, then the count; for address 0xEF and 4 bytes the data is EF 00
        // 04.
        byte[] config = { (byte)(Adr & 0xFF), (byte)(Adr >> 8), ByteCount };
        return WriteData2Device(RealTimeConfigAdr, SELSAVANCommClassicProtocol.DataType.TYPE_BUFFER, config, WaitTimeMs);
    }

    /// <summary>
    /// 启动解析任务；已在运行时不再启动第二个
    /// </summary>
    public void StartAnalyseTask()
    {
        lock (TaskLock)
        {
            if (AnalyseTask != null)
            {
                return;
            }
            // Drops any partial frame left from before a stop, so it is not joined to the first
            // bytes of the new stream.
            RxBuffer.Clear();
            AnalyseCancel = new CancellationTokenSource();
            CancellationToken token = AnalyseCancel.Token;
            // 独立线程，不占用线程池（各页面的请求都在线程池上阻塞等待应答）
            AnalyseTask = Task.Factory.StartNew(() => Analyse(token), TaskCreationOptions.LongRunning);
        }
    }

    /// <summary>
    /// 停止解析任务，任务结束后才返回
    /// </summary>
    public void StopAnalyseTask()
    {
        lock (TaskLock)
        {
            if (AnalyseTask == null)
            {
                return;
            }
            // Cancellation is checked only at the top of the loop, so Wait returns once the
            // current receive and cut finish; after that, nothing reads the port until the next
            // start.
            AnalyseCancel.Cancel();
            AnalyseTask.Wait();
            AnalyseTask = null;
        }
    }

    /// <summary>
    /// Sum of all bytes truncated to 8 bits; the body 16 82 02 gives 0x9A.
    /// </summary>
    private static byte CheckSum(IEnumerable<byte> body)
    {
        return (byte)body.Sum(b => b);
    }

    /// <summary>
    /// The frame is the body plus 3 bytes, and the length byte holds only one byte, so bodies must
    /// stay at most 255 bytes. The body 16 82 02 (read 2 bytes at 534) becomes A5 03 16 82 02 9A.
    /// </summary>
    private static byte[] Pack(byte[] body)
    {
        byte[] frame = new byte[body.Length + 3];
        frame[0] = FrameHead;
        frame[1] = (byte)body.Length;
        Array.Copy(body, 0, frame, 2, body.Length);
        frame[^1] = CheckSum(body);
        return frame;
    }

    private void Analyse(CancellationToken token)
    {
        while (!token.IsCancellationRequested)
        {
            byte[] chunk = null;
            // With no subscriber the call yields null, which is not true, so the loop just sleeps.
            if (MessageReciveEvent?.Invoke(out chunk) == true && chunk.Length > 0)
            {
                RxBuffer.AddRange(chunk);
                CutFrames();
            }
            else
            {
                Thread.Sleep(2);
            }
        }
    }

    /// <summary>
    /// 从接收缓存中切出完整的帧；校验不对时丢弃帧头重新同步
    /// </summary>
    private void CutFrames()
    {
        while (true)
        {
            // With no head byte left, everything buffered is noise and is dropped.
            int head = RxBuffer.IndexOf(FrameHead);
            if (head < 0)
            {
                RxBuffer.Clear();
                return;
            }
            RxBuffer.RemoveRange(0, head);
            // Waits for more bytes until the length byte and the whole frame (length plus 3) are
            // present; A5 03 39 00 04 still lacks its checksum.
            if (RxBuffer.Count < 2 || RxBuffer.Count < RxBuffer[1] + 3)
            {
                return;
            }
            int length = RxBuffer[1];
            byte[] body = RxBuffer.GetRange(2, length).ToArray();
            // A body of fewer than 2 bytes cannot carry an address. On a bad checksum only the
            // 0xA5 is removed, because a real frame may start inside the rejected bytes. For
            // example, 11 A5 03 39 00 04 00 22 sums to 0x3D against 00, so the head is removed and
            // the rescan finds none.
            if (length < 2 || RxBuffer[length + 2] != CheckSum(body))
            {
                RxBuffer.RemoveAt(0);
                continue;
            }
            RxBuffer.RemoveRange(0, length + 3);
            // Live frames bypass ReplyQueue, so streaming between requests never lands in a
            // request's reply.
            if ((body[1] & LiveFlag) != 0)
            {
                BaseDataUintQueue.Enqueue(new BaseDataUint
                {
                    Adress = (ushort)(body[0] | ((body[1] & ~LiveFlag) << 8)),
                    Data = body[2..],
                });
            }
            else
            {
                ReplyQueue.Enqueue(body);
            }
        }
    }
}
