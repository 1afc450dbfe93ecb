/*
 * Connection description whose defaults are read each time an instance is created: devName from
 * the host name, devModel from ComputerHelper.GetPCType and verCode from the application service.
 * Address, port, credentials and ids stay null until a caller fills them.
 */
using ValvaTo.Services;
using System.Net;

namespace ValvaTo
{
    public class ConnectionInfo
    {
        public string url { get; set; } = "https://app.example/valvato/app.html";
        public string protocol { get; set; } = "valvato";
        public string? devId { get; set; }
        public string? ip { get; set; }
        public string? port { get; set; }
        public string devType { get; set; } = "1";
        public string devName { get; set; } = Dns.GetHostName();
        public string devModel { get; set; } = ComputerHelper.GetPCType();
        public string? ssid { get; set; }
        public string? pwd { get; set; }
        public string? sdkversion { get; set; }
        public int verCode { get; set; } = AppService.Instance.GetVersionCode();
        public string? devMac { get; set; }
    }
}
