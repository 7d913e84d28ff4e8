/*
 * Bench connects a SELSAVANCommProtocol to a Controller through ControllerPort and starts
 * analysis, so each test can issue requests at once. Dispose stops the task before stopping the
 * device. The tests cover typed parameter round trips with save and reset, strings, info
 * registers, live streaming and its stop, and self-learning polling. They also cover frames cut
 * from a reshaped stream, timeouts, refused writes, concurrent callers, and stopping and
 * restarting the analyse task.
 */
using ControllerStandIn;
using CyveBex.ThirdParty;
using Xunit;

namespace MSpeed.Tests;

/// <summary>
/// SELSAVANCommProtocol joined to the controller stand-in the way SerialPortInfoDVM joins it to DebugPort.
/// </summary>
internal sealed class Bench : IDisposable
{
    public readonly Controller Device = new();
    public readonly ControllerPort Port;
    public readonly SELSAVANCommProtocol Protocol = new();

    /// <summary>
    /// A caller-supplied receive delegate replaces the port read, letting a test reshape the
    /// incoming byte stream while transmission still goes to the port.
    /// </summary>
    public Bench(SELSAVANCommProtocol.MessageReciveDelegate receive = null)
    {
        Port = new ControllerPort(Device);
        Protocol.MessageTransmitEvent += new SELSAVANCommProtocol.MessageTransmitDelegate(Port.SendData);
        Protocol.MessageReciveEvent += receive ?? new SELSAVANCommProtocol.MessageReciveDelegate(Port.ReadData);
        Protocol.StartAnalyseTask();
    }

    public void Dispose()
    {
        Protocol.StopAnalyseTask();
        Device.Dispose();
    }
}

public class ProtocolTests
{
    [Fact]
    public void ParametersOfEveryFamilyRoundTripAndOnlySavedValuesSurviveReset()
    {
        using var bench = new Bench();
        var p = bench.Protocol;
        // 565 U8, 566 I16, 1101 U32, 686 I32, 616 FLOAT (travels as Int16)
        Assert.True(p.WriteData2Device(565, "U8", (byte)2));
        Assert.True(p.WriteData2Device(566, "I16", (short)-321));
        Assert.True(p.WriteData2Device(1101, "U32", 3000000000u));
        Assert.True(p.WriteData2Device(686, "I32", -123456));
        Assert.True(p.WriteData2Device(616, "FLOAT", -2500));
        Assert.Equal((byte)2, (byte)p.ReadData4Device(565, "U8"));
        Assert.Equal((short)-321, (short)p.ReadData4Device(566, "I16"));
        Assert.Equal(3000000000u, (uint)p.ReadData4Device(1101, "U32"));
        Assert.Equal(-123456, (int)p.ReadData4Device(686, "I32"));
        Assert.Equal((short)-2500, (short)p.ReadData4Device(616, "FLOAT"));

        // Saving copies the working registers, so the reset after 777 is written restores -321,
        // while 1101 keeps the value written before the save.
        Assert.True(p.WriteData2Device(0, "U8", (byte)1, 150));
        Assert.True(p.WriteData2Device(566, "I16", (short)777));
        Assert.True(p.WriteData2Device(2, "U8", (byte)1, 150));
        Assert.Equal((short)-321, (short)p.ReadData4Device(566, "I16"));
        Assert.Equal(3000000000u, (uint)p.ReadData4Device(1101, "U32"));
    }

    [Fact]
    public void StringWrittenIntoTheParameterAreaIsReadBack()
    {
        using var bench = new Bench();
        var p = bench.Protocol;
        // 调试助手 hands the TextBox text in as Data
        Assert.True(p.WriteData2Device(1000, "STRING", "AB", 500));
        // Only the prefix is compared, so whatever follows the written text does not matter.
        Assert.StartsWith("AB", (string)p.ReadData4Device(1000, "STRING", 500));
    }

