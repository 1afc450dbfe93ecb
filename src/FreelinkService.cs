/*
 * Wraps one handle to a FreelinkPlus SDK instance, created when the service is constructed, and
 * passes each request to the SDK with that handle, usually after logging it to Trace, the console
 * and LogHelper. IntFreeLink must run before device work. It registers the handlers through which
 * the SDK reports device lists and status messages, and this class re-raises them as
 * EventDeviceRefreshed and EventDeviceStatusRefreshed with the raw JSON text. Some methods block
 * and return the SDK's integer code, while others queue the call on the thread pool and return at
 * once. A shared instance is reached through Instance, and flags record whether init, the watcher
 * and broadcasting were asked for.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Windows.Devices.Radios;
using Freelink;

namespace ValvaTo
{
    public class FreelinkService
    {
        /// <summary>
        /// Set once in the constructor and passed as the first argument of every SDK call in this
        /// class, so all of them address the same SDK instance.
        /// </summary>
        private IntPtr mSdkInstance = IntPtr.Zero;

        #region 属性变量
        /// <summary>
        /// Static and read only when SdkInitFreeLink runs, so it must hold the intended window
        /// handle before IntFreeLink is first called; changing it later does not reach the SDK.
        /// </summary>
        public static IntPtr hWnd = IntPtr.Zero;
        /// <summary>
        /// Set after the first IntFreeLink call finishes. Later calls then return without
        /// registering callbacks again. Nothing in this class resets it.
        /// </summary>
        public bool IsInt { get; set; } = false;
        /// <summary>
        /// Holds the last state asked of IntWatcher. It is set before the queued SDK call has run,
        /// so it reflects the request, not the SDK's confirmed state.
        /// </summary>
        public bool IsWatcher { get; set; } = false;
        /// <summary>
        /// Guards SdkStartBroadcast so that a repeated start is ignored until SdkStopBroadcast
        /// clears the flag.
        /// </summary>
        public bool Broadcast { get; set; } = false;
        /// <summary>
        /// Tail of the chain of queued watcher start and stop calls. It starts as an already
        /// completed task so that the first request is scheduled at once.
        /// </summary>
        private Task watcherCall = Task.CompletedTask;
        private static FreelinkService mInstance = null;
        /// <summary>
        /// Created on first read and reused afterwards. The constructor is public, so callers can
        /// still make other instances, each with its own SDK handle.
        /// </summary>
        public static FreelinkService Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new FreelinkService();
                }
                return mInstance;
            }
        }
        #endregion

        #region SDK回调

        /// <summary>
        /// These delegates are held in fields so they stay reachable for as long as the SDK
        /// instance may call back through them, not only during the registering call.
        /// </summary>
        private ResponseMsg callbackResponseMsg;
        private FunDeviceInfo callbackFunDeviceInfo;
        private RecvUserData callbackRecvUserData;
        /// <summary>
        /// FunDeviceInfo
        /// </summary>
        public event System.EventHandler<string> EventDeviceRefreshed;
        /// <summary>
        /// ResponseMsg
        /// </summary>
        public event System.EventHandler<string> EventDeviceStatusRefreshed;
        /// <summary>
        /// BlueAndWifi
        /// </summary>
        public event System.EventHandler<string> EventBlueAndWifi;

        #endregion

        #region 自定义类实现
        /// <summary>
        /// Every construction, including the one made by Instance, creates a separate SDK instance.
        /// </summary>
        public FreelinkService()
        {
            mSdkInstance = FreelinkPlus.SdkCreateInstance();
        }

        /// <summary>
        /// 判断是否支持ble
        /// </summary>
        /// <returns>支持 0不支持</returns>
        public int GetIsBleSurpport()
        {
            // Returns the SDK's value unchanged; per the summary, 0 means BLE is not supported.
            return FreelinkPlus.SdkGetIsBleSurpport(mSdkInstance);
        }

        /// <summary>
        /// 初始化Freelink
        /// </summary>
        /// <returns></returns>
        public void IntFreeLink(Action<int> initResult)
        {
            // A repeated call returns here without invoking initResult, so a caller waiting on the
            // callback hears only from the first call.
            if (IsInt) return;

            // One ResponseMsg delegate serves two registrations: the Bluetooth-and-Wi-Fi check
            // result below, and the response callback of init. Both kinds of message therefore
            // arrive in callbackResponseMsgHandler and EventDeviceStatusRefreshed.
            callbackResponseMsg = new ResponseMsg(callbackResponseMsgHandler);
            //设置兼容回调
            FreelinkPlus.SdkSetCheckBlueAndWifiResult(mSdkInstance, callbackResponseMsg);
            callbackFunDeviceInfo = new FunDeviceInfo(callbackFunDeviceInfoHandler);
            
            LogHelper.Info($"SdkInitFreeLink---start");
            Trace.WriteLine($"SdkInitFreeLink--------------------start");
            // Blocks the calling thread until the SDK returns. The raw result code goes to
            // initResult before IsInt is set, so IsInt becomes true whatever the code is. If
            // initResult throws, IsInt stays false.
            int result = FreelinkPlus.SdkInitFreeLink(mSdkInstance, hWnd, callbackResponseMsg, callbackFunDeviceInfo, callbackRecvUserData);
            Trace.WriteLine($"SdkInitFreeLink---------------------end--");
            LogHelper.Info($"SdkInitFreeLink---end--{result}");
            initResult?.Invoke(result);
            IsInt = true;
        }

        /// <summary>
        /// 销毁
        /// </summary>
        /// <returns></returns>
        public int SdkDestorySmlInterface()
        {
            // Only forwards to the SDK and returns its code. The flags and the handle held by this
            // class keep their values.
            LogHelper.Info($"SdkDestorySmlInterface---");
            Trace.WriteLine("SdkDestorySmlInterface---");
            Console.WriteLine("SdkDestorySmlInterface---");
            return FreelinkPlus.SdkDestorySmlInterface(mSdkInstance);//销毁SDK interface;
        }


        /// <summary>
        /// 启动和关闭设备扫描器；每1.5S回调一次FunDeviceInfoCB(sdk本身会每5s刷新一次FunDeviceInfo
        /// </summary>
        /// <returns>valid: 1:未打开wifi， 0成功, 1失败</returns>
        public void IntWatcher(bool isWatcher)
        {
            // Each start or stop waits for the one before, so they reach the SDK in the order asked.
            int ret = 0;
            // Set immediately, before the SDK call below has been queued or run.
            IsWatcher = isWatcher;
            if (isWatcher)
            {
                LogHelper.Info($"SdkStartWatcher---" + ret.ToString());
                Trace.WriteLine($"SdkStartWatcher---" + ret.ToString());
                Console.WriteLine($"SdkStartWatcher---" + ret.ToString());
                // ContinueWith with default options runs the next call on the thread pool whether
                // the previous one finished or threw. A failing start or stop therefore does not
                // stop later ones. The SDK's code lands in ret after this method has already
                // returned, so it never reaches the caller.
                watcherCall = watcherCall.ContinueWith(_ =>
                {
                    ret = FreelinkPlus.SdkStartWatcher(mSdkInstance);//启动和关闭设备扫描器；每1.5S回调一次FunDeviceInfoCB(sdk本身会每5s刷新一次FunDeviceInfo)
                });
            }
            else
            {
                
                LogHelper.Info($"SdkStopWatcher---" + ret.ToString());
                Trace.WriteLine($"SdkStopWatcher---" + ret.ToString());
                Console.WriteLine($"SdkStopWatcher---" + ret.ToString());
                // Queued behind any pending start. For example, start(true) immediately followed
                // by start(false) reaches the SDK as start, then stop.
                watcherCall = watcherCall.ContinueWith(_ =>
                {
                    ret = FreelinkPlus.SdkStopWatcher(mSdkInstance);//启动和关闭设备扫描器；每1.5S回调一次FunDeviceInfoCB(sdk本身会每5s刷新一次FunDeviceInfo)
                });
            }
        }


        /// <summary>
        /// 开始连接设备；
        /// </summary>
        /// <param name="deviceData">
        /// 需要连接的设备 可以是FunDeviceInfo里面的一条，亦可以是搜索设备的那个设备。
        /// device文字：
        /// {"DeviceNmae" : "XXXX",“connIP": “XX.XX.XX.XX”,“UdpPort":“”， "HidPort": "“,"Token": "","StreamTcpPort":12345,DevType":0,"DevModel":0}
        /// </param>
        public int StartConnectDevice(string deviceData)
        {
            // Logs the full device JSON, then blocks until the SDK returns its code.
            Trace.WriteLine($"send--to---SDK---------StartConnectDevice()" + $"---{deviceData}");
            Console.WriteLine($"send--to---SDK---------StartConnectDevice()" + $"---{deviceData}");
            LogHelper.Info($"send--to---SDK---------StartConnectDevice()" + $"---{deviceData}");
            // deviceData is the JSON device description shown in the summary, for example one
            // entry of the FunDeviceInfo list. It is passed to the SDK unchanged.
            return FreelinkPlus.SdkStartConnectDevice(mSdkInstance, deviceData);
        }

        /// <summary>
        /// 断开连接，state == 0，则结束当前app 1回到兼容主页面
        /// </summary>
        public int SdkDisconnetDevice(int state = 0)
        {
            Trace.WriteLine($"send--to---SDK---------SdkDisconnetDevice()");
            Console.WriteLine($"send--to---SDK---------SdkDisconnetDevice()");
            LogHelper.Info($"send--to---SDK---------SdkDisconnetDevice()");
            return FreelinkPlus.SdkDisconnetDevice(mSdkInstance, state);
        }

        /// <summary>
        /// 开始请求推送手机屏幕
        /// </summary>
        /// <param name="deviceData">
        /// 需要连接的设备 可以是FunDeviceInfo里面的一条，亦可以是搜索设备的那个设备。
        /// device文字：
        /// {"DeviceNmae" : "XXXX",“connIP": “XX.XX.XX.XX”,“UdpPort":“”， "HidPort": "“,"Token": "","StreamTcpPort":12345,DevType":0,"DevModel":0}
        /// </param>
        public int StartMirror(string deviceData)
        {
            Trace.WriteLine($"send--to---SDK---------StartMirror()" + $"---{deviceData}");
            Console.WriteLine($"send--to---SDK---------StartMirror()" + $"---{deviceData}");
            LogHelper.Info($"send--to---SDK---------StartMirror()" + $"---{deviceData}");
            // Synchronous like StartConnectDevice: the caller waits for the SDK's code.
            return FreelinkPlus.StartMirror(mSdkInstance, deviceData);
        }

        /// <summary>
        /// 断开投屏
        /// </summary>
        /// <param name="deviceData">
        /// 需要连接的设备 可以是FunDeviceInfo里面的一条，亦可以是搜索设备的那个设备。
        /// device文字：
        /// {"IsMirror" : ,"DevID":"ABCDE","Type":mirrror value}
        /// </param>
        public int DisconnetMirror(string deviceData)
        {
            Trace.WriteLine($"send--to---SDK---------DisconnetMirror()" + $"{deviceData}");
            Console.WriteLine($"send--to---SDK---------DisconnetMirror()" + $"{deviceData}");
            LogHelper.Info($"send--to---SDK---------DisconnetMirror()" + $"{deviceData}");
            // Takes the mirror JSON shape from its summary, not the connect-device shape the other
            // methods use.
            return FreelinkPlus.DisconnetMirror(mSdkInstance, deviceData);
        }

        /// <summary>
        /// 开始传送文件
        /// </summary>
        /// <param name="deviceData">
        /// 需要连接的设备 可以是FunDeviceInfo里面的一条，亦可以是搜索设备的那个设备。
        /// device文字：
        /// {"DeviceNmae" : "XXXX",“connIP": “XX.XX.XX.XX”,“UdpPort":“”， "HidPort": "“,"Token": "","StreamTcpPort":12345,DevType":0,"DevModel":0}
        /// </param>
        public int StartPairDevice(string deviceData)
        {
            Trace.WriteLine($"send--to---SDK---------StartPairDevice()" + $"---{deviceData}");
            Console.WriteLine($"send--to---SDK---------StartPairDevice()" + $"---{deviceData}");
            LogHelper.Info($"send--to---SDK---------StartPairDevice()" + $"---{deviceData}");
            // Forwards the device JSON unchanged and returns the SDK's code synchronously.
            return FreelinkPlus.StartPairDevice(mSdkInstance, deviceData);
        }

        /// <summary>
        /// 接收文件传送
        /// </summary>
        /// <param name="bAccept">1接收； 0拒绝</param>
        /// <param name="deviceData">
        /// 需要连接的设备 可以是FunDeviceInfo里面的一条，亦可以是搜索设备的那个设备。
        /// device文字：
        /// {"DeviceNmae" : "XXXX",“connIP": “XX.XX.XX.XX”,“UdpPort":“”， "HidPort": "“,"Token": "","StreamTcpPort":12345,DevType":0,"DevModel":0}
        /// </param>
        public void AcceptFileTransfer(int bAccept, string deviceData)
        {
            // Unlike its neighbours, this call is not logged, and it returns nothing to the
            // caller.
            FreelinkPlus.AcceptFileTransfer(mSdkInstance, bAccept, deviceData);
        }

        /// <summary>
        /// 开始请求传送文件（PC用户）
        /// </summary>
        /// <param name="deviceData">
        /// 需要连接的设备 可以是FunDeviceInfo里面的一条，亦可以是搜索设备的那个设备。
        /// device文字：
        /// {"DeviceNmae" : "XXXX",“connIP": “XX.XX.XX.XX”,“UdpPort":“”， "HidPort": "“,"Token": "","StreamTcpPort":12345,DevType":0,"DevModel":0}
        /// </param>
        public void StartFileTransfer(string deviceData)
        {
            Trace.WriteLine($"send--to---SDK---------StartFileTransfer()" + $"---{deviceData}");
            Console.WriteLine($"send--to---SDK---------StartFileTransfer()" + $"---{deviceData}");
            LogHelper.Info($"send--to---SDK---------StartFileTransfer()" + $"---{deviceData}");
            // Runs synchronously on the caller's thread, and nothing is returned to show whether
            // the request was accepted.
            FreelinkPlus.StartFileTransfer(mSdkInstance, deviceData);
        }

        /// <summary>
        /// pc打开关闭wifi
        /// </summary>
        /// <param name="open"></param>
        public void SdkOpenWifi(int open)
        {
            Trace.WriteLine($"send--to---SDK---------SdkOpenWifi()" + $"---{open}");
            Console.WriteLine($"send--to---SDK---------SdkOpenWifi()" + $"---{open}");
            LogHelper.Info($"send--to---SDK---------SdkOpenWifi()" + $"---{open}");
            // open is passed through as given. This method does not map or check its values.
            FreelinkPlus.SdkOpenWifi(mSdkInstance, open);
        }

        /// <summary>
        /// pc打开关闭蓝牙
        /// </summary>
        /// <param name="open"></param>
        public void SdkOpenBluetooth(int open)
        {
            Trace.WriteLine($"send--to---SDK---------SdkOpenBluetooth()" + $"---{open}");
            Console.WriteLine($"send--to---SDK---------SdkOpenBluetooth()" + $"---{open}");
            LogHelper.Info($"send--to---SDK---------SdkOpenBluetooth()" + $"---{open}");
            FreelinkPlus.SdkOpenBluetooth(mSdkInstance, open);
        }

        /// <summary>
        /// 打开蓝牙
        /// </summary>
        /// <returns></returns>
        public async Task<bool> OpenBluetooth()
        {
            // Up to ten attempts. Each attempt that throws is followed by a 500 ms pause, so a
            // device that keeps failing returns false after about 5 s of pauses.
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    // Asks for radio access first; the radios are only listed and changed when
                    // access is Allowed.
                    var status = await Radio.RequestAccessAsync();
                    if (status == RadioAccessStatus.Allowed)
                    {
                        var radios = await Radio.GetRadiosAsync();
                        // First throws when no Bluetooth radio is listed. That exception is caught
                        // below and counts as a failed attempt, so a machine without one retries
                        // ten times and then returns false.
                        var bluetooth = radios.First(radio => radio.Kind == RadioKind.Bluetooth);
                        if (bluetooth != null && bluetooth.State != RadioState.On)
                        { 
                            // Reuses status, so the value returned below now reflects whether
                            // switching on was allowed rather than the earlier access request.
                            status = await bluetooth.SetStateAsync(RadioState.On);
                        }
                    }
                    // True only when access was allowed and, where the radio was off, switching it on
                    // was allowed too.
                    return status == RadioAccessStatus.Allowed;
                }
                catch (Exception ex)
                {
                    // Any exception from the radio calls is swallowed without logging, and the
                    // loop tries again after the pause.
                    await Task.Delay(500);
                }
            }

            // Reached only when all ten attempts threw; any attempt that completes returns from
            // inside the loop.
            return false;
        }

        /// <summary>
        /// 模拟android back操作
        /// </summary>
        public void SdkOnBack()
        {
            Trace.WriteLine($"send--to---SDK---------SdkOnBack()" + $"---");
            Console.WriteLine($"send--to---SDK---------SdkOnBack()" + $"---");
            LogHelper.Info($"send--to---SDK---------SdkOnBack()" + $"---");
            // Synchronous call with no arguments besides the handle.
            FreelinkPlus.SdkOnBack(mSdkInstance);
        }

        /// <summary>
        /// 模拟android home操作
        /// </summary>
        public void SdkOnHome()
        {
            Trace.WriteLine($"send--to---SDK---------SdkOnHome()" + $"---");
            Console.WriteLine($"send--to---SDK---------SdkOnHome()" + $"---");
            LogHelper.Info($"send--to---SDK---------SdkOnHome()" + $"---");
            FreelinkPlus.SdkOnHome(mSdkInstance);
        }

        /// <summary>
        /// 模拟android多任务查看操作
        /// </summary>
        public void SdkAndroidMultiTask()
        {
            Trace.WriteLine($"send--to---SDK---------SdkAndroidMultiTask()" + $"---");
            LogHelper.Info($"send--to---SDK---------SdkAndroidMultiTask()" + $"---");
            // Logged to Trace and LogHelper only, not to the console.
            FreelinkPlus.SdkAndroidMultiTask(mSdkInstance);
        }

        /// <summary>
        /// 查看手机密码
        /// </summary>
        public void SdkShowPhonePassword()
        {
            Trace.WriteLine($"send--to---SDK---------SdkShowPhonePassword()" + $"---");
            LogHelper.Info($"send--to---SDK---------SdkShowPhonePassword()" + $"---");
            // Forwarded synchronously, and nothing is returned to the caller.
            FreelinkPlus.SdkShowPhonePassword(mSdkInstance);
        }

        /// <summary>
        /// 模拟android切换到投屏方式
        /// </summary>
        public void SdkAcceptMirror(int bAccept, string device)
        {
            Trace.WriteLine($"send--to---SDK---------SdkAcceptMirror()" + $"---" + bAccept.ToString() + "---" + device);
            LogHelper.Info($"send--to---SDK---------SdkAcceptMirror()" + $"---" + bAccept.ToString() + "---" + device);
            // bAccept and device are passed unchanged, and the call blocks until the SDK returns.
            FreelinkPlus.SdkAcceptMirror(mSdkInstance, bAccept, device);
        }

        /// <summary>
        /// 切换到pc上
        /// </summary>
        /// <param name="bPc"></param>
        public void SdkAudioSwitchToPc(bool bPc)
        {
            // Turns the flag into the SDK's int. LudpService is told first through ActionT1006,
            // with "1" for the PC and "2" otherwise. For example, bPc false sends "2" there and 0
            // to the SDK.
            int pc = bPc ? 1 : 0;
            LudpService.Instance.ActionT1006("Android", pc == 1 ? "1" : "2");
            Trace.WriteLine($"SdkAudioSwitchToPc:{pc}");
            LogHelper.Info($"---------SdkAudioSwitchToPc:{pc}");
            FreelinkPlus.SdkAudioSwitchToPc(mSdkInstance, pc);

        }

        #endregion


        #region 兼容SDK

        /// <summary>
        /// 设置日志
        /// </summary>
        /// <param name="bLog"></param>
        /// <param name="logpath"></param>
        public void SdkSetLog(int bLog, string logpath)
        {
            Trace.WriteLine($"send--to---SDK---------SdkSetLog()" + $"---" + bLog.ToString() + "---"+logpath);
            LogHelper.Info($"send--to---SDK---------SdkSetLog()" + $"---" + bLog.ToString()+ "---" + logpath);
            // Synchronous. bLog and logpath are forwarded unchanged.
            FreelinkPlus.SdkSetLog(mSdkInstance, bLog, logpath);
        }

        /// <summary>
        /// 判断是否局域网 1 LAN 1;2 WAN 2;0 unknown
        /// ios useless
        /// </summary>
        /// <param name="remoteip"></param>
        public int SdkIsLocalNet(string remoteip,int isios)
        {
            Trace.WriteLine($"send--to---SDK---------SdkIsLocalNet()" + $"---" + remoteip + "---" + isios);
            LogHelper.Info($"send--to---SDK---------SdkIsLocalNet()" + $"---" + remoteip+ "---" + isios);
            // Blocks and returns the SDK's LAN/WAN code directly. isios is forwarded as given.
            return FreelinkPlus.SdkIsLocalNet(mSdkInstance, remoteip, isios);
        }

        /// <summary>
        /// 开始搜索pc前端app
        /// </summary>
        public void SdkStartBroadcast()
        {
            // Broadcast is set before the SDK call is queued, so it marks the request. The call
            // itself runs on the thread pool, and this method returns at once.
            if(!Broadcast)
            {
                Broadcast = true;
                Trace.WriteLine($"send--to---SDK---------SdkStartBroadcast()" + $"---");
                LogHelper.Info($"send--to---SDK---------SdkStartBroadcast()" + $"---");
                Task.Factory.StartNew(() =>
                {
                    FreelinkPlus.SdkStartBroadcast(mSdkInstance);
                });
            }
      
        }

        /// <summary>
        /// 停止搜索pc前端app
        /// </summary>
        public void SdkStopBroadcast()
        {
            // Clears the flag and queues the stop every time, even if no broadcast was started.
            // Start and stop run as separate thread-pool tasks that are not chained the way
            // IntWatcher's calls are.
            Broadcast = false;
            Trace.WriteLine($"send--to---SDK---------SdkStopBroadcast()" + $"---");
            LogHelper.Info($"send--to---SDK---------SdkStopBroadcast()" + $"---");
            Task.Factory.StartNew(() =>
            {
                FreelinkPlus.SdkStopBroadcast(mSdkInstance);
            });
        }

        /// <summary>
        /// 获取已经配对设备的蓝牙列表
        /// </summary>
        public void SdkGetBluetoothDeviceList()
        {
            Trace.WriteLine($"send--to---SDK---------SdkGetBluetoothDeviceList()" + $"---");
            LogHelper.Info($"send--to---SDK---------SdkGetBluetoothDeviceList()" + $"---");
            // Fire and forget. The task is not kept, so its completion and any exception are not
            // observed here.
            Task.Factory.StartNew(() =>
            {
                FreelinkPlus.SdkGetBluetoothDeviceList(mSdkInstance);
            });
        }

        /// <summary>
        /// 接收拒绝会话
        /// </summary>
        /// <param name="bAccept"></param>
        /// <param name="device"></param>
        public void SdkAcceptConnect(int bAccept, string device)
        {
            Trace.WriteLine($"send--to---SDK---------SdkAcceptConnect()" + $"---{bAccept}{device}");
            LogHelper.Info($"send--to---SDK---------SdkAcceptConnect()" + $"---{bAccept}{device}");
            // bAccept and device are captured by the queued lambda, so the SDK receives the values
            // passed at call time.
            Task.Factory.StartNew(() =>
            {
                FreelinkPlus.SdkAcceptConnect(mSdkInstance, bAccept, device);
            });
        }

        /// <summary>
        /// 开始选择已经配对的蓝牙设备
        /// </summary>
        /// <param name="device"></param>
        public void SdkSelectPairDevice(string device)
        {
            Trace.WriteLine($"send--to---SDK---------SdkSelectPairDevice()" + $"---{device}");
            Console.WriteLine($"send--to---SDK---------SdkSelectPairDevice()" + $"---{device}");
            LogHelper.Info($"send--to---SDK---------SdkSelectPairDevice()" + $"---{device}");
            Task.Factory.StartNew(() =>
            {
                FreelinkPlus.SdkSelectPairDevice(mSdkInstance, device);
            });
        }

        /// <summary>
        /// 打开热点
        /// </summary>
        /// <returns> 0成功</returns>
        public int SdkStartAP()
        {
            Trace.WriteLine($"send--to---SDK---------SdkStartAP()");
            Console.WriteLine($"send--to---SDK---------SdkStartAP()");
            LogHelper.Info($"send--to---SDK---------SdkStartAP()");
            // Unlike SdkStopAP, this call blocks and returns the SDK's code, where 0 means
            // success.
            return FreelinkPlus.SdkStartAP(mSdkInstance);
        }

        /// <summary>
        /// 关闭热点
        /// </summary>
        public void SdkStopAP()
        {
            Trace.WriteLine($"send--to---SDK---------SdkStopAP()");
            Console.WriteLine($"send--to---SDK---------SdkStopAP()");
            LogHelper.Info($"send--to---SDK---------SdkStopAP()");
            // Queued on the thread pool, so the method returns before the access point is actually
            // stopped.
            Task.Factory.StartNew(() =>
            {
                FreelinkPlus.SdkStopAP(mSdkInstance);
            });
        }

        /// <summary>
        /// 唤醒电脑
        /// </summary>
        /// <param name="iWake"></param>
        public void SdkWakeUp(int iWake)
        {
            // The logs do not include iWake; it is passed only to the SDK.
            Trace.WriteLine($"send--to---SDK---------SdkWakeUp()");
            Console.WriteLine($"send--to---SDK---------SdkWakeUp()");
            LogHelper.Info($"send--to---SDK---------SdkWakeUp()");
            Task.Factory.StartNew(() =>
            {
                 FreelinkPlus.SdkWakeUp(mSdkInstance,iWake);
            });
           
        }

        /// <summary>
        /// 蓝牙hid连接通道
        /// </summary>
        /// <param name="device"></param>
        public void SdkHidConnect(string device)
        {
            Trace.WriteLine($"send--to---SDK---------SdkHidConnect()" + $"{device}");
            Console.WriteLine($"send--to---SDK---------SdkHidConnect()" + $"{device}");
            LogHelper.Info($"send--to---SDK---------SdkHidConnect()" + $"{device}");
            // Queued on the thread pool with the device JSON captured; any SDK result is not seen
            // by the caller.
            Task.Factory.StartNew(() =>
            {
                FreelinkPlus.SdkHidConnect(mSdkInstance, device);
            });
        }

        /// <summary>
        /// 蓝牙连接，启动流媒体
        /// </summary>
        /// <param name="device"></param>
        public void SdkA2dpConnect(string device)
        {
            Trace.WriteLine($"send--to---SDK---------SdkA2dpConnect()" + $"{device}");
            Console.WriteLine($"send--to---SDK---------SdkA2dpConnect()" + $"{device}");
            LogHelper.Info($"send--to---SDK---------SdkA2dpConnect()" + $"{device}");
            // Same fire-and-forget pattern as SdkHidConnect.
            Task.Factory.StartNew(() =>
            {
                FreelinkPlus.SdkA2dpConnect(mSdkInstance, device);
            });
        }

        /// <summary>
        /// 请求蓝牙hid通道，要在开始连接后
        /// </summary>
        /// <param name="device"></param>
        public void SdkRequestHidConnect(string device)
        {
            Trace.WriteLine($"send--to---SDK---------SdkRequestHidConnect()" + $"{device}");
            Console.WriteLine($"send--to---SDK---------SdkRequestHidConnect()" + $"{device}");
            LogHelper.Info($"send--to---SDK---------SdkRequestHidConnect()" + $"{device}");
            // The summary says this must follow the start of a connection. The method does not
            // check that and simply queues the call.
            Task.Factory.StartNew(() =>
            {
                FreelinkPlus.SdkRequestHidConnect(mSdkInstance, device);
            });
        }

        #endregion

        #region 兼容SDK事件回调

        /// <summary>
        /// Raised on whichever thread the SDK uses for the callback; nothing here switches threads
        /// before subscribers run. The JSON is logged and passed on unparsed.
        /// </summary>
        private void callbackFunDeviceInfoHandler(string jsonData, int len)
        {
            LogHelper.Info($"DeviceInfo---" + jsonData);
            EventDeviceRefreshed?.Invoke(this, jsonData);
        }

        /// <summary>
        /// Receives both the init response messages and the Bluetooth/Wi-Fi check results
        /// registered in IntFreeLink. Unlike device info, these are not logged before being raised.
        /// </summary>
        private void callbackResponseMsgHandler(string jsonData, int len)
        {
           EventDeviceStatusRefreshed?.Invoke(this, jsonData);
        }

        #endregion




        #region 未使用

        /// <summary>
        /// 发送消息队列消息
        /// </summary>
        /// <param name="handle">主线程响应消息的窗口句柄</param>
        /// <param name="msgType">消息类型</param>
        /// <param name="msgValue">消息值</param>
        /// <param name="param">消息类型为USER_MSG_MOVE_SCREEN以下类型需要输入当前屏幕数1:1屏   2：:2屏；3：3屏；4：4屏；5：5屏；6：6屏</param>
        public void SdkSendUiMsg(IntPtr handle, int msgType, int msgValue, int param)
        {
            Trace.WriteLine($"send--to---SDK---------SdkSendUiMsg({msgType},{msgValue},{param})");
            Console.WriteLine($"send--to---SDK---------SdkSendUiMsg({msgType},{msgValue},{param})");
            LogHelper.Info($"send--to---SDK---------SdkSendUiMsg({msgType},{msgValue},{param})");
            Task.Factory.StartNew(() =>
            {
                // The SDK takes the window handle as an int, so it is converted with ToInt32
                // inside the queued task. The values are logged before the task runs.
                FreelinkPlus.SdkSendUiMsg(mSdkInstance, handle.ToInt32(), msgType, msgValue, param);
            });
        }

        /// <summary>
        /// 获取驱动是否安装
        /// </summary>
        /// <param name="type">
        /// type :
        /// 1:获取idd driver staus;
        /// 2:idd is disable;
        /// 3:idd has not install;
        /// 0 get driver is faild.
        /// ps:other same
        /// </param>
        /// <returns>返回想要的值</returns>
        public int SdkGetDriverState(int type)
        {
            Trace.WriteLine($"send--to---SDK---------SdkGetDriverState({type})");
            Console.WriteLine($"send--to---SDK---------SdkGetDriverState({type})");
            LogHelper.Info($"send--to---SDK---------SdkGetDriverState({type})");
            // Blocks and returns the SDK's code for the given type. The meaning of each code
            // follows the summary's table.
            return FreelinkPlus.SdkGetDriverState(mSdkInstance, type);
        }

        #endregion

    }
}
