namespace ValvaTo.Model
{
    /// <summary>
    /// Kept apart because TaskModel compiles only with the file-transfer types.
    /// </summary>
    public partial class CmdRDeviceInfo
    {
        /// <summary>
        /// 设备的文件传输，状态小于 7 为传输中
        /// </summary>
        public TaskModel? taskmodel { get; set; }
    }
}
