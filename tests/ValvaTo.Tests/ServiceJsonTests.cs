/*
 * Tests the JSON records ServiceJson keeps in the app folder's Json directory: the first-run guide
 * flag and the last connected device.
 */
using System.IO;
using ValvaTo.Model;
using Xunit;

namespace ValvaTo.Tests
{
    [Collection("App state")]
    public class ServiceJsonTests
    {
        private static readonly string JsonFolder = Path.Combine(ServiceSystem.AppFolder, "Json");

        [Fact]
        public void The_first_run_guide_shows_until_it_is_marked_shown()
        {
            // Deleting the flag file before Init makes the guide check start from a first run.
            File.Delete(Path.Combine(JsonFolder, "OOBE.json"));
            ServiceJson.Init();
            Assert.False(ServiceJson.OOBEIsExists());

            ServiceJson.SetOOBE();

            Assert.True(ServiceJson.OOBEIsExists());
        }

        [Fact]
        public void The_last_device_is_remembered_and_no_or_a_broken_record_is_told_apart()
        {
            string record = Path.Combine(JsonFolder, "DeviceInfo.json");
            ServiceJson.Init();
            File.Delete(record);
            // With no record file GetDeviceKeyIndex gives null.
            Assert.Null(ServiceJson.GetDeviceKeyIndex());

            ServiceJson.UpdateDevice(new CmdRDeviceInfo { keyindex = "1234", name = "Phone" });
            Assert.Equal("1234", ServiceJson.GetDeviceKeyIndex());

            // A record that fails to parse gives "0", not null or an exception, so callers can
            // tell it from a missing record.
            File.WriteAllText(record, "{broken");
            Assert.Equal("0", ServiceJson.GetDeviceKeyIndex());
        }
    }
}
