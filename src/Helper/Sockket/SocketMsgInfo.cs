namespace ValvaTo.Helper.Sockket
{
    /// <summary>
    /// A command to the running program, sent as JSON over the local socket.
    /// </summary>
    public class SocketMsgInfo
    {
        /// <summary>
        /// 100: bring the window forward; 101: also send the files in Msg
        /// </summary>
        public int Cmd { get; set; }

        /// <summary>
        /// For 101, the JSON array of file paths
        /// </summary>
        public string Msg { get; set; } = "";
    }
}
