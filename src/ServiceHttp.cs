/*
 * Fetches ads for two slots, SPLASH and NATIVE, and keeps their images on disk between runs. At
 * start, images the previous run saved in oldAd are copied into newAd, and the view model is
 * pointed at them using the file names stored in Json/SPLASH.txt and Json/NATIVE.txt. A background
 * task then asks for a slot config and a bid for each slot in turn. A winning bid's image is
 * downloaded into oldAd, and DownloadProgressChanged stores its file name once the download is
 * complete, so the next start can show it.
 */
using Newtonsoft.Json;
using ValvaTo.Helper.Utils;
using ValvaTo.View.EvritraSettings;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace ValvaTo
{
    public static class ServiceHttp
    {
        /// <summary>
        /// Last answer and image URL for each slot. DownloadProgressChanged reads SPLASHUrl or
        /// NATIVEUrl to name the saved file, so each must be set before its download starts, as the
        /// background task in DownloadAdImage does.
        /// </summary>
        public static ADXEvritraResponse SPLASHResponse { get; set; }
        public static ADXEvritraResponse NATIVEResponse { get; set; }
        public static string SPLASHUrl { get; set; }
        public static string NATIVEUrl { get; set; }

        /// <summary>
        /// 接口请求广告
        /// </summary>
        public static void Init()
        {
            DownLoadAdImage();
        }

        /// <summary>
        /// 下载最新广告图片
        /// </summary>
        private static void DownLoadAdImage()
        {
            if (!Directory.Exists(FolderNewAd))
                Directory.CreateDirectory(FolderNewAd);


            if (!Directory.Exists(FolderOldAd))
                Directory.CreateDirectory(FolderOldAd);


            // This runs only when an earlier run left images in oldAd. Each image is copied over
            // its newAd namesake, then the stored file names point the view model at the copies.
            // If a name file is missing, that slot's view model URL stays unset.
            if (Directory.GetFiles(FolderOldAd).Length > 0)
            {
                //copy file from oldAD -> newAd
                string[] oldDir = Directory.GetFiles(FolderOldAd);
                foreach (string oldFile in oldDir)
                {
                    string newFile = Path.Combine(FolderNewAd, Path.GetFileName(oldFile));
                    File.Copy(oldFile, newFile, true);
                }

                string jsonPath = Path.Combine(ServiceSystem.AppFolder, "Json", "SPLASH.txt");
                if (File.Exists(jsonPath))
                {
                    MainViewModel.Instance.SPLASHUrl = Path.Combine(FolderNewAd, File.ReadAllText(jsonPath));
                }

                string jsonPathN = Path.Combine(ServiceSystem.AppFolder, "Json", "NATIVE.txt");
                if (File.Exists(jsonPathN))
                {
                    MainViewModel.Instance.NATIVEUrl = Path.Combine(FolderNewAd, File.ReadAllText(jsonPathN));
                }
            }


            // Both requests run one after the other on a pool thread, so Init returns at once. The
            // NATIVE request waits for the SPLASH one and is made whether or not SPLASH got a bid.
            Task.Run(async () =>
            {
                LudpService.Instance.ActionAD1000();//AD_Req

                SPLASHResponse = await GetAd("SPLASH", "4015801");
                Trace.WriteLine("----------------------GetAd---------SPLASH");

                // A success without a bid counts as a failure, since the first seatbid and first
                // bid are read below.
                if (SPLASHResponse.HasBid)
                {
                    Trace.WriteLine("Lenovo广告接口返回----成功----SPLASH：" + JsonConvert.SerializeObject(SPLASHResponse));
                    LogHelper.Info("Lenovo广告接口返回----成功----SPLASH：" + JsonConvert.SerializeObject(SPLASHResponse));

                    LudpService.Instance.ActionAD1001();//AD_Resp 接口返回
                    SPLASHUrl = SPLASHResponse.seatbid[0].bid[0].image.url;

                    // Impression tracking URLs are called only for users who are not members, and
                    // a null list is skipped.
                    if (!SettingsPageViewModel.Instance.IsMember)
                    {
                        if (SPLASHResponse.seatbid[0].bid[0].imp_tracks != null)
                        {
                            foreach (var track in SPLASHResponse.seatbid[0].bid[0].imp_tracks)
                            {
                                AdUploadHttp(track, "imp_tracks");
                            }
                        }
                    }

                    // The target in oldAd takes the last path segment of the image URL, so an
                    // image at /img/a1.jpg is saved as oldAd/a1.jpg.
                    DownloadAdImage(SPLASHUrl, Path.Combine(FolderOldAd, GetHttpFileName(SPLASHUrl)), "SPLASH");
                }
                else
                {
                    LudpService.Instance.ActionAD1002();//Biz_ADRESP_Fail 失败
                    Trace.WriteLine("Lenovo广告接口返回----失败----SPLASH-errorcode：" + SPLASHResponse.errorcode);
                    LogHelper.Info("Lenovo广告接口返回----失败----SPLASH-errorcode：" + SPLASHResponse.errorcode);
                }


                //////NATIVE
                LudpService.Instance.ActionAD1006();//AD_Req


                NATIVEResponse = await GetAd("NATIVE", "4015802");
                Trace.WriteLine("----------------------GetAd---------NATIVE");

                if (NATIVEResponse.HasBid)
                {
                    Trace.WriteLine("Lenovo广告接口返回----成功----NATIVE：" + JsonConvert.SerializeObject(NATIVEResponse));
                    LogHelper.Info("Lenovo广告接口返回----成功----NATIVE：" + JsonConvert.SerializeObject(NATIVEResponse));

                    LudpService.Instance.ActionAD1007();//AD_Resp 成功数据返回成功
                    NATIVEUrl = NATIVEResponse.seatbid[0].bid[0].image.url;

                    if (!SettingsPageViewModel.Instance.IsMember)
                    {
                        if (NATIVEResponse.seatbid[0].bid[0].imp_tracks != null)
                        {
                            foreach (var track in NATIVEResponse.seatbid[0].bid[0].imp_tracks)
                            {
                                AdUploadHttp(track, "imp_tracks");
                            }
                        }
                    }

                    // Title and description go straight to the view model, while its image path is
                    // set only from newAd, either at startup or by DownloadProgressChanged.
                    MainViewModel.Instance.NATIVEUrlTitle = NATIVEResponse.seatbid[0].bid[0].title;
                    MainViewModel.Instance.NATIVEUrlDes = NATIVEResponse.seatbid[0].bid[0].des;

                    DownloadAdImage(NATIVEUrl, Path.Combine(FolderOldAd, GetHttpFileName(NATIVEUrl)), "NATIVE");

                }
                else
                {
                    LudpService.Instance.ActionAD1008();//Biz_ADRESP_Fail 失败
                    Trace.WriteLine("Lenovo广告接口返回----失败----NATIVE-errorcode：" + NATIVEResponse.errorcode);
                    LogHelper.Info("Lenovo广告接口返回----失败----NATIVE-errorcode：" + NATIVEResponse.errorcode);
                }
            });
        }

        /// <summary>
        /// 获取广告
        /// </summary>
        /// <returns></returns>
        private static async Task<ADXEvritraResponse> GetAd(string slot_type, string id)
        {
            // Makes two calls. The first fetches the slot configuration for slot_type. The second
            // sends a bid request built from that slot, with one imp copied from its fields, a
            // fresh GUID as the request id and the slot's app id as the site id.
            ADXSLRequest adxSLRequest = new ADXSLRequest();

            adxSLRequest.data = new ADXSLRequestSlotType();
            adxSLRequest.data.slot_type = slot_type;

            var slots = await WebApiHelper.Instance.GetAdvertisingInfo(adxSLRequest);
            // Only the first returned slot is used; no slot gives a failed answer, so the next
            // ad is still asked for.
            if (slots == null || slots.Count == 0)
                return new ADXEvritraResponse { errorcode = -1 };
            ADXSLResponseDataItem slot = slots[0];

            //广告接口BidRequest
            //imp槽位
            ADXEvritraRequest adRequest = new ADXEvritraRequest();
            ImpItem imp = new ImpItem { 
                id= slot.id,
                slot_id = slot.slotId, 
                slot_type= slot.slotType, 
                bid_floor= slot.bidFloor, 
                w= slot.w, 
                h= slot.h, 
            };
            adRequest.imp.Add(imp);
            adRequest.id = Guid.NewGuid().ToString();

            //站点id
            adRequest.site.id = slot.evritraAppId;
            //获取广告返回
            return await WebApiHelper.Instance.GetAdFromEvritra(adRequest);
        }

        /// <summary>
        /// 下载图片
        /// </summary>
        /// <param name="url"></param>
        /// <param name="filePath"></param>
        /// <param name="slot_type"></param>
        public static void DownloadAdImage(string url, string filePath, string slot_type)
        {
            // Runs off the caller's thread. An existing file at filePath is deleted first, and
            // HttpDownloadFile reports back through DownloadProgressChanged with the slot_type
            // passed here.
            Task.Factory.StartNew(() =>
            {
                if (File.Exists(filePath))
                    Utility.ForceDeleteFile(filePath);

                Utility.HttpDownloadFile(url, filePath, slot_type, DownloadProgressChanged);
            });
        }

        /// <summary>
        /// Does nothing until isCompleted is true, and any exception raised inside, such as from a
        /// failed copy, is caught and ignored.
        /// </summary>
        public static void DownloadProgressChanged(string slot_type, bool isCompleted)
        {
            try
            {
                if (isCompleted)
                {
                    // The file name is saved only once its image is whole, so the next startup,
                    // which looks for this name in oldAd, never points at a missing file.
                    File.WriteAllText(Path.Combine(ServiceSystem.AppFolder, "Json", slot_type + ".txt"), GetHttpFileName(slot_type == "SPLASH" ? SPLASHUrl : NATIVEUrl));
                    // The copy into newAd happens only while newAd holds fewer than two files,
                    // which is the case when startup had no earlier images to copy. On a first
                    // run, SPLASH finishes with newAd empty (0 < 2), so it is copied and shown;
                    // NATIVE then finds 1 file and is copied too. On a later run, startup has
                    // already copied two or more files, so new downloads stay in oldAd until the
                    // next start.
                    if (Directory.GetFiles(FolderNewAd).Length < 2)
                    {
                        string oldFile = null;
                        string newFile = null;

                        if (slot_type == "SPLASH")
                        {
                            oldFile = Path.Combine(FolderOldAd, GetHttpFileName(SPLASHUrl));
                            newFile = Path.Combine(FolderNewAd, GetHttpFileName(SPLASHUrl));
                            File.Copy(oldFile, newFile, true);
                            MainViewModel.Instance.SPLASHUrl = Path.Combine(FolderNewAd, GetHttpFileName(SPLASHUrl));
                        }
                        else
                        {
                            oldFile = Path.Combine(FolderOldAd, GetHttpFileName(NATIVEUrl));
                            newFile = Path.Combine(FolderNewAd, GetHttpFileName(NATIVEUrl));
                            File.Copy(oldFile, newFile, true);
                            MainViewModel.Instance.NATIVEUrl = Path.Combine(FolderNewAd, GetHttpFileName(NATIVEUrl));
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the last Uri segment, without any query string. For the path /ads/b7.png the
        /// segments are "/", "ads/" and "b7.png", so "b7.png" is returned. A relative or malformed
        /// URL makes the Uri constructor throw.
        /// </summary>
        public static string GetHttpFileName(string httpUrl)
        {
            var u = new Uri(httpUrl);
            return u.Segments[u.Segments.Length - 1];
        }
        /// <summary>
        /// 上传曝光点击事件
        /// </summary>
        /// <param name="url"></param>
        public static void AdUploadHttp(string url, string type)
        {
            // Passes the tracking URL through DateTimeUtil.ReplaceTSS, then requests it once,
            // passing 30 to GetHttpResponse. The reply is only logged, never checked.
            LogHelper.Info("type:" + type);
            LogHelper.Info("oldUrl:" + url);
            string newUrl = DateTimeUtil.ReplaceTSS(url);
            LogHelper.Info("newUrl:" + newUrl);
            var ret = Utility.GetHttpResponse(newUrl, 30);
            LogHelper.Info("service return:" + ret);
        }

        /// <summary>
        /// oldAd receives fresh downloads and newAd holds the copies the view model points at, so
        /// deleting and rewriting a file in oldAd never touches the image on screen. Both paths are
        /// built from AppFolder, which creates the app folder when it is read.
        /// </summary>
        public static string FolderNewAd = Path.Combine(ServiceSystem.AppFolder, "newAd");
        public static string FolderOldAd = Path.Combine(ServiceSystem.AppFolder, "oldAd");
    }
}
