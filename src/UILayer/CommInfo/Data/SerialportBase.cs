/*
 * Wraps one SerialPort so that received bytes are queued in chunks, sent bytes are written under a
 * lock, and traffic is reported once per second. DataReceived reads whatever bytes are waiting and
 * queues them as one array, so each queued array is one read, not one protocol message. Callers
 * take chunks with ReadData or look at the next one with PeekData. Both byte counters are changed
 * through Interlocked, and a System.Timers timer sends them as text under the token "ComLoad".
 * CloseSerialPort stops the timer, detaches the handler and disposes the port, and a successful
 * OpenDevice restarts the timer.
 */
using CommunityToolkit.Mvvm.Messaging;
using HandyControl.Controls;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Timers;
using Timer = System.Timers.Timer;

namespace CyveBex.UILayer.CommInfo.Data
{
    public class SerialportBase
    {
        /// <summary>
        /// One port object serves every open; OpenDevice sets its name and speed before each Open.
        /// </summary>
        private readonly SerialPort SPort = new SerialPort();
        /// <summary>
        /// Holds one array per DataReceived event, so array lengths vary with how many bytes had
        /// arrived.
        /// </summary>
        private readonly ConcurrentQueue<byte[]> SerialPortRxQueue = new ConcurrentQueue<byte[]>();
        private readonly Timer UpDownTimer = new Timer();
        public bool IsOpen;//串口是否被开启

        public string PortName;
        public int BaudRate;
        public List<string> LocalPortNames;//表示本地可供选择的串口号
        /// <summary>
        /// Byte counts since the last timer tick: UploadByteSpd grows with received bytes and
        /// DownloadByteSpd with sent bytes.
        /// </summary>
        public int UploadByteSpd;
        public int DownloadByteSpd;
        public SerialportBase()
        {
            // OpenDevice takes the port name as an argument, so the port uses that argument, not
            // this field.
            PortName = "COM1";
            UpDownTimer.Interval = 1000;
            UpDownTimer.Elapsed += UpDownTimer_Elapsed;
            // The timer runs from construction, before any port is open, and reports "0$0" until
            // traffic flows.
            UpDownTimer.Enabled = true;
            UpDownTimer.AutoReset = true;
        }

        private void UpDownTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Message text is upload then download joined by '$', e.g. 120 bytes in and 40 out
            // gives "120$40".
            // Each counter is read and reset in one step, so bytes counted meanwhile on the port
            // threads fall into the next interval instead of being lost.
            string Context = Interlocked.Exchange(ref UploadByteSpd, 0).ToString() + "$" + Interlocked.Exchange(ref DownloadByteSpd, 0).ToString();
            WeakReferenceMessenger.Default.Send(Context, "ComLoad");
        }
        /// <summary>
        /// 打开电脑串口
        /// </summary>
        /// <param name="Name">表示指定要打开的串口名</param>
        public bool OpenDevice(string Name, int BaudRate)
        {
            // A null name returns false and leaves an already open port untouched.
            if (Name == null)
            {
                return false;
            }
            // On a reopen the handler is removed before Close, so it is never attached twice, and
            // a 100 ms pause comes before the new Open.
            if (SPort.IsOpen)
            {
                SPort.DataReceived -= SPort_DataReceived;
                SPort.Close();
                this.IsOpen = false;
                System.Threading.Thread.Sleep(100);
            }
            SPort.PortName = Name;
            SPort.BaudRate = BaudRate;
            // A threshold of 1 raises DataReceived as soon as any byte is buffered, so a chunk can
            // be a single byte.
            SPort.ReceivedBytesThreshold = 1;
            SPort.ReadTimeout = 200;
            // Open throws on a missing or busy port; the exception goes to the caller and IsOpen
            // keeps its current value.
            SPort.Open();
            System.Threading.Thread.Sleep(100);
            if (SPort.IsOpen)
            {
                this.IsOpen = true;
                // The handler is attached only after a successful open; CloseSerialPort and a
                // reopen detach it, keeping one subscription per open.
                SPort.DataReceived += SPort_DataReceived;
                UpDownTimer.Start();
            }
            return this.IsOpen;
        }

        private void SPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (SPort.IsOpen)
            {
                try
                {
                    // The array is sized to the count available at this moment; bytes that arrive
                    // later wait for the next event.
                    int numBytes = SPort.BytesToRead;
                    byte[] rxData = new byte[numBytes];
                    SPort.Read(rxData, 0, numBytes);//将数据读出加入队列
                    Interlocked.Add(ref this.UploadByteSpd, numBytes);
                    SerialPortRxQueue.Enqueue(rxData);
                }
                catch (Exception ex)
                {
                    // A failed read shows the message and queues nothing for this event.
                    MessageBox.Error(ex.Message);
                }
            }
        }
        /// <summary>
        /// 关闭串口
        /// </summary>
        public bool CloseSerialPort()
        {
            // If the port is already closed, nothing is stopped and the method returns true.
            if (SPort.IsOpen)
            {
                UpDownTimer.Stop();
                SPort.DataReceived -= SPort_DataReceived;
                SPort.Close();
                System.Threading.Thread.Sleep(200);
                SPort.Dispose();    //端口释放
                this.IsOpen = false;
            }
            return !SPort.IsOpen;
        }
        /// <summary>
        /// 搜索并返回当前本机可使用的串口名
        /// </summary>
        /// <returns>返回本机可使用的串口名字集合</returns>
        public List<string> GetSerialPortListName()
        {
            return SerialPort.GetPortNames().ToList();
        }
        /// <summary>
        /// 通过串口发送数据
        /// </summary>
        /// <param name="data">表示需要发送出去的数据集合</param>
        public void SendData(byte[] data)
        {
            // The lock keeps writes from different callers from interleaving. On a closed port the
            // data is dropped without counting, and a throwing Write has already been counted.
            lock (this)
            {
                if (SPort.IsOpen)
                {
                    Interlocked.Add(ref this.DownloadByteSpd, data.Length);
                    SPort.Write(data, 0, data.Length);
                }
            }
        }
        /// <summary>
        /// 返回串口接收到的数据包个数
        /// </summary>
        /// <returns></returns>
        public int GetRxPackageSize()
        {
            // Counts queued chunks, not bytes.
            return SerialPortRxQueue.Count;
        }
        /// <summary>
        /// 清空串口接收缓存区
        /// </summary>
        public void ClearBuffer()
        {
            // Only queued chunks are dropped; bytes still in the driver buffer arrive later
            // through DataReceived.
            SerialPortRxQueue.Clear();
        }
        /// <summary>
        /// 从串口接收数据
        /// </summary>
        /// <param name="Data">表示及其上层嗲用者传递出来的字节集合</param>
        public bool ReadData(out byte[] Data)
        {

            // Data is set to an empty array on false, so callers never get null.
            Data = System.Array.Empty<byte>();
            if (SerialPortRxQueue.TryDequeue(out byte[] RxData))
            {
                Data = RxData;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Works like ReadData but leaves the chunk queued, so the next ReadData returns the same
        /// array.
        /// </summary>
        public bool PeekData(out byte[] Data)
        {
            Data = System.Array.Empty<byte>();
            if (SerialPortRxQueue.TryPeek(out byte[] RxData))
            {
                Data = RxData;
                return true;
            }
            return false;
        }
    }
}
