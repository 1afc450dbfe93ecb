/*
 * Static helpers for dropped or chosen files: they format byte counts as KB or MB text, sort
 * extensions into FileType groups by substring, reduce many paths to one FileType, flatten files
 * and folders into one file list while summing their sizes, and read an enum member's
 * DescriptionAttribute. GetFileTypeName calls GetFileType for each path extension. GetFileList
 * calls itself, sharing one result list and one running byte total through its arguments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using ValvaTo.Model;

namespace ValvaTo
{
    public static class FilePropertyHelper
    {
        /// <summary>
        /// Bytes per MB and per KB; both are public and writable, so changing one moves both the
        /// unit threshold and the divisor in GetRateString.
        /// </summary>
        public static int rate_mb = 1048576;
        public static int rate_kb = 1024;

        /// <summary>
        /// 获取文件显示大小
        /// </summary>
        /// <param name="rate"></param>
        /// <returns></returns>
        public static String GetRateString(long rate)
        {
            // Zero and negative sizes both give "0KB", without the space that the other results
            // have.
            if (rate <= 0) return "0KB";
            string rateStr;
            if (rate >= rate_mb)
            {
                double dvalue = rate * 1.0 / rate_mb;
                // MB values are truncated, not rounded: 1,050,000 bytes is 1.00136 MB, truncated
                // to 1.00 and shown as "1.00 MB"; N2 also adds the culture's group separator from
                // 1000 MB upward.
                rateStr = string.Format("{0:N2} MB", (Math.Truncate(dvalue * 100) / 100)); //先截取两位后在进行转换
            }
            else
            {
                // KB values are rounded by the format instead: 500 bytes is 0.488 KB, shown as
                // "0.49 KB", and 1536 bytes gives "1.50 KB".
                rateStr = (rate * 1.0 / rate_kb).ToString("0.00") + " KB";
            }
            return rateStr;
        }


        /// <summary>
        /// Lowercases the extension and tests the groups top to bottom with Contains, so the first
        /// group with any matching substring wins and the leading dot does not matter: ".XLSX"
        /// contains "xls" and gives excel, while an unmatched extension gives FileType.File.
        /// </summary>
        public static FileType GetFileType(string extensionName) {
            if (extensionName.ToLower().Contains("xlsx")|| extensionName.ToLower().Contains("xls"))
            {
                return FileType.excel;
            }
            else if (extensionName.ToLower().Contains("png") || extensionName.ToLower().Contains("jpg")
                || extensionName.ToLower().Contains("tif") || extensionName.ToLower().Contains("bmp")
                || extensionName.ToLower().Contains("gif"))
            {
                    return FileType.image;
            }
            else if (extensionName.ToLower().Contains("pdf"))
            {
                return FileType.pdf;
            }
            else if (extensionName.ToLower().Contains("apk") || extensionName.ToLower().Contains("exe"))
            {
                return FileType.apk;
            }
            else if (extensionName.ToLower().Contains("mp4") || extensionName.ToLower().Contains("wmv")
                || extensionName.ToLower().Contains("avi") || extensionName.ToLower().Contains("mpeg")
                || extensionName.ToLower().Contains("mov"))
            {
                return FileType.video;
            }
            else if (extensionName.ToLower().Contains("zip") || extensionName.ToLower().Contains("rar")
                || extensionName.ToLower().Contains("7z"))
            {
                return FileType.compress;
            }
            else if (extensionName.ToLower().Contains("docx") || extensionName.ToLower().Contains("doc"))
            {
                return FileType.word;
            }
            else if (extensionName.ToLower().Contains("ppt") || extensionName.ToLower().Contains("pptx"))
            {
                return FileType.ppt;
            }
            else if (extensionName.ToLower().Contains("txt"))
            {
                return FileType.txt;
            }
            else if (extensionName.ToLower().Contains("mp3") || extensionName.ToLower().Contains("wav")
                || extensionName.ToLower().Contains("aac") || extensionName.ToLower().Contains("flac")
                || extensionName.ToLower().Contains("wma") || extensionName.ToLower().Contains("amr")
                || extensionName.ToLower().Contains("ogg"))
            {
                return FileType.audio;
            }
            else
            {
                return FileType.File;
            }
        }

        /// <summary>
        /// 获取文件类型名称
        /// </summary>
        /// <param name="pathList"></param>
        /// <returns></returns>
        public static FileType GetFileTypeName(List<string> pathList)
        {
            // Each distinct type is stored once; paths without an extension are skipped and do not
            // count.
            List<FileType> typeList = new List<FileType>{};
            foreach (String filePath in pathList)
            {
                String extensionName = Path.GetExtension(filePath);
                if (!string.IsNullOrEmpty(extensionName))
                {
                    //去除重复值
                    if (!typeList.Contains(GetFileType(extensionName)))
                    {
                        typeList.Add(GetFileType(extensionName));
                    }
                }
            }
            // Mixed types collapse to FileType.File; if no path had an extension the list is empty
            // and FirstOrDefault returns FileType's zero value.
            if (typeList.Count > 1)
            {
                return FileType.File;
            }
            else
            {
               return typeList.FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取目录下的文件列表
        /// </summary>
        /// <param name="pathList"></param>
        /// <returns></returns>
        public static List<string>? GetFileList(List<string> pathList, ref long countSize, List<string>? filesResult = null)
        {
            // Null or empty input is logged and gives null, not an empty list; the recursive calls
            // below always pass one path, so they never take this branch.
            if (pathList == null || pathList.Count == 0)
            {
                LogHelper.Error("GetFileList: 参数 pathList 为空");
                return null;
            }

            // Top-level callers normally pass no list; the recursion passes this same list back
            // in, so files found at any depth land in one result, and countSize grows by ref
            // across all levels.
            filesResult ??= new List<string>();


            foreach (string item in pathList)
            {
                if (File.Exists(item))
                {
                    //计算大小
                    filesResult.Add(item);
                    countSize += new FileInfo(item).Length;
                }
                else
                {
                    //拖入项是文件夹,遍历子目录
                    DirectoryInfo directoryInfo = new DirectoryInfo(item);
                    // Anything that is not an existing file is treated as a directory, and
                    // GetFileSystemInfos throws if no such directory exists.
                    FileSystemInfo[] fileSystemsInfo = directoryInfo.GetFileSystemInfos();

                    foreach (FileSystemInfo subItems in fileSystemsInfo)
                    {
                        //是文件则加入集合
                        if (subItems is FileInfo)
                        {
                            filesResult.Add(subItems.FullName);
                            countSize += (subItems as FileInfo)!.Length;
                        }
                        else
                        {
                            //是文件夹则递归遍历
                            GetFileList(new List<string> { subItems.FullName }, ref countSize, filesResult);
                        }
                    }
                }
            }

            return filesResult;
        }

        /// <summary>
        /// 枚举扩展方法获取Description
        /// </summary>
        /// <param name="enum">此enum类型本身</param>
        /// <param name="def">获取不到设定的Description时返回</param>
        /// <returns></returns>
        public static string? Description(this Enum @enum, string def = "")
        {
            Type type = @enum.GetType();
            // Formats the member as its decimal value and parses it back, so the underlying value
            // must fit in an int; that number is then used to look up a name.
            int numVal = int.Parse(Enum.Format(type, Enum.Parse(type, @enum.ToString()), "d"));
            // When several names share a value, GetEnumName picks one of them, whose description
            // is then used; a value with no name of its own has no field and gives the default.
            FieldInfo? value = type.GetField(type.GetEnumName(numVal) ?? "");
            object[]? attr = value?.GetCustomAttributes(typeof(DescriptionAttribute), false);
            // Only the first DescriptionAttribute is read; without one, a non-empty def wins over
            // the member name.
            if (attr?.Length > 0)
            {
                return ((DescriptionAttribute)attr[0]).Description;
            }
            else return def != "" ? def : @enum.ToString(); //获取不到设定的描述时，返回枚举类型本身
        }
    }
}
