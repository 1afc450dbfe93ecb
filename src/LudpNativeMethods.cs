/*
 * Exposes the native ludp.dll event-tracking library, and every import marshals its strings as
 * UTF-16. Initialize takes plain arguments with defaults, while Initialize2 copies an LUDP_CONFIG
 * struct into unmanaged memory for the call. TrackEvent and TrackEventWithCallback turn a list of
 * string pairs into a contiguous native array of ParamPair structs holding BSTR pointers, pass the
 * array with its count, then free the array and every string. TrackEvent also logs each call with
 * its result. The remaining imports enable or disable tracking, send window, user-action and app
 * start/stop events, finish, and read the device ID.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ValvaTo
{
    public sealed class LudpNativeMethods
    {
        /// <summary>
        /// When arguments are omitted, defaults apply; for example Initialize(hWnd, token) sends
        /// version code 1, channel "PRELOAD", no custom proxy, log level 2 and cache size 0.
        /// </summary>
        [DllImport("ludp.dll", EntryPoint = "initialize", CharSet = CharSet.Unicode)]
        public static extern int Initialize(IntPtr hWnd, string sAppToken, string sAppVersionName = "",
            uint sAppVersionCode = 1, string sCacheDir = "", string sChannel = "PRELOAD", string sProxyServer = "",
            bool bCustomProxy = false, int iLogLevel = 2, uint CacheMaxSize = 0);


        [DllImport("ludp.dll", EntryPoint = "initialize2", CharSet = CharSet.Unicode)]
        private static extern int initialize2(IntPtr hWnd, IntPtr config);
        /// <summary>
        /// The config copy exists only for the duration of initialize2 and is freed as soon as it
        /// returns.
        /// </summary>
        public static int Initialize2(IntPtr hWnd, LUDP_CONFIG config)
        {
            int dataSize = Marshal.SizeOf(typeof(LUDP_CONFIG));
            IntPtr intPtr = Marshal.AllocHGlobal(dataSize);
            Marshal.StructureToPtr(config, intPtr, true);
            int result = initialize2(hWnd, intPtr);
            Marshal.FreeHGlobal(intPtr);
            return result;
        }



        /// <summary>
        /// 发送一个自定义事件，参数可选
        /// </summary>
        /// <param name="sCategory">String指针 category参数</param>
        /// <param name="sAction">String指针 action参数</param>
        /// <param name="sLabel">String指针 label参数，可选</param>
        /// <param name="iValue">int 整型值 value参数，可选</param>
        /// <param name="iPairCount">int 键值对个数</param>
        /// <param name="pPairs">键值对结构体</param>
        /// <returns>小于0失败，0成功</returns>
        [DllImport("ludp.dll", EntryPoint = "trackEvent2", CharSet = CharSet.Unicode)]
        private static extern int TrackEvent2(
            string sCategory,
            string sAction,
            string sLabel,
            int iValue,
            int iPairCount,
            IntPtr pPairs);

        /// <summary>
        /// Builds the key/value array that trackEvent2 expects. A null listParams throws at Count,
        /// and an empty list sends a count of 0.
        /// </summary>
        public static int TrackEvent(
            string sCategory,
            string sAction,
            string sLabel,
            int iValue,
            List<Tuple<string, string>> listParams)
        {
            int itemCount = listParams.Count;
            ParamPair[] pairs = new ParamPair[itemCount];

            for (int i = 0; i < itemCount; i++)
            {
                // Each key and value becomes a BSTR, freed once the native call returns.
                IntPtr key = Marshal.StringToBSTR(
                    listParams[i].Item1);
                IntPtr value = Marshal.StringToBSTR(
                    listParams[i].Item2);

                pairs[i].Key = key;
                pairs[i].Value = value;
            }

            // All pairs go into one contiguous block sized as count times the struct size; for
            // example, three 16-byte pairs need 48 bytes.
            int size = Marshal.SizeOf(typeof(ParamPair)) * itemCount;
            IntPtr ptrToPairs = Marshal.AllocHGlobal(size);
            for (int i = 0; i < itemCount; i++)
            {
                // Element i sits at the base address plus i times the struct size, so with 16-byte
                // pairs, pair 2 starts at offset 32. ToInt64 keeps this arithmetic in 64 bits.
                IntPtr it = new IntPtr(ptrToPairs.ToInt64() + Marshal.SizeOf(typeof(ParamPair)) * i);
                Marshal.StructureToPtr(pairs[i], it, true);
            }
            // The array block and its strings are freed after the call, so the SDK must copy any
            // pairs it wants to keep.
            int result = TrackEvent2(sCategory, sAction, sLabel, iValue, itemCount, ptrToPairs);
            // The array block is freed before its strings; this order is harmless because
            // FreePairs reads the managed pairs array, not the freed block.
            Marshal.FreeHGlobal(ptrToPairs);
            FreePairs(pairs);
            // The log serializes the managed listParams, so freeing the native strings above does
            // not affect what is logged.
            LogHelper.Info($"-----ludp----Category:{sCategory}sAction:{sAction}result:{result}listParams:{JsonConvert.SerializeObject(listParams)}");
            return result;
        }

        [DllImport("ludp.dll", EntryPoint = "trackEventWithCallback", CharSet = CharSet.Unicode)]
        private static extern int trackEventWithCallback(
            string sCategory,
            string sAction,
            string sLabel,
            int iValue,
            int iPairCount,
            IntPtr pPairs,
            TRACKEVENT_CALLBACK listener);

        /// <summary>
        /// Uses the same marshaling as TrackEvent but also passes a listener, and writes no log
        /// line. If the SDK calls the listener after returning, the caller must keep the delegate
        /// referenced.
        /// </summary>
        public static int TrackEventWithCallback(
            string sCategory,
            string sAction,
            string sLabel,
            int iValue,
            List<Tuple<string, string>> listParams,
            TRACKEVENT_CALLBACK listener)
        {
            int itemCount = listParams.Count;
            ParamPair[] pairs = new ParamPair[itemCount];

            for (int i = 0; i < itemCount; i++)
            {
                IntPtr key = Marshal.StringToBSTR(
                    listParams[i].Item1);
                IntPtr value = Marshal.StringToBSTR(
                    listParams[i].Item2);

                pairs[i].Key = key;
                pairs[i].Value = value;
            }

            int size = Marshal.SizeOf(typeof(ParamPair)) * itemCount;
            IntPtr ptrToPairs = Marshal.AllocHGlobal(size);
            for (int i = 0; i < itemCount; i++)
            {
                IntPtr it = new IntPtr(ptrToPairs.ToInt64() + Marshal.SizeOf(typeof(ParamPair)) * i);
                Marshal.StructureToPtr(pairs[i], it, true);
            }
            int result = trackEventWithCallback(sCategory, sAction, sLabel, iValue, itemCount, ptrToPairs, listener);
            Marshal.FreeHGlobal(ptrToPairs);
            FreePairs(pairs);
            return result;
        }

        /// <summary>
        /// Frees the key and value BSTRs of the pairs; the SDK has copied what it keeps by then.
        /// </summary>
        private static void FreePairs(ParamPair[] pairs)
        {
            // Frees both strings of every pair, including pairs whose key or value came from a
            // null string.
            foreach (var pair in pairs)
            {
                Marshal.FreeBSTR(pair.Key);
                Marshal.FreeBSTR(pair.Value);
            }
        }

        /// <summary>
        /// 确认tracker已经初始化
        /// </summary>
        [DllImport("ludp.dll", EntryPoint = "isTrackerInitialized", CharSet = CharSet.Unicode)]
        public static extern bool IsTrackerInitialized();

        /// <summary>
        /// 禁止发送事件
        /// </summary>
        /// <returns>小于0失败</returns>
        [DllImport("ludp.dll", EntryPoint = "disableTrack", CharSet = CharSet.Unicode)]
        public static extern int DisableTrack();

        /// <summary>
        /// 启用发送事件
        /// </summary>
        /// <returns>小于0失败</returns>
        [DllImport("ludp.dll", EntryPoint = "enableTrack", CharSet = CharSet.Unicode)]
        public static extern int EnableTrack();

        /// <summary>
        /// 窗口前置发送事件
        /// </summary>
        /// <param name="sWinName">窗口名称</param>
        /// <returns>小于0失败</returns>
        [DllImport("ludp.dll", EntryPoint = "trackWindowOntop", CharSet = CharSet.Unicode)]
        public static extern int TrackWindowOntop(string sWinName);

        /// <summary>
        /// 窗口后置发送事件
        /// </summary>
        /// <param name="sWinName">窗口名称</param>
        /// <returns>小于0失败</returns>
        [DllImport("ludp.dll", EntryPoint = "trackWindowBackstage", CharSet = CharSet.Unicode)]
        public static extern int TrackWindowBackstage(string sWinName);

        /// <summary>
        /// 用户行为发送事件
        /// </summary>
        /// <param name="sUserAction">用户行为消息</param>
        /// <param name="sPageName">页面名称</param>
        /// <returns>小于0失败</returns>
        [DllImport("ludp.dll", EntryPoint = "trackUserAction", CharSet = CharSet.Unicode)]
        public static extern int TrackUserAction(string sUserAction, string sPageName);

        /// <summary>
        /// 打点应用启动
        /// </summary>
        [DllImport("ludp.dll", EntryPoint = "trackAppStart", CharSet = CharSet.Unicode)]
        public static extern int TrackAppStart();

        /// <summary>
        /// 打点应用关闭
        /// </summary>
        [DllImport("ludp.dll", EntryPoint = "trackAppStop", CharSet = CharSet.Unicode)]
        public static extern int TrackAppStop();

        /// <summary>
        /// 结束LUDP，并跟LUDP服务器同步激活和启动次数统计
        /// </summary>
        /// <returns>小于0失败</returns>
        [DllImport("ludp.dll", EntryPoint = "finish", CharSet = CharSet.Unicode)]
        public static extern int Finish(bool sync = true);

        /// <summary>
        /// 获得LUDP设备ID
        /// </summary>
        [DllImport("ludp.dll", EntryPoint = "getDeviceID", CharSet = CharSet.Unicode)]
        public static extern IntPtr getDeviceID();

        /// <summary>
        /// Unlike the LSF wrappers, this decodes the device ID as UTF-16 with PtrToStringUni,
        /// matching the class's Unicode charset; a zero pointer gives null.
        /// </summary>
        public static string GetDeviceID()
        {
            IntPtr ptr = getDeviceID();
            var buffer = Marshal.PtrToStringUni(ptr);
            return buffer;
        }

        /// <summary>
        /// 设置证书序列号
        /// </summary>
        /// <param name="sn1">第一个序列号</param>
        /// <param name="sn2">第二个序列号可为空</param>
        /// <returns>小于0失败</returns>
        [DllImport("ludp.dll", EntryPoint = "setCertSN", CharSet = CharSet.Unicode)]
        private static extern int setCertSN(string sn1, string sn2);
        /// <summary>
        /// Passes both serial numbers to the private import as UTF-16 and returns its code
        /// unchanged.
        /// </summary>
        public static int SetCertSN(string sn1, string sn2)
        {
            return setCertSN(sn1, sn2);
        }
    }
}
