using System;
using System.IO;
using System.Net.Http;
using System.Threading;

namespace ValvaTo.Helper.Utils
{
    /// <summary>
    /// 文件与 HTTP 工具：广告图片下载、曝光点击上报
    /// </summary>
    public static class Utility
    {
        private static readonly HttpClient httpClient = new HttpClient();

        /// <summary>
        /// Deletes the file even when it is read-only.
        /// </summary>
        public static void ForceDeleteFile(string path)
        {
            if (!File.Exists(path))
                return;
            File.SetAttributes(path, FileAttributes.Normal);
            File.Delete(path);
        }

        /// <summary>
        /// Downloads url into filePath on the calling thread, then calls onProgress(slotType, true); after a
        /// failure it calls onProgress(slotType, false).
        /// </summary>
        public static void HttpDownloadFile(string url, string filePath, string slotType, Action<string, bool> onProgress)
        {
            bool completed = false;
            try
            {
                using var response = httpClient.Send(new HttpRequestMessage(HttpMethod.Get, url), HttpCompletionOption.ResponseHeadersRead);
                response.EnsureSuccessStatusCode();
                using (var source = response.Content.ReadAsStream())
                using (var target = File.Create(filePath))
                {
                    source.CopyTo(target);
                }
                completed = true;
            }
            catch (Exception ex)
            {
                LogHelper.Error($"HttpDownloadFile {url} : {ex.Message}");
            }
            onProgress(slotType, completed);
        }

        /// <summary>
        /// GETs url and returns the reply text; an empty text after a failure or when timeoutSeconds pass.
        /// </summary>
        public static string GetHttpResponse(string url, int timeoutSeconds)
        {
            try
            {
                using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds));
                using var response = httpClient.Send(new HttpRequestMessage(HttpMethod.Get, url), cts.Token);
                using var reader = new StreamReader(response.Content.ReadAsStream(cts.Token));
                return reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                LogHelper.Error($"GetHttpResponse {url} : {ex.Message}");
                return "";
            }
        }
    }
}