    [Fact]
    public void LiveSequenceStreamsExactlyTheConfiguredChannelsAndStopIsAnswered()
    {
        using var bench = new Bench();
        var p = bench.Protocol;
        var channels = new Dictionary<ushort, byte> { [0x39] = 1, [105] = 2, [0xEF] = 4 };
        // 0xFF stops streaming and empties the Controller's channel list, so only the three
        // channels below are sent.
        Assert.True(p.WriteData2Device(11, "U8", (byte)0xFF, 200));
        foreach (var (adr, count) in channels)
        {
            Assert.True(p.SetRealTimeDataConfig(adr, count, 100));
        }
        Assert.True(p.WriteData2Device(11, "U8", (byte)1, 150));
        // At one Controller tick per 100 ms, 600 ms gives about six cycles; the check below asks
        // for only three per channel.
        Thread.Sleep(600);
        Assert.True(p.WriteData2Device(11, "U8", (byte)0, 200));

        var frames = p.BaseDataUintQueue.ToArray();
        Assert.True(frames.Length >= 3 * channels.Count);
        // Every streamed address appears with exactly its configured width, and no other address
        // appears.
        Assert.Equal(channels.OrderBy(c => c.Key), frames.Select(f => KeyValuePair.Create(f.Adress, (byte)f.Data.Length)).Distinct().OrderBy(c => c.Key));
        // The latest live value of register 105 matches a plain read of it.
        Assert.Equal((short)p.ReadData4Device(105, "I16"), BitConverter.ToInt16(frames.Last(f => f.Adress == 105).Data));

        // Frames sent before the stop are given time to arrive and are then cleared; an empty
        // queue 300 ms later shows that streaming really stopped.
        Thread.Sleep(300);
        p.BaseDataUintQueue.Clear();
        Thread.Sleep(300);
        Assert.Empty(p.BaseDataUintQueue);
    }

    [Fact]
    public void InfoStringsAndFactoryTimeAreRead()
    {
        using var bench = new Bench();
        var p = bench.Protocol;
        // Trailing zero bytes are stripped, since the Controller zero-pads info values that are
        // shorter than the requested count.
        string[] texts = new ushort[] { 4, 5, 6, 7, 8, 9 }.Select(adr => ((string)p.ReadData4Device(adr, "STRING", 50)).TrimEnd('\0')).ToArray();
        Assert.Equal(new[] { "HW-V1.2", "SW-V2.3.1", "MC72V-80A", "BOOT-V1.0", "3000W", "80A" }, texts);
        uint seconds = p.ReadData4Device(10, "U32", 150);
        Assert.Equal(new DateTime(2025, 1, 1), DateTime.UnixEpoch.AddSeconds(seconds));
    }

    [Fact]
    public void SelfLearningStepsToDoneWithTheSavedDirection()
    {
        using var bench = new Bench();
        var p = bench.Protocol;
        // The sequence of SelfLearnDataView: direction, save, reset, start, poll the state.
        Assert.True(p.WriteData2Device(0x041d, "U8", (byte)0, 500));
        Assert.True(p.WriteData2Device(0x0000, "U8", (byte)1, 500));
        Assert.True(p.WriteData2Device(2, "U8", (byte)1, 500));
        // Before a start, the learn state reads 0.
        Assert.Equal((byte)0, (byte)p.ReadData4Device(160, "U8", 500));
        Assert.True(p.WriteData2Device(159, "U8", (byte)1, 500));
        var states = new List<byte>();
        var watch = System.Diagnostics.Stopwatch.StartNew();
        // The Controller advances one step per 500 ms up to 5, so the loop should end after about
        // 2.5 s. The 6 s limit bounds it, and the states must never decrease.
        while ((states.Count == 0 || states[^1] < 5) && watch.Elapsed < TimeSpan.FromSeconds(6))
        {
            states.Add((byte)p.ReadData4Device(160, "U8", 500));
            Thread.Sleep(200);
        }
        Assert.Equal(5, states[^1]);
        Assert.Equal(states.OrderBy(s => s), states);
        Assert.Equal((byte)0, (byte)p.ReadData4Device(0x041d, "U8"));
    }

