using System;
using System.Threading;
using System.Windows;
using ValvaTo.Helper.Sockket;
using ValvaTo.Helper.Utils;

namespace ValvaTo
{
    /// <summary>
    /// The program's start. Named ValvaToApp because ValvaTo.App is the ad request model.
    /// </summary>
    public partial class ValvaToApp : Application
    {
        /// <summary>
        /// Held while the program runs, so a second start knows it is not the first.
        /// </summary>
        private Mutex? instanceMutex;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            instanceMutex = new Mutex(true, ServiceSystem.COMPANY + "." + ServiceSystem.PRODUCT, out bool createdNew);
            if (!createdNew)
            {
                // 已在运行：把打开的文件（资源管理器菜单 "%1"）或置顶命令交给它，然后退出
                try
                {
                    SocketServer.Send(e.Args.Length > 0
                        ? new SocketMsgInfo { Cmd = 101, Msg = new[] { e.Args[0] }.ToJson() }
                        : new SocketMsgInfo { Cmd = 100 });
                }
                catch (Exception ex)
                {
                    LogHelper.Error("SocketServer.Send 失败:" + ex.Message);
                }
                Shutdown();
                return;
            }
            try
            {
                // 资源管理器右键菜单：用本程序发送文件
                ValvaToRegistryHelper.CreateUserContextMenu(ServiceSystem.PRODUCT, Environment.ProcessPath!);
            }
            catch (Exception ex)
            {
                LogHelper.Error("CreateUserContextMenu 失败:" + ex.Message);
            }
            ServiceSystem.Init();
            ServiceSystem.ShowWindow();
            // 资源管理器菜单首次启动本程序时带来的文件：与未连接时的 101 命令一样排队
            if (e.Args.Length > 0)
                MainViewModel.Instance.SetMouseRight(new[] { e.Args[0] });
        }
    }
}
