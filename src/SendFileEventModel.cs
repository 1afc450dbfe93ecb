/*
 * Describes a file transfer peer: its id, IP, separate control and data ports, transfer type, name
 * list and device name.
 */
namespace ValvaTo
{
    public class SendFileEventModel
    {
        public string Id { get; set; }
        public string Ip { get; set; }
        public int controlPort { get; set; }
        public int dataPort { get; set; }
        public int TransferType { get; set; }
        public string NameList { set; get; }
        public string DeviceName { set; get; }

    }
}
