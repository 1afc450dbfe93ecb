// Stand-in for the phone-link SDK (discovery, connection, casting and remote control of a phone), which
// cannot be had here. A device is not rebuilt: each call answers with the SDK's success value, init keeps
// the callbacks, and no phone is ever found, so no callback is called.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Freelink
{
    /// <summary>
    /// SDK messages and the Bluetooth/Wi-Fi check results, as JSON.
    /// </summary>
    public delegate void ResponseMsg(string jsonData, int len);

    /// <summary>
    /// A found device, as JSON.
    /// </summary>
    public delegate void FunDeviceInfo(string jsonData, int len);

    /// <summary>
    /// Data a phone sends to the user.
    /// </summary>
    public delegate void RecvUserData(string jsonData, int len);

    public static class FreelinkPlus
    {
        /// <summary>
        /// The callbacks an instance was given.
        /// </summary>
        private sealed class SdkInstance
        {
            public ResponseMsg? CheckResult;
            public ResponseMsg? Response;
            public FunDeviceInfo? DeviceInfo;
            public RecvUserData? UserData;
        }

        private static readonly ConcurrentDictionary<IntPtr, SdkInstance> instances = new ConcurrentDictionary<IntPtr, SdkInstance>();
        private static int lastHandle;

        public static IntPtr SdkCreateInstance()
        {
            IntPtr sdk = new IntPtr(Interlocked.Increment(ref lastHandle));
            instances[sdk] = new SdkInstance();
            return sdk;
        }

        public static int SdkDestorySmlInterface(IntPtr sdk)
        {
            instances.TryRemove(sdk, out _);
            return 0;
        }

        public static int SdkSetCheckBlueAndWifiResult(IntPtr sdk, ResponseMsg checkResult)
        {
            instances.GetOrAdd(sdk, _ => new SdkInstance()).CheckResult = checkResult;
            return 0;
        }

        public static int SdkInitFreeLink(IntPtr sdk, IntPtr hWnd, ResponseMsg response, FunDeviceInfo deviceInfo, RecvUserData? userData)
        {
            SdkInstance instance = instances.GetOrAdd(sdk, _ => new SdkInstance());
            instance.Response = response;
            instance.DeviceInfo = deviceInfo;
            instance.UserData = userData;
            return 0;
        }

        /// <summary>
        /// 1: Bluetooth LE is supported and on.
        /// </summary>
        public static int SdkGetIsBleSurpport(IntPtr sdk) => 1;

        /// <summary>
        /// 1: the driver is installed.
        /// </summary>
        public static int SdkGetDriverState(IntPtr sdk, int type) => 1;

        /// <summary>
        /// 1: the address is on the local network.
        /// </summary>
        public static int SdkIsLocalNet(IntPtr sdk, string remoteip, int isios) => 1;

        public static int SdkStartWatcher(IntPtr sdk) => 0;
        public static int SdkStopWatcher(IntPtr sdk) => 0;
        public static int SdkStartConnectDevice(IntPtr sdk, string deviceJson) => 0;
        public static int SdkDisconnetDevice(IntPtr sdk, int state) => 0;
        public static int StartMirror(IntPtr sdk, string deviceJson) => 0;
        public static int DisconnetMirror(IntPtr sdk, string deviceJson) => 0;
        public static int StartPairDevice(IntPtr sdk, string deviceJson) => 0;
        public static int AcceptFileTransfer(IntPtr sdk, int bAccept, string deviceJson) => 0;
        public static int StartFileTransfer(IntPtr sdk, string deviceJson) => 0;
        public static int SdkOpenWifi(IntPtr sdk, int open) => 0;
        public static int SdkOpenBluetooth(IntPtr sdk, int open) => 0;
        public static int SdkOnBack(IntPtr sdk) => 0;
        public static int SdkOnHome(IntPtr sdk) => 0;
        public static int SdkAndroidMultiTask(IntPtr sdk) => 0;
        public static int SdkShowPhonePassword(IntPtr sdk) => 0;
        public static int SdkAcceptMirror(IntPtr sdk, int bAccept, string device) => 0;
        public static int SdkAudioSwitchToPc(IntPtr sdk, int pc) => 0;
        public static int SdkSetLog(IntPtr sdk, int bLog, string path) => 0;
        public static int SdkStartBroadcast(IntPtr sdk) => 0;
        public static int SdkStopBroadcast(IntPtr sdk) => 0;
        public static int SdkGetBluetoothDeviceList(IntPtr sdk) => 0;
        public static int SdkAcceptConnect(IntPtr sdk, int bAccept, string device) => 0;
        public static int SdkSelectPairDevice(IntPtr sdk, string device) => 0;
        public static int SdkStartAP(IntPtr sdk) => 0;
        public static int SdkStopAP(IntPtr sdk) => 0;
        public static int SdkWakeUp(IntPtr sdk, int iWake) => 0;
        public static int SdkHidConnect(IntPtr sdk, string device) => 0;
        public static int SdkA2dpConnect(IntPtr sdk, string device) => 0;
        public static int SdkRequestHidConnect(IntPtr sdk, string device) => 0;
        public static int SdkSendUiMsg(IntPtr sdk, int hWnd, int msgType, int msgValue, int param) => 0;
    }
}
