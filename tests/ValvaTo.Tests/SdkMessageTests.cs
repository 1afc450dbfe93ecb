/*
 * Tests how the SDK's JSON messages map onto the app's models and when a device's connect timeout
 * fires, without the phone-link SDK running.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using Freelink;
using Newtonsoft.Json;
using ValvaTo.Model;
using Xunit;

namespace ValvaTo.Tests
{
    public class SdkMessageTests
    {
        [Fact]
        public void A_message_finds_its_listed_device_and_carries_the_phone_address()
        {
            // A found phone, then the SDK's Wi-Fi connect message about it and its paired list, parsed as MainViewModel does.
            CmdRDeviceInfo device = JsonConvert.DeserializeObject<CmdRDeviceInfo>("{\"keyindex\":1234,\"name\":\"Phone\",\"devicetype\":1}")!;
            SDKMsgInfo newData = JsonConvert.DeserializeObject<SDKMsgInfo>(
                "{\"msgid\":55,\"keyindex\":1234,\"connect_method\":1,\"dev_name\":\"Phone\",\"dev_type\":1,\"phoneip\":\"192.168.49.2\",\"commport\":7001,\"dataport\":\"7002\"}")!;
            SDKMsgInfo list = JsonConvert.DeserializeObject<SDKMsgInfo>("{\"msgid\":33,\"list\":[{\"keyindex\":9,\"name\":\"Pad\"}]}")!;

            // msgid 55 maps to Wifi_CONNECT and 33 to Device_Bluetooth_list; keyindex is a number
            // in the message but compares as a string with the device's.
            Assert.Equal(MSG_ID.Wifi_CONNECT, (MSG_ID)newData.msgid);
            Assert.Equal(device.keyindex, newData.keyindex.ToString());
            Assert.Equal(1, device.devicetype);
            Assert.Equal("192.168.49.2", newData.phoneip);
            // commport arrives as a JSON number and dataport as a string, and Convert.ToInt32
            // reads both as the same kind of port.
            Assert.Equal(7001, Convert.ToInt32(newData.commport));
            Assert.Equal(7002, Convert.ToInt32(newData.dataport));
            Assert.Equal(MSG_ID.Device_Bluetooth_list, (MSG_ID)list.msgid);
            Assert.Equal("9", Assert.Single(list.list!).keyindex);
        }

        [Fact]
        public void A_connection_not_answered_in_time_times_out_and_a_made_one_does_not()
        {
            // ConnectTimeout is set on the type, so it covers both devices; 200 ms against the 1 s
            // sleep below gives the timer ample time to fire.
            CmdRDeviceInfo.ConnectTimeout = TimeSpan.FromMilliseconds(200);
            var unanswered = new CmdRDeviceInfo();
            var answered = new CmdRDeviceInfo();
            var timedOut = new ConcurrentQueue<object?>();
            unanswered.EventDisconnecTimeOut += (sender, e) => timedOut.Enqueue(sender);
            answered.EventDisconnecTimeOut += (sender, e) => timedOut.Enqueue(sender);

            // As the PC starts a connection, and as the Wi-Fi connect message marks one made.
            unanswered.IsConnected = false;
            unanswered.IsConnecting = true;
            answered.IsConnected = false;
            answered.IsConnecting = true;
            // Connecting ends and IsConnected is set well inside the timeout, so this device
            // should not time out.
            answered.IsConnecting = false;
            answered.IsConnected = true;
            Thread.Sleep(1000);

            // Only the unanswered device raised EventDisconnecTimeOut, and its timeout also
            // cleared its IsConnecting.
            Assert.Equal(new object?[] { unanswered }, timedOut);
            Assert.False(unanswered.IsConnecting);
        }
    }
}
