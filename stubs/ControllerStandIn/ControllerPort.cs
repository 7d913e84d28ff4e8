// 控制器替身的进程内“串口”：成员与 SerialportBase 的同名成员相同，测试像程序接 DebugPort 一样把协议接到这里。
using System.Collections.Concurrent;

namespace ControllerStandIn;

public class ControllerPort
{
    private readonly ConcurrentQueue<byte[]> RxQueue = new();

    public Controller Device { get; }

    public ControllerPort(Controller device)
    {
        Device = device;
        Device.Output += RxQueue.Enqueue;
    }

    public void SendData(byte[] data)
    {
        Device.Receive(data);
    }

    public bool ReadData(out byte[] Data)
    {
        if (RxQueue.TryDequeue(out Data))
        {
            return true;
        }
        Data = Array.Empty<byte>();
        return false;
    }

    public int GetRxPackageSize()
    {
        return RxQueue.Count;
    }

    public void ClearBuffer()
    {
        RxQueue.Clear();
    }
}
