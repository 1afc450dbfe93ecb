/*
 * Keeps small state files in the Json folder under AppFolder: whether the welcome page was shown,
 * the last connected device, and a first-run marker for the cost check. Init creates the folder
 * and has to run first, because the writers here and ServiceHttp's name files expect it to exist.
 * Most methods log or return a default on file errors instead of throwing.
 */
using System;
using System.IO;

namespace ValvaTo
{
    public static class ServiceJson
    {
        /// <summary>
        /// Paths are joined with '/', which Windows file APIs accept, and they name the same Json
        /// folder that ServiceHttp builds with Path.Combine.
        /// </summary>
        static string directoryPath = ServiceSystem.AppFolder + "/Json";
        //记录欢迎页的是否需要再次展示 1 需要，0 不需要
        static string jsonPathOOBE = directoryPath + "/OOBE.json";
        //记录上次连接的设备信息
        static string jsonPathDevice = directoryPath + "/DeviceInfo.json";
        //记录客户端是否收费地区的标记
        static string jsonPathCostHead = directoryPath + "/CostHead.json";

        /// <summary>
        /// Json目录初始化，创建Json目录，判断并创建 OOBE.json文件
        /// </summary>
        public static void Init()
        {
            try
            {
                //Json目录不存在，创建目录
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
                //OOBE.json文件不存在，创建，首次打开
                if (!File.Exists(jsonPathOOBE))
                {
                    // A new file holds IsSet 0, so OOBEIsExists returns false and the welcome page
                    // shows until SetOOBE writes 1. An existing file is left untouched.
                    var data = Newtonsoft.Json.JsonConvert.SerializeObject(new OOBEModel() { IsSet = 0 });
                    File.WriteAllText(jsonPathOOBE, data);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("初始化配置文件路径失败" + ex.Message + ex.StackTrace);
            }

        }

        /// <summary>
        /// 初始化时，获取上次用户连接过的设备的keyIndex，DeviceInfo.json文件不存在或为空时返回 null，读取失败返回 "0"
        /// </summary>
        public static string GetDeviceKeyIndex()
        {
            try
            {
                if (!File.Exists(jsonPathDevice))
                {
                    return null;
                }
                else
                {
                    var jsonStr = File.ReadAllText(jsonPathDevice);

                    if (string.IsNullOrEmpty(jsonStr)) return null;

                    // A file holding the JSON literal null deserialises to null, so reading
                    // keyindex throws and the catch returns "0"; malformed JSON takes the same
                    // path.
                    Model.CmdRDeviceInfo cmdRDeviceInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<Model.CmdRDeviceInfo>(jsonStr);
                    return cmdRDeviceInfo.keyindex;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("获取上次连接设备记录失败" + ex.Message);
                return "0";
            }
        }

        /// <summary>
        /// 更新连接设备的信息
        /// </summary>
        public static void UpdateDevice(Model.CmdRDeviceInfo deviceInfo)
        {
            try
            {
                var data = Newtonsoft.Json.JsonConvert.SerializeObject(deviceInfo);
                // The file is replaced whole on each call, and GetDeviceKeyIndex reads keyindex
                // back from it on the next start.
                File.WriteAllText(jsonPathDevice, data);
            }
            catch (Exception ex)
            {
                LogHelper.Error("更新连接记录失败，" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// OOBE文件是否已经存在
        /// </summary>
        public static bool OOBEIsExists()
        {

            // Only a readable file with IsSet exactly 1 counts as shown; a missing file, bad JSON
            // or any other value gives false.
            if (!File.Exists(jsonPathOOBE))
            {
                return false;
            }
            else
            {
                try
                {
                    var data = File.ReadAllText(jsonPathOOBE);
                    var model = Newtonsoft.Json.JsonConvert.DeserializeObject<OOBEModel>(data);
                    return model.IsSet == 1;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Tells the first run from later ones. The first call writes "1" and returns false, and
        /// every later call returns true without reading the content. It relies on Init having
        /// created the Json folder.
        /// </summary>
        public static bool CostHeadIsExists()
        {

            if (!File.Exists(jsonPathCostHead))
            {
                //文件不存在，表示第一次打开，能否传输文件？1能  2否
                File.WriteAllText(jsonPathCostHead, "1");
                return false;
            }
            else
            {
                //文件存在
                return true;
            }
        }

        /// <summary>
        /// 标记OOBE已经展示过了
        /// </summary>
        /// <returns></returns>
        public static void SetOOBE()
        {
            try
            {
                // Overwrites the whole file. If the write fails it is only logged, and the welcome
                // page shows again on the next start.
                var data = Newtonsoft.Json.JsonConvert.SerializeObject(new OOBEModel() { IsSet = 1 });
                File.WriteAllText(jsonPathOOBE, data);
            }
            catch (Exception ex)
            {
                LogHelper.Error("保存 OOBE 配置文件失败，失败原因" + ex.Message + ex.StackTrace);
            }

        }
    }
}
