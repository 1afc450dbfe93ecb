/*
 * Starts SocketServer on a free loopback port, sends it one message through SocketServer.Send, and
 * checks that the EventReceiveInfo handler gets the same command and text.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using ValvaTo.Helper.Sockket;
using Xunit;

namespace ValvaTo.Tests
{
    public class SocketServerTests
    {
        [Fact]
        public void A_message_sent_to_the_listening_server_arrives_with_its_command_and_text()
        {
            // Port 0 lets the system pick a free port; it is released so SocketServer can bind it.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            SocketServer.Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            var received = new TaskCompletionSource<SocketMsgInfo>();
            // TrySetResult ignores later calls, so only the first delivered message is checked.
            SocketServer.EventReceiveInfo += (sender, e) => received.TrySetResult(e);
            SocketServer.InitSocket();

            // As a second start hands its files over: one connection, one message.
            string paths = "[\"C:\\\\照片\\\\a.jpg\"]";
            SocketServer.Send(new SocketMsgInfo { Cmd = 101, Msg = paths });

            // Wait returns false after five seconds instead of blocking the run.
            Assert.True(received.Task.Wait(5000));
            Assert.Equal(101, received.Task.Result.Cmd);
            Assert.Equal(paths, received.Task.Result.Msg);
        }
    }
}