    [Fact]
    public void FramesSplitOverChunksMergedInOneAndAmidNoiseAreCut()
    {
        // Everything the stand-in sends is re-cut into 3-byte chunks behind a corrupted frame and stray bytes,
        // so frames both split over chunks and share chunks with their neighbours.
        var stream = new Queue<byte>(new byte[] { 0x11, 0xA5, 0x03, 0x39, 0x00, 0x04, 0x00, 0x22 });
        // Receive drains everything the port holds into stream, behind the prefix, and hands out
        // at most 3 bytes per call. The prefix is 0x11, then a frame whose checksum byte is 00
        // where its bytes sum to 0x3D, then 0x22; the cutter must skip all of it before the first
        // real reply.
        ControllerPort port = null;
        bool Receive(out byte[] chunk)
        {
            // The analyse task starts inside Bench's constructor, before port is assigned, so the
            // null check keeps early polls empty.
            while (port != null && port.ReadData(out byte[] data))
            {
                foreach (byte b in data)
                {
                    stream.Enqueue(b);
                }
            }
            chunk = Enumerable.Range(0, Math.Min(3, stream.Count)).Select(_ => stream.Dequeue()).ToArray();
            return chunk.Length > 0;
        }
        using var bench = new Bench(Receive);
        port = bench.Port;
        var p = bench.Protocol;
        Assert.Equal((ushort)1893, (ushort)p.ReadData4Device(534, "U16"));
        Assert.Equal("HW-V1.2", ((string)p.ReadData4Device(4, "STRING")).TrimEnd('\0'));
        Assert.True(p.SetRealTimeDataConfig(0xEF, 4, 100));
        Assert.True(p.SetRealTimeDataConfig(0x5A, 1, 100));
        Assert.True(p.WriteData2Device(11, "U8", (byte)1));
        // About three ticks, each sending both channels in one piece that Receive then recuts.
        Thread.Sleep(350);
        Assert.True(p.WriteData2Device(11, "U8", (byte)0));
        Assert.Contains(p.BaseDataUintQueue, f => f.Adress == 0x5A && f.Data.SequenceEqual(new byte[] { 1 }));
        // A frame merged with or split from its neighbour would show the wrong data length here.
        Assert.All(p.BaseDataUintQueue, f => Assert.Equal(f.Adress == 0xEF ? 4 : 1, f.Data.Length));
    }

    [Fact]
    public void NoReplyGivesFalseOrNullWithinAboutTheWait()
    {
        using var bench = new Bench();
        var unjoined = new SELSAVANCommProtocol();
        var watch = System.Diagnostics.Stopwatch.StartNew();
        // 0x1FFF plus 4 bytes runs past the Controller's 0x2000-byte memory, so no reply is sent
        // and the read gives null.
        Assert.Null(bench.Protocol.ReadData4Device(0x1FFF, "U32", 100));
        // The unjoined protocol has no transmit subscriber and no analyse task, so no reply can
        // arrive.
        Assert.False(unjoined.WriteData2Device(534, "U16", 1000, 100));
        // Both calls are expected to wait about their 100 ms before failing; the bounds leave room
        // for scheduling.
        Assert.InRange(watch.ElapsedMilliseconds, 160, 1000);
    }

    [Fact]
    public void WriteToReadOnlyRegisterIsRefused()
    {
        using var bench = new Bench();
        // Register 105 lies below the parameter area and register 4 is an info register, so both
        // writes are refused; 534 is inside the parameter area.
        Assert.False(bench.Protocol.WriteData2Device(105, "I16", (short)10));
        Assert.False(bench.Protocol.WriteData2Device(4, "U8", (byte)1));
        Assert.True(bench.Protocol.WriteData2Device(534, "U16", (ushort)3000));
    }

    [Fact]
    public void RequestsFromSeveralThreadsEachGetTheirOwnReply()
    {
        using var bench = new Bench();
        var p = bench.Protocol;
        ushort[] adrs = { 534, 568, 572, 930, 1066, 1078 };
        ushort[] expected = { 1893, 16, 10, 1655, 100, 100 };
        var results = new ushort[adrs.Length];
        // Requests take RequestLock one at a time, so each one reads the reply to its own request.
        Parallel.For(0, adrs.Length, i => results[i] = (ushort)p.ReadData4Device(adrs[i], "U16"));
        Assert.Equal(expected, results);
    }

    [Fact]
    public void AnalyseTaskStopsAndRestartsAsAnUpgradeDoes()
    {
        using var bench = new Bench();
        var p = bench.Protocol;
        // A second start while the task runs is ignored.
        p.StartAnalyseTask();
        p.StopAnalyseTask();
        // Nothing reads the port any more: the reply stays queued and the request fails.
        Assert.False(p.WriteData2Device(534, "U16", (ushort)2000));
        // The unread reply is the one package left in the port's queue.
        Assert.Equal(1, bench.Port.GetRxPackageSize());
        // Cleared so that the restarted task does not deliver that stale reply to the next
        // request.
        bench.Port.ClearBuffer();
        p.StartAnalyseTask();
        Assert.True(p.WriteData2Device(534, "U16", (ushort)2000));
        Assert.Equal((ushort)2000, (ushort)p.ReadData4Device(534, "U16"));
    }
}
