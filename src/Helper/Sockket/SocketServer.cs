using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace ValvaTo.Helper.Sockket
{
    /// <summary>
    /// Takes commands from a second start of the program and the Explorer menu: a TCP listener on
    /// 127.0.0.1 at Port, each connection carrying one SocketMsgInfo as JSON until it closes.
    /// </summary>
    public static class SocketServer
    {
        private static readonly object listenLock = new object();
        private static TcpListener? listener;

        /// <summary>
        /// App.config appSettings "SocketPort"
        /// </summary>
        public static int Port { get; set; } = Convert.ToInt32(ConfigurationManager.AppSettings["SocketPort"]);

        public static event EventHandler<SocketMsgInfo>? EventReceiveInfo;

        /// <summary>
        /// Starts listening; later calls leave the running listener as it is.
        /// </summary>
        public static void InitSocket()
        {
            TcpListener started;
            lock (listenLock)
            {
                if (listener != null)
                {
                    return;
                }
                try
                {
                    started = new TcpListener(IPAddress.Loopback, Port);
                    started.Start();
                }
                catch (Exception ex)
                {
                    LogHelper.Error("SocketServer 监听失败:" + ex.ToString());
                    return;
                }
                listener = started;
            }
            _ = Task.Run(() => AcceptAsync(started));
        }

        /// <summary>
        /// Hands one message to the program listening on Port; closing the connection ends it.
        /// </summary>
        public static void Send(SocketMsgInfo info)
        {
            using (TcpClient client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, Port);
                client.GetStream().Write(Encoding.UTF8.GetBytes(info.ToJson()));
            }
        }

        private static async Task AcceptAsync(TcpListener listening)
        {
            while (true)
            {
                TcpClient client = await listening.AcceptTcpClientAsync();
                _ = Task.Run(() => Receive(client));
            }
        }

        private static void Receive(TcpClient client)
        {
            try
            {
                using (client)
                using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8))
                {
                    string json = reader.ReadToEnd();
                    LogHelper.Info("SocketServer 收到:" + json);
                    SocketMsgInfo? info = JsonHelper.FromJson<SocketMsgInfo>(json);
                    if (info != null)
                    {
                        EventReceiveInfo?.Invoke(null, info);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("SocketServer 接收失败:" + ex.ToString());
            }
        }
    }
}
