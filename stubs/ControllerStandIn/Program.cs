// 控制器替身的入口：打开给定串口 (115200)，把收到的数据交给 Controller，并把应答写回串口。
// 两次接收之间出现短暂静默即视为一帧结束（引导模式按帧处理；应用模式的字节流不受影响）。
using System.IO.Ports;
using ControllerStandIn;

if (args.Length != 1)
{
    Console.Error.WriteLine("usage: dotnet run --project stubs/ControllerStandIn -- <port>");
    return 2;
}

using var port = new SerialPort(args[0], 115200);
port.Open();
using var controller = new Controller();
controller.Output += data => port.Write(data, 0, data.Length);
controller.CommandLog += line => Console.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {line}");
Console.WriteLine($"controller stand-in serving {args[0]}");

var frame = new List<byte>();
var buffer = new byte[4096];
int idlePolls = 0;
while (true)
{
    int count = port.BytesToRead;
    if (count > 0)
    {
        count = port.Read(buffer, 0, Math.Min(count, buffer.Length));
        frame.AddRange(buffer.AsSpan(0, count).ToArray());
        idlePolls = 0;
    }
    else if (frame.Count > 0 && ++idlePolls >= 2)
    {
        controller.Receive(frame.ToArray());
        frame.Clear();
    }
    Thread.Sleep(5);
}
