// Stand-in for Resource.Device of the video gateway's vendor SDK (not in this source): the devices
// the gateway manages, read from its ISAPI device list.
using System.Collections.Generic;
using Http;
using Newtonsoft.Json.Linq;

namespace Resource
{
    public class Device
    {
        public string devIndex { get; set; }

        public string devName { get; set; }

        /// <summary>Adds the gateway's devices to deviceList; nothing on a failed request.</summary>
        public static void getDeviceList(string ip, string port, string user, string password, int timeout, ref List<Device> deviceList)
        {
            string recvData = string.Empty;
            string req = "{\"SearchDescription\":{\"position\":0,\"maxResult\":100}}";
            var url = "http://" + ip + ":" + port + "/ISAPI/ContentMgmt/DeviceMgmt/deviceList?format=json";
            if (0 != new HttpClient { Timeout = timeout }.HttpRequest(user, password, url, "POST", req, ref recvData))
            {
                return;
            }
            foreach (JToken dev in JObject.Parse(recvData).SelectTokens("SearchResult.MatchList[*].Device"))
            {
                deviceList.Add(new Device { devIndex = (string)dev["devIndex"], devName = (string)dev["devName"] });
            }
        }
    }
}
