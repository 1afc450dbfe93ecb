using System;
using System.Diagnostics;
using System.Threading.Tasks;
using ValvaTo.Model;
using ValvaTo.Model.EventHandles;

namespace ValvaTo.Services
{
    /// <summary>
    /// 检查更新，提示用户并打开下载地址
    /// </summary>
    public class VersionUpdateService
    {
        public static VersionUpdateService Instance { get; } = new VersionUpdateService();

        /// <summary>
        /// The newest version found by the last check that found one.
        /// </summary>
        private VersionUpdateInfo? _updateInfo;

        /// <summary>
        /// Asks the server for its newest version. The request runs on the pool, so a caller that blocks on
        /// .Result on the UI thread does not stop it from finishing.
        /// </summary>
        public async Task<UpdateEventHandle> CheckUpdate()
        {
            var result = new UpdateEventHandle();
            try
            {
                var info = await Task.Run(() => WebApiHelper.Instance.GetAppUpdate(AppService.Instance.Account ?? new AccountDto())).ConfigureAwait(false);
                if (info == null)
                {
                    result.UpdateCheckState = UpdateCheckState.ServiceError;
                    result.Msg = "服务异常，请稍后再试";
                }
                else if (info.versionCode > AppService.Instance.GetVersionCode())
                {
                    _updateInfo = info;
                    result.isUpdate = true;
                    result.UpdateCheckState = UpdateCheckState.Update;
                    result.Msg = $"发现新版本 {info.versionName}\n{info.updateText}";
                }
                else
                {
                    result.UpdateCheckState = UpdateCheckState.None;
                    result.Msg = "当前已是最新版本";
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("CheckUpdate: " + ex.Message);
                result.UpdateCheckState = UpdateCheckState.NetworkError;
                result.Msg = "网络异常，请检查网络";
            }
            return result;
        }

        /// <summary>
        /// Shows the update found and opens its download address when the user agrees.
        /// </summary>
        public void ShowUpdateInfo(UpdateEventHandle update)
        {
            var windowDialog = new WindowDialogYesOrNo("版本更新", update.Msg, "立即更新", "暂不更新");
            bool agreed = false;
            (windowDialog.DataContext as WindowDialogYesOrNoViewModel)!.RequestClose += (r) =>
            {
                agreed = r == ButtonResult.Yes;
                windowDialog.Close();
            };
            windowDialog.ShowShadeDialog();
            if (agreed && !string.IsNullOrEmpty(_updateInfo?.downloadUrl))
                Process.Start(new ProcessStartInfo(_updateInfo.downloadUrl) { UseShellExecute = true });
        }
    }
}
