/*
 * Runs a firmware upgrade against the Controller through one ControllerPort. A second, unframed
 * classic-protocol client talks to the bootloader while the framed protocol's analyse task is
 * stopped, so the two never compete for the port's output. The order matters: a handshake before
 * any reset is refused, a reset through the framed protocol opens the boot window, and only then
 * does the handshake switch the Controller to boot mode. One 2048-byte sector is then sized,
 * selected, filled, checked and committed, and a framed read confirms the jump back to the
 * application.
 */
using CyveBex.ThirdParty;
using Xunit;

namespace MSpeed.Tests;

public class BootloaderTests
{
    [Fact]
    public void UpgradeSequenceProgramsOneSectorAndJumpsBack()
    {
        using var bench = new Bench();
        var port = bench.Port;
        // Joined as UpgradeDataView joins it to DebugPort.
        var boot = new SELSAVANCommClassicProtocol();
        boot.MessageTransmitEvent += new SELSAVANCommClassicProtocol.MessageTransmitDelegate(port.SendData);
        boot.MessageReciveEvent += new SELSAVANCommClassicProtocol.MessageReciveDelegate(port.ReadData);
        boot.MessagePacksGetEvent += new SELSAVANCommClassicProtocol.MessagePacksGet(port.GetRxPackageSize);

        // Without a prior reset the Controller's boot window is closed, so these bytes are
        // discarded as application-mode noise and no reply comes.
        bench.Protocol.StopAnalyseTask();
        Assert.False(boot.WriteData2Device(0x00, "U8", (byte)1));
        bench.Protocol.StartAnalyseTask();

        Assert.True(bench.Protocol.WriteData2Device(0x02, "U8", (byte)1));
        bench.Protocol.StopAnalyseTask();
        // Drops anything still queued, so the first boot reply read is the handshake's.
        port.ClearBuffer();
        Assert.True(boot.WriteData2Device(0x00, "U8", (byte)1));
        Assert.Equal((ushort)0xEF76, (ushort)boot.ReadData4Device(0x00, "U16"));
        Assert.Equal("MC72V-80A", ((string)boot.ReadData4Device(0x0B, "STRING")).TrimEnd('\0'));
        // DataReceived may hand a reply over in pieces: here each reply arrives 2 bytes per poll.
        var split = new SELSAVANCommClassicProtocol();
        var pending = new Queue<byte[]>();
        var arrived = new Queue<byte[]>();
        split.MessageTransmitEvent += new SELSAVANCommClassicProtocol.MessageTransmitDelegate(port.SendData);
        split.MessageReciveEvent += (out byte[] data) => arrived.TryDequeue(out data);
        // Moves at most one 2-byte piece into arrived per call, so each reply only completes over
        // several polls, and the assertions expect the client to join the pieces.
        split.MessagePacksGetEvent += () =>
        {
            while (port.ReadData(out byte[] data))
            {
                data.Chunk(2).ToList().ForEach(pending.Enqueue);
            }
            if (pending.Count > 0)
            {
                arrived.Enqueue(pending.Dequeue());
            }
            return arrived.Count;
        };
        Assert.Equal("BOOT-V1.0", ((string)split.ReadData4Device(0x03, "STRING")).TrimEnd('\0'));
        Assert.Equal(1735689600u, (uint)split.ReadData4Device(0x04, "U32"));

        byte[] sector = Enumerable.Range(0, 2048).Select(i => (byte)(i * 7)).ToArray();
        Assert.True(boot.WriteData2Device(0x05, "I32", 2048, 2000));
        Assert.True(boot.WriteData2Device(0x06, "U8", (byte)0, 1000));
        // Eight 256-byte writes; the Controller places data written at address n at sector offset
        // n - 20.
        for (int offset = 0; offset < sector.Length; offset += 256)
        {
            Assert.True(boot.WriteData2Device((ushort)(offset + 20), "ARRAY", sector[offset..(offset + 256)], 1000));
        }
        // CRC-16 (start 0xFFFF, reflected polynomial 0xA001) of the sector, as UpgradeDataView computes it
        ushort crc = 0xC2DC;
        // A checksum with its low bit flipped is refused. The commit that follows is refused too,
        // because no check has passed since.
        Assert.False(boot.WriteData2Device(0x07, "U16", (ushort)(crc ^ 1), 1000));
        Assert.False(boot.WriteData2Device(0x08, "U16", (byte)1, 1000));
        Assert.True(boot.WriteData2Device(0x07, "U16", crc, 1000));
        Assert.True(boot.WriteData2Device(0x08, "U16", (byte)1, 1000));
        // A size of 2048 rounds to exactly one sector, so the image equals the sector.
        Assert.Equal(sector, bench.Device.ProgramImage);
        // The accepted jump returns the Controller to application mode and clears its receive
        // buffer, so framed requests work again once analysis restarts.
        Assert.True(boot.WriteData2Device(0x09, "U8", (byte)0xFF, 1000));

        bench.Protocol.StartAnalyseTask();
        Assert.Equal((ushort)1893, (ushort)bench.Protocol.ReadData4Device(534, "U16"));
    }
}
