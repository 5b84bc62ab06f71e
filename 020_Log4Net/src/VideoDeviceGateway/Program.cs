/*
 * Runs a console gateway that subscribes to event notifications from a video device gateway over
 * its ISAPI HTTP interface and records the alarms it receives. Main reads connection settings,
 * reads the gateway version, then starts a streaming POST subscription whose chunks arrive in
 * dataCallBack. dataCallBack appends each chunk to the shared text buffer m_strDataCB and cuts out
 * complete multipart parts by their Content-Length. It takes the subscription id from the first
 * response and deserializes later alert parts into EventData. Each alert then passes through
 * trataEventos, which checks the device's monitoring state, and processaPacote, which records it
 * through gateway_ on background tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Threading;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using VideoDeviceGateway;
using Http;
using Resource;
using Authentication;
using Funcoes;
using Log4Net;

namespace VideoDeviceGateway
{
    /// <summary>
    /// Device entry of a per-device subscription request. It is serialized by JsonConvert in
    /// subscribeDevice, so the property names become the JSON keys as written.
    /// </summary>
    public class Dev
    {
        public string devIndex { get; set; }
        public string uploadMode { get; set; }
    }

    public class DevEventList
    {
        public Dev Dev { get; set; }
    }

    public class SubscribeDeviceMgmt
    {
        public string eventMode { get; set; }
        public List<DevEventList> DevEventList { get; set; }
    }

    /// <summary>
    /// Root object of the per-device subscription body. Serializing it yields
    /// {"SubscribeDeviceMgmt":{"eventMode":...,"DevEventList":[{"Dev":{...}}]}}.
    /// </summary>
    public class SubscribeRequest
    {
        public SubscribeDeviceMgmt SubscribeDeviceMgmt { get; set; }
    }

    /// <summary>
    /// Root type that each alert part's JSON is deserialized into in dataCallBack; the body carries
    /// its data under an EventNotificationAlert key.
    /// </summary>
    public class EventData
    {
        public EventNotificationAlert EventNotificationAlert { get; set; }
    }

    public class RegionCoordinates
    {
        public int positionX { get; set; }
        public int positionY { get; set; }
    }

    public class RegionCoordinatesList
    {
        public RegionCoordinates RegionCoordinates { get; set; }
    }

    public class TargetRect
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double height { get; set; }
        public double width { get; set; }
    }

    /// <summary>
    /// One detection region of an alert. For field and line detection events, processaPacote
    /// converts regionID to an int.
    /// </summary>
    public class DetectionRegionEntry
    {
        public IList<RegionCoordinatesList> RegionCoordinatesList { get; set; }
        public TargetRect TargetRect { get; set; }
        public string detectionTarget { get; set; }
        public string regionID { get; set; }
        public int sensitivityLevel { get; set; }
    }

    public class DetectionRegionList
    {
        public DetectionRegionEntry DetectionRegionEntry { get; set; }
    }

    public class NewAddress
    {
        public string ipAddress { get; set; }
        public int portNo { get; set; }
    }

    public class OldAddress
    {
        public string ipAddress { get; set; }
        public int portNo { get; set; }
    }

    public class PositionInfo
    {
        public int longitude { get; set; }
        public string divisionNS { get; set; }
        public int latitude { get; set; }
        public int direction { get; set; }
        public int speed { get; set; }
        public int height { get; set; }
    }

    public class ADAS
    {
        public PositionInfo PositionInfo { get; set; }
        public DateTime snapTime { get; set; }
        public string snapPictureURL { get; set; }
        public string videoURL { get; set; }
        public string frontVehicleCollision { get; set; }
        public string drivingOnLaneLine { get; set; }
        public string vehicleDistanceDetection { get; set; }
        public string pedestrianCollision { get; set; }
        public string vehicleBlindSpotDetection { get; set; }
        public string rapidAcceleration { get; set; }
        public string rapidDeceleration { get; set; }
        public string suddenTurn { get; set; }
        public string rollover { get; set; }
        public string notYieldToPedestrian { get; set; }
        public string trafficSignWarning { get; set; }
        public string uid { get; set; }
    }

    public class DeviceGPS
    {
        public int direction { get; set; }
        public string divisionEW { get; set; }
        public string divisionNS { get; set; }
        public int latitude { get; set; }
        public int longitude { get; set; }
        public int speed { get; set; }
    }

    public class TargetAttrs
    {
        public DateTime faceTime { get; set; }
        public string bkgUrl { get; set; }
        public string thermalURL { get; set; }
    }

    public class FaceRect
    {
        public int height { get; set; }
        public int width { get; set; }
        public int x { get; set; }
        public int y { get; set; }
    }

    public class Mask
    {
        public string value { get; set; }
    }

    public class Face
    {
        public FaceRect faceRect { get; set; }
        public Mask mask { get; set; }
        public string URL { get; set; }
        public int faceScore { get; set; }
        public int captureEndMark { get; set; }
        public int faceSnapThermometryEnabled { get; set; }
        public int currTemperature { get; set; }
        public int isAbnomalTemperature { get; set; }
        public string thermometryUnit { get; set; }
    }

    public class FaceCapture
    {
        public TargetAttrs targetAttrs { get; set; }
        public IList<Face> faces { get; set; }
        public string uid { get; set; }
    }

    public class GPS
    {
        public string divisionEW { get; set; }
        public int longitude { get; set; }
        public string divisionNS { get; set; }
        public int latitude { get; set; }
        public int direction { get; set; }
        public int speed { get; set; }
        public int satellites { get; set; }
        public int precision { get; set; }
        public int height { get; set; }
        public string retransFlag { get; set; }
        public string timeZone { get; set; }
        public int timeZoneIdx { get; set; }
    }

    public class HikCIDParams
    {
        public int subSys { get; set; }
        public int ZoneNo { get; set; }
        public string videoURL { get; set; }
    }

    public class VideoReview
    {
        public string protocolType { get; set; }
        public HikCIDParams HikCIDParams { get; set; }
    }

    public class TimeRange
    {
        public string startTime { get; set; }
        public string stopTime { get; set; }
    }

    public class MobilePeopleCounting
    {
        public int doorIndex { get; set; }
        public string statisticalMethods { get; set; }
        public TimeRange TimeRange { get; set; }
        public int enter { get; set; }
        public int exit { get; set; }
        public int stay { get; set; }
        public int level { get; set; }
        public GPS GPS { get; set; }
        public string transFlag { get; set; }
    }

    /// <summary>
    /// One flat class holds the fields of every event type. Members absent from a given alert's
    /// JSON keep their defaults: null for objects, 0 for numbers. eventType selects the branch in
    /// processaPacote, and devIndex selects the device in trataEventos.
    /// </summary>
    public class EventNotificationAlert
    {
        public NewAddress NewAddress { get; set; }
        public OldAddress OldAddress { get; set; }
        public IList<DetectionRegionList> DetectionRegionList { get; set; }
        public int activePostCount { get; set; }
        public string channelID { get; set; }
        public string channelName { get; set; }
        public string dateTime { get; set; }
        public string devIndex { get; set; }
        public string deviceID { get; set; }
        public string eventDescription { get; set; }
        public string eventState { get; set; }
        public string eventType { get; set; }
        public string status { get; set; }
        public int batteryPercentage { get; set; }
        public int batteryType { get; set; }
        public int remainingBattery { get; set; }
        public int chargingStatus { get; set; }
        public int threshold { get; set; }
        public int acceleration { get; set; }
        public int angle { get; set; }
        public int speed { get; set; }
        public ADAS ADAS { get; set; }
        public DeviceGPS DeviceGPS { get; set; }
        public IList<FaceCapture> faceCapture { get; set; }
        public GPS GPS { get; set; }
        public VideoReview VideoReview { get; set; }
        public MobilePeopleCounting MobilePeopleCounting { get; set; }
    }

    /// <summary>
    /// All state is static and shared between the Main thread, the HTTP callback and the
    /// event-handling tasks.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Filled by Main from the configuration before any request is built. Every URI uses
        /// m_IPAddr and m_port, and every request sends m_username and m_password.
        /// </summary>
        private static string m_IPAddr;             //ip address
        private static string m_port;               //port
        private static string m_username;           //username
        private static string m_password;           //password
        /// <summary>
        /// -1 means no subscription id has been received. dataCallBack reports a failed subscribe
        /// when a type 1 signal comes while it is still -1, and unsubscribe sets it back to -1.
        /// </summary>
        private static int m_subscribeID = -1;      //subscribe id
        /// <summary>
        /// Set by getGWVersion: false for software version 1.0, true for any other version read. It
        /// stays false when the version query fails.
        /// </summary>
        private static bool m_gwVersion = false;
        /// <summary>
        /// Holds the delegate passed to HttpRequestAsync in a static field, so it stays referenced
        /// for as long as the streaming request runs.
        /// </summary>
        private static HttpClient.HttpCallback m_cb = null;
        /// <summary>
        /// Becomes true once the subscription response and its id have been parsed. Until then
        /// dataCallBack reads parts only as subscription responses; afterwards only as alerts.
        /// </summary>
        private static bool m_subscribe = false;      //subscribe status
        private static readonly object m_eventDataLock = new object();
        /// <summary>
        /// Received text not yet consumed. Chunks are appended here and each complete part is
        /// removed from the front, so a part split across chunks is finished by a later callback.
        /// </summary>
        private static string m_strDataCB = string.Empty;
        /// <summary>
        /// Separator that opens each part of the notification stream; dataCallBack searches for it
        /// before reading any header.
        /// </summary>
        private static string m_strBoundary = "--boundary\r\n";
        /// <summary>
        /// Separator searched for inside an alert body; the text from it onward is cut off before
        /// JSON parsing.
        /// </summary>
        private static string m_strMIMEBoundry = "--MIME_boundary\r\n";
        private static string m_strPictureURL = string.Empty;

        /// <summary>
        /// Assigns through the property setters rather than the fields, so each helper's Erro_ and
        /// Log_ events get wired to this class's handlers. Logging is configured here, before any
        /// handler can write to it.
        /// </summary>
        static Program()
        {
            Funcoes_ = new Funcoes.Funcoes_comum();
            Funcoes_Eventos_ = new Funcoes.Funcoes_Eventos();
            gateway_ = new Funcoes.Funcoes_Gateway();
            LogHelper.Setup("gateway");
        }

        public static Funcoes.Funcoes_comum Funcoes_
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _Funcoes_;
            }

            // Detaching from the old instance before storing the new one stops a replaced helper
            // from still reporting into these handlers. Null is accepted and leaves nothing
            // attached. Synchronized on a static accessor locks on the type, so concurrent
            // replacements cannot interleave.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_Funcoes_ != null) _Funcoes_.Erro_ -= Funcoes_Erro_;
                _Funcoes_ = value;
                if (_Funcoes_ != null) _Funcoes_.Erro_ += Funcoes_Erro_;
            }
        }

        /// <summary>
        /// Wired like Funcoes_, but both the error and the log events are attached.
        /// </summary>
        public static Funcoes.Funcoes_Eventos Funcoes_Eventos_
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _Funcoes_Eventos_;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_Funcoes_Eventos_ != null)
                {
                    _Funcoes_Eventos_.Erro_ -= Funcoes_Erro_;
                    _Funcoes_Eventos_.Log_ -= Funcoes_Log_;
                }
                _Funcoes_Eventos_ = value;
                if (_Funcoes_Eventos_ != null)
                {
                    _Funcoes_Eventos_.Erro_ += Funcoes_Erro_;
                    _Funcoes_Eventos_.Log_ += Funcoes_Log_;
                }
            }
        }

        /// <summary>
        /// Helper used by trataEventos and processaPacote for device lookups, status updates and
        /// event records; wired like Funcoes_Eventos_.
        /// </summary>
        public static Funcoes.Funcoes_Gateway gateway_
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                return _gateway_;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_gateway_ != null)
                {
                    _gateway_.Erro_ -= Funcoes_Erro_;
                    _gateway_.Log_ -= Funcoes_Log_;
                }
                _gateway_ = value;
                if (_gateway_ != null)
                {
                    _gateway_.Erro_ += Funcoes_Erro_;
                    _gateway_.Log_ += Funcoes_Log_;
                }
            }
        }

        private static Funcoes.Funcoes_comum _Funcoes_;

        private static Funcoes.Funcoes_Eventos _Funcoes_Eventos_;

        private static Funcoes.Funcoes_Gateway _gateway_;

        /// <summary>
        /// Default subscription body sent by Main. It asks for all events in all defence modes
        /// instead of naming devices.
        /// </summary>
        private static string req = "{\"SubscribeDeviceMgmt\":{\"eventMode\":\"all\",\"defenceMode\":\"all\"}}";

        static List<byte> bufferList = new List<byte>();

        /// <summary>
        /// Error handler for the helper classes. It writes to the console under the window title
        /// and logs through LogHelper; the string overload of WriteLog logs at Info level.
        /// </summary>
        private static void Funcoes_Erro_(string _funcao,  int _codigo_erro, string _log)
        {
            Console.WriteLine(Console.Title + ">  Erro Funçoes - " + _funcao + " - " + _log);
            LogHelper.WriteLog(typeof(Program), "Erro Funçoes - " + _funcao + " - " + _log);
        }

        /// <summary>
        /// Log handler for the helper classes; the text goes to the console only and never reaches
        /// the log file.
        /// </summary>
        private static void Funcoes_Log_(string _funcao, string _log)
        {
            Console.WriteLine(Console.Title + "> " + _funcao + " - " + _log);
        }

        private delegate void EnableSubscribeBtn(bool enable);

        private delegate void EnableUnsubscribeBtn(bool enable);

        private delegate void AddDeviceList(ref List<Device> listDevice);

        /// <summary>
        /// Keeps a single instance, reads settings and the gateway version, and starts the
        /// subscription. It then holds the process open until a key is pressed, because returning
        /// from Main would end it.
        /// </summary>
        static void Main(string[] args)
        {
            Assembly currentAssem = typeof(Program).Assembly;
            // The process list includes this process, so a count of two or more means another copy
            // with the same assembly name is already running. This one then exits at once.
            if (2 <= Process.GetProcessesByName(currentAssem.GetName().Name).Length)
            {
                Environment.Exit(0);
            }
            string _Informa = System.IO.Path.GetFileNameWithoutExtension(currentAssem.FullName);
            Console.WriteLine();
            Console.WriteLine("SYSMON 8"); ;
            Console.WriteLine(_Informa + " - " + String.Format("Versão {0}", currentAssem.ImageRuntimeVersion));
            Console.WriteLine("Sysmon>");
            Console.WriteLine("Sysmon-Server>Gateway");

            Console.Title = "Gateway";
            Console.WriteLine(Console.Title + "> Iniciando Gateway...");


            Funcoes.Configuracoes funcoes_cfg = new Funcoes.Configuracoes();
            funcoes_cfg.Erro_ += Funcoes_Erro_;

            // The gateway connection settings come from the configuration reader. Its errors reach
            // Funcoes_Erro_ because the handler is attached first.
            Funcoes.Configuracoes.parametros_ par = funcoes_cfg.configuracoes();

            m_IPAddr = par.DeviceGateway_host;
            m_port = par.DeviceGateway_http.ToString();
            m_username = par.DeviceGateway_usuario;
            m_password = par.DeviceGateway_senha;

            Authentication.Authentication authentication = new Authentication.Authentication();

            // Runs synchronously before the subscription starts, so m_gwVersion is already set
            // when the first callbacks arrive.
            getGWVersion();

            // The subscription is started on a task so that Main can go on to wait for a key; the
            // streamed data is then delivered through dataCallBack.
            Task subscribe_task = new Task(() =>
            {
                subscribe(req);
            });

            subscribe_task.Start();

            Console.WriteLine("Press any key to continue...");
            // Under Mono a thread waiting in ReadKey holds Console.WriteLine on the other threads
            // (and with no terminal ReadKey returns at once), so wait for the key before reading it.
            while (!Console.KeyAvailable) Thread.Sleep(100);
            Console.ReadKey(true);
        }

        /// <summary>
        /// Reads the deviceInfo JSON as plain text instead of parsing it. It finds the
        /// softwareVersion key, then the first "V" after the key, and takes the three characters
        /// following that V. The key's own capital V is skipped because the search starts past the
        /// key. A non-zero iRet or a missing key leaves m_gwVersion unchanged.
        /// </summary>
        private static void getGWVersion()
        {
            string uri = "http://" + m_IPAddr + ":" + m_port + "/ISAPI/System/deviceInfo?format=json";
            string recvData = string.Empty;
            string req = string.Empty;
            int iRet = new HttpClient().HttpRequest(m_username, m_password, uri, "GET", req, ref recvData);

            //failed
            if (0 != iRet)
            {
                Console.WriteLine(Console.Title + "> Get gateway version failed");
                return;
            }

            int iPosBegin = recvData.IndexOf("softwareVersion", 0);
            if (-1 != iPosBegin)
            {
                int iPosVerisonBegin = recvData.IndexOf("V", iPosBegin + "softwareVersion".Length);
                if (-1 != iPosVerisonBegin)
                {
                    // Example: ..."softwareVersion":"V2.0.3 build"... gives "2.0", so m_gwVersion
                    // becomes true; "V1.0.0" gives "1.0" and false.
                    string strVersion = recvData.Substring((iPosVerisonBegin + 1), 3);
                    Console.WriteLine(Console.Title + "> Versão: " + strVersion);
                    if ("1.0" == strVersion)
                    {
                        m_gwVersion = false; //version v1.0
                    }
                    else
                    {
                        m_gwVersion = true;//version v2.0
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Fetches the device list on a background thread, so the caller does not wait through the
        /// request's timeout.
        /// </summary>
        private static void initDeviceList()
        {
            new Thread(getDeviceThread) { IsBackground = true }.Start();
        }

        private static void getDeviceThread()
        {
            List<Device> deviceList = new List<Device>();
            // Asks the gateway for its devices with a 10 * 1000 ms timeout and prints each name
            // with its devIndex. That devIndex is the value used by subscribeDevice and by
            // EventNotificationAlert.devIndex.
            Device.getDeviceList(m_IPAddr, m_port, m_username, m_password, 10 * 1000, ref deviceList);
            foreach (var item in deviceList)
            {
                Console.WriteLine(Console.Title + "> " + item.devName + " - " + item.devIndex);
            }
        }

        /// <summary>
        /// Subscribes to every event type ("uploadMode" all) of one device, named by devIndex, in
        /// "device" event mode. It sends the body through the same subscribe path as the default
        /// request, e.g.
        /// {"SubscribeDeviceMgmt":{"eventMode":"device","DevEventList":[{"Dev":{"devIndex":"&lt;index&gt;","uploadMode":"all"}}]}}.
        /// </summary>
        private static void subscribeDevice(string _devIndex)
        {
            string devIndex = string.Empty;
            SubscribeRequest newRequest = new SubscribeRequest();
            newRequest.SubscribeDeviceMgmt = new SubscribeDeviceMgmt();
            newRequest.SubscribeDeviceMgmt.eventMode = "device";
            newRequest.SubscribeDeviceMgmt.DevEventList = new List<DevEventList>();

            DevEventList newDevEventList = new DevEventList();
            newDevEventList.Dev = new Dev();
            newDevEventList.Dev.devIndex = _devIndex;
            newDevEventList.Dev.uploadMode = "all";
            newRequest.SubscribeDeviceMgmt.DevEventList.Add(newDevEventList);
            subscribe(JsonConvert.SerializeObject(newRequest));
        }

        /// <summary>
        /// Starts a streaming POST to subscribeDeviceMgmt. The response does not come back as a
        /// return value; it arrives piecewise in dataCallBack through the callback stored in m_cb.
        /// </summary>
        private static void subscribe(string rquest)
        {
            bufferList.Clear();
            var url = "http://" + m_IPAddr + ":" + m_port + "/ISAPI/Event/notification/subscribeDeviceMgmt?format=json";

            HttpClient httpClient = new HttpClient();
            m_cb = dataCallBack;
            httpClient.HttpRequestAsync(m_username, m_password, url, "POST", rquest, m_cb);

        }

        /// <summary>
        /// Runs once per received chunk, with type 1 handled as a status signal rather than data.
        /// Other chunks are decoded as UTF-8 and appended to m_strDataCB, and the do loop cuts out
        /// one complete part per pass. Each pass finds the boundary, reads the Content-Length
        /// header after it, finds the blank line, and converts the byte length to a character
        /// count. It stops if the buffer does not yet hold the whole body. Any exception ends the
        /// call and is printed and logged at Error level.
        /// </summary>
        private static void dataCallBack(int type, byte[] buf, int len)
        {
            try
            {
                // A type 1 call carries nothing to parse. A failed subscribe is reported only when
                // no subscription id was ever captured, so the signal prints nothing after a
                // successful subscribe.
                if (1 == type)
                {
                    if (-1 == m_subscribeID)
                    {
                        Console.WriteLine(Console.Title + "> Subscribe failed.");
                    }
                    return;
                }
                Encoding.UTF8.GetString(buf, 0, len);
                m_strDataCB += Encoding.UTF8.GetString(buf, 0, len);
                // The loop repeats only while subscribed. Before that, a pass that finds no
                // subscribe response ends the call and leaves later parts in the buffer for the
                // next callback.
                do
                {
                    // Without a boundary no part has begun, and the call waits for more data.
                    if (!m_strDataCB.Contains(m_strBoundary))
                    {
                        break;
                    }
                    int boundaryIndex = m_strDataCB.IndexOf(m_strBoundary);
                    int contentLenBegin = m_strDataCB.IndexOf("Content-Length:", boundaryIndex);
                    // IndexOf returns -1 while the header has not arrived, which ends the pass
                    // until the next chunk.
                    if (0 >= contentLenBegin)
                    {
                        break;
                    }
                    contentLenBegin += "Content-Length:".Length;
                    int contentLenEnd = m_strDataCB.IndexOf("\r\n", contentLenBegin);
                    if (0 >= contentLenEnd)
                    {
                        break;
                    }
                    // The header value runs to the line end. int.TryParse accepts the space after
                    // the colon, so "Content-Length: 512" gives 512.
                    string strContentLen = m_strDataCB.Substring(contentLenBegin, (contentLenEnd - contentLenBegin));
                    int iContentLen = 0;
                    if (!int.TryParse(strContentLen, out iContentLen))
                    {
                        break;
                    }

                    // The body starts after the first blank line following the header. Example:
                    // when the blank line begins at index 100, contentBegin is 104, and with
                    // Content-Length 512 on an ASCII body, contentEnd is 616.
                    int contentBegin = m_strDataCB.IndexOf("\r\n\r\n", contentLenBegin);
                    contentBegin += "\r\n\r\n".Length;
                    // Content-Length counts UTF-8 bytes while the buffer holds decoded characters,
                    // so the length is converted first; -1 means the body has not fully arrived.
                    int iContentChars = byteCountToCharCount(m_strDataCB, contentBegin, iContentLen);
                    if (-1 == iContentChars)
                    {
                        break;
                    }
                    int contentEnd = contentBegin + iContentChars;
                    if (contentEnd > m_strDataCB.Length)
                    {
                        break;
                    }
                    // Everything up to the end of this part, including any text before its
                    // boundary, is taken out of the shared buffer, so the next pass starts at the
                    // following part.
                    string strContent = m_strDataCB.Substring(0, contentEnd);
                    m_strDataCB = m_strDataCB.Remove(0, contentEnd);
                    int boundaryIndex_tmp = strContent.IndexOf(m_strBoundary);
                    while (boundaryIndex_tmp >= 0)
                    {
                        // contentBegin and iContentChars are indexes into strContent, because
                        // strContent starts where the buffer started.
                        string strMessage = strContent.Substring(contentBegin, iContentChars);
                        // Before the subscription is confirmed, only a body containing
                        // SubscribeDeviceMgmtRsp is used; any other part is dropped.
                        if (!m_subscribe)
                        {
                            int tmp = strMessage.IndexOf("SubscribeDeviceMgmtRsp", 0);
                            if (-1 != tmp)
                            {
                                // The id is the text between the first ":" after "id" and the next
                                // "}". Example: {"SubscribeDeviceMgmtRsp":{"id":7}} gives "7", so
                                // m_subscribeID becomes 7. Non-numeric text throws and is handled
                                // by the catch below.
                                tmp = strMessage.IndexOf("id", 0);
                                if (-1 != tmp)
                                {
                                    int pos = strMessage.IndexOf(":", tmp);
                                    int posEnd = strMessage.IndexOf("}", pos);
                                    m_subscribeID = Convert.ToInt32(strMessage.Substring(pos + 1, (posEnd - pos - 1)));
                                    // Setting this keeps the do loop running, so parts that follow
                                    // in the same buffer are read as alerts within this same call.
                                    m_subscribe = true;
                                    Console.WriteLine(Console.Title + "> Subscribe success, aguardando evento...");
                                }
                            }
                        }
                        //EventNotificationAlert
                        else if (-1 != strMessage.IndexOf("EventNotificationAlert", 0))
                        {
                            string _strMIMEBoundry = string.Empty;
                            // The JSON of an alert body can be followed by more data opened by a
                            // MIME boundary or the part boundary. The message is cut to the text
                            // before the first such boundary, and the MIME boundary is checked
                            // first.
                            if (-1 != strMessage.IndexOf(m_strMIMEBoundry, 0) || -1 != strMessage.IndexOf(m_strBoundary, 0))
                            {
                                string _strMessage = strMessage;
                                int tmp = -1;
                                if (-1 != strMessage.IndexOf(m_strMIMEBoundry, 0))
                                {
                                    tmp = _strMessage.IndexOf(m_strMIMEBoundry, 0);
                                }
                                else
                                {
                                    tmp = _strMessage.IndexOf(m_strBoundary, 0);
                                }

                                strMessage = _strMessage.Substring(0, tmp);

                                int iMIMECLRN = _strMessage.IndexOf("\r\n\r\n");
                                iMIMECLRN += "\r\n\r\n".Length;
                                _strMIMEBoundry += "\r\n";
                                _strMIMEBoundry += _strMessage.Substring(tmp, iMIMECLRN);
                            }

                            // Heartbeat alerts are dropped without deserializing. break leaves
                            // only the inner loop, so the do loop goes on with the next part in
                            // the buffer.
                            if (strMessage.IndexOf("heartBeat", 0) != -1)
                            {

                                break;
                            }
                            // Each alert becomes one EventData. Its handling runs on its own task,
                            // so reading the stream is not held up by trataEventos and the work it
                            // starts.
                            EventData oneAlarmData = JsonConvert.DeserializeObject<EventData>(strMessage);


                            Task teste = new Task(() =>
                            {
                                trataEventos(oneAlarmData);
                            });

                            teste.Start();                            
                        }
                        if (contentEnd + m_strBoundary.Length < strContent.Length)
                        {
                            boundaryIndex_tmp = strContent.IndexOf(m_strBoundary, contentEnd);
                        }
                        else
                        {
                            boundaryIndex_tmp = -1;
                        }
                    }
                } while (m_subscribe);
            }
            catch (Exception ex)
            {

                Console.WriteLine(Console.Title + "> \n data CallBack Erro:{0}", ex.Message);
                LogHelper.WriteLog(typeof(Program), ex);
            }
        }

        /// <summary>
        /// Returns how many characters from start make up byteCount UTF-8 bytes, or -1 when the
        /// text does not yet hold that many bytes.
        /// </summary>
        private static int byteCountToCharCount(string s, int start, int byteCount)
        {
            int bytes = 0;
            int i = start;
            while (bytes < byteCount)
            {
                if (i >= s.Length)
                {
                    return -1;
                }
                // A high surrogate and its pair are measured together, since UTF-8 encodes the
                // pair as one 4-byte sequence. A high surrogate in the last position is measured
                // alone.
                int n = (char.IsHighSurrogate(s[i]) && i + 1 < s.Length) ? 2 : 1;
                bytes += Encoding.UTF8.GetByteCount(s.ToCharArray(i, n));
                i += n;
            }
            // Example: on "éa" from 0 with byteCount 3, "é" adds 2 bytes and "a" adds 1, so 2 is
            // returned; with byteCount 4 the text runs out and -1 is returned. When byteCount ends
            // inside a character, the whole character is counted.
            return i - start;
        }

        /// <summary>
        /// Sends a DELETE for the current m_subscribeID and clears m_cb. m_subscribeID returns to
        /// -1 whether the request succeeded or not.
        /// </summary>
        private static void unsubscribe()
        {
            string uri = "http://" + m_IPAddr + ":" + m_port + "/ISAPI/Event/notification/unSubscribeDeviceMgmt/" + m_subscribeID + "?format=json";
            string recvData = string.Empty;
            string req = string.Empty;

            HttpClient httpClient = new HttpClient();
            m_cb = null;
            int iRet = httpClient.HttpRequest(m_username, m_password, uri, "DELETE", req, ref recvData);

            //failed
            if (0 != iRet)
            {
                Console.WriteLine(Console.Title + "> Unsubscribe fail");
            }
            //success
            else
            {
                Console.WriteLine(Console.Title + "> Unsubscribe success");
            }
            m_subscribeID = -1;
        }

        /// <summary>
        /// Looks up the device by the alert's devIndex and forwards the event to processaPacote on
        /// a new task only when the device is monitored and its state allows it. State 0 needs
        /// manual monitoring, state 1 always passes, state 2 needs status_area 1, and state 3 needs
        /// the current time inside the hora_inicio to hora_fim window. Any other state, or
        /// monitoring switched off, drops the event.
        /// </summary>
        private static void trataEventos(EventData _evento)
        {
            Funcoes_Gateway._device _dados_Device = gateway_.device(_evento.EventNotificationAlert.devIndex);

            //Monitoramento
            if (_dados_Device.monitoramento == true)
            {
                //Desarmado manual
                if (_dados_Device.status_monitoramento == 0 & _dados_Device.monitoramento_manual == true)
                {
                    Task A = new Task(() =>
                    {
                        processaPacote(_evento, _dados_Device);
                    });

                    A.Start();
                }
                //Em alerta
                else if (_dados_Device.status_monitoramento == 1)
                {
                    Task B = new Task(() =>
                    {
                        processaPacote(_evento, _dados_Device);
                    });

                    B.Start();
                }
                else if (_dados_Device.status_monitoramento == 2)
                {
                    if (_dados_Device.status_area == 1)
                    {
                        Task B = new Task(() =>
                        {
                            processaPacote(_evento, _dados_Device);
                        });

                        B.Start();
                    }
                }
                //Deserma por horário
                else if (_dados_Device.status_monitoramento == 3)
                {
                    // Both limits and the current time are parsed as times of day on today's date.
                    // The current time keeps only hour and minute, so seconds play no part.
                    DateTime _hora_inicio = DateTime.Parse(_dados_Device.hora_inicio.ToString());
                    DateTime _hora_fim = DateTime.Parse(_dados_Device.hora_fim.ToString());

                    DateTime _hora_atual = DateTime.Parse(DateTime.Now.Hour + ":" + DateTime.Now.Minute);

                    // A window whose end comes before its start crosses midnight, so the end moves
                    // to the next day. A current time before the start is then taken as after
                    // midnight. Example: for 22:00 to 06:00 at 02:00, 22:00 ≤ 02:00+1 day ≤
                    // 06:00+1 day, so the event goes on; at 12:00 it falls outside. Both bounds
                    // are inclusive.
                    if (_dados_Device.hora_fim < _dados_Device.hora_inicio)
                    {
                        _hora_fim = _hora_fim.AddDays(1);
                        if (_hora_atual < _hora_inicio)
                        {
                            _hora_atual = _hora_atual.AddDays(1);
                        }
                    }

                    if (_hora_inicio <= _hora_atual && _hora_atual <= _hora_fim)
                    {
                        Task C = new Task(() =>
                        {
                            processaPacote(_evento, _dados_Device);
                        });

                        C.Start();
                    }
                }
            }
        }

        /// <summary>
        /// The defaults are validador "000" and region 0, and only field and line detection change
        /// them. Whatever the event type, the event is then recorded once through
        /// add_evento_imagens with the device's id, conta and area.
        /// </summary>
        private static void processaPacote(EventData _evento, Funcoes_Gateway._device _dados_Device)
        {            
            string _validador = "000";
            int _regiao = 0;
            
            //devStatusChanged
            if (_evento.EventNotificationAlert.eventType == "devStatusChanged")
            {
                // The status update runs on its own task and is not awaited, so it can finish
                // after the event record below.
                Task B = new Task(() =>
                {
                    gateway_.atualizaStatusDevice(_evento.EventNotificationAlert.devIndex, _evento.EventNotificationAlert.status);
                });

                B.Start();
            }
            //IO
            else if (_evento.EventNotificationAlert.eventType == "IO")
            {
                VideoReview _videoReview = _evento.EventNotificationAlert.VideoReview;
            }
            //VMD      
            else if (_evento.EventNotificationAlert.eventType == "VMD")
            {
                IList<DetectionRegionList> _regionList = _evento.EventNotificationAlert.DetectionRegionList;
            }
            //videoloss      
            else if (_evento.EventNotificationAlert.eventType == "videoloss")
            {
                VideoReview _videoReview = _evento.EventNotificationAlert.VideoReview;
            }
            //shelteralarm      
            else if (_evento.EventNotificationAlert.eventType == "shelteralarm")
            {
                VideoReview _videoReview = _evento.EventNotificationAlert.VideoReview;
            }
            //PALMismatch 
            else if (_evento.EventNotificationAlert.eventType == "PALMismatch")
            {
            }
            //diskfull   
            else if (_evento.EventNotificationAlert.eventType == "diskfull")
            {
                VideoReview _videoReview = _evento.EventNotificationAlert.VideoReview;
            }
            //diskerror  
            else if (_evento.EventNotificationAlert.eventType == "diskerror")
            {
                VideoReview _videoReview = _evento.EventNotificationAlert.VideoReview;
            }
            //PIR     
            else if (_evento.EventNotificationAlert.eventType == "PIR")
            {
            }
            //batteryStatus      
            else if (_evento.EventNotificationAlert.eventType == "batteryStatus")
            {
                int batteryPercentage = _evento.EventNotificationAlert.batteryPercentage;
            }
            //scenechangedetection      
            else if (_evento.EventNotificationAlert.eventType == "scenechangedetection")
            {
            }
            //facedetection    
            else if (_evento.EventNotificationAlert.eventType == "facedetection")
            {
            }
            //fielddetection  
            else if (_evento.EventNotificationAlert.eventType == "fielddetection")
            {
                IList<DetectionRegionList> _regionList = _evento.EventNotificationAlert.DetectionRegionList;
                // For field and line detection the validator is the channel ID, and the region is
                // that of the last list entry, because each pass overwrites _regiao. Example:
                // regions "1" and "3" give 3.
                _validador = _evento.EventNotificationAlert.channelID;

                foreach (DetectionRegionList region_info in _regionList)
                {
                    _regiao = Convert.ToInt32(region_info.DetectionRegionEntry.regionID);                    
                }
            }
            //linedetection      
            else if (_evento.EventNotificationAlert.eventType == "linedetection")
            {
                IList<DetectionRegionList> _regionList = _evento.EventNotificationAlert.DetectionRegionList;
                _validador = _evento.EventNotificationAlert.channelID;
                foreach (DetectionRegionList region_info in _regionList)
                {
                    _regiao = Convert.ToInt32(region_info.DetectionRegionEntry.regionID);
                }
            }
            //regionEntrance    
            else if (_evento.EventNotificationAlert.eventType == "regionEntrance")
            {
            }
            //regionExiting  
            else if (_evento.EventNotificationAlert.eventType == "regionExiting")
            {
            }
            //unattendedBaggage   
            else if (_evento.EventNotificationAlert.eventType == "unattendedBaggage")
            {
            }
            //attendedBaggage  
            else if (_evento.EventNotificationAlert.eventType == "attendedBaggage")
            {
            }
            //loitering   
            else if (_evento.EventNotificationAlert.eventType == "loitering")
            {
            }
            //group    
            else if (_evento.EventNotificationAlert.eventType == "group")
            {
            }
            //parking
            else if (_evento.EventNotificationAlert.eventType == "parking")
            {
            }
            //rapidMove  
            else if (_evento.EventNotificationAlert.eventType == "rapidMove")
            {
            }
            //defocus  
            else if (_evento.EventNotificationAlert.eventType == "defocus")
            {
                VideoReview _videoReview = _evento.EventNotificationAlert.VideoReview;
            }
            //audioexception  
            else if (_evento.EventNotificationAlert.eventType == "audioexception")
            {
                VideoReview _videoReview = _evento.EventNotificationAlert.VideoReview;
            }
            //overSpeed    
            else if (_evento.EventNotificationAlert.eventType == "overSpeed")
            {
            }
            //highTempAlarm   
            else if (_evento.EventNotificationAlert.eventType == "highTempAlarm")
            {
            }
            //abnormalAcceleration
            else if (_evento.EventNotificationAlert.eventType == "abnormalAcceleration")
            {
            }
            //collision  
            else if (_evento.EventNotificationAlert.eventType == "collision")
            {
            }
            //rollover   
            else if (_evento.EventNotificationAlert.eventType == "rollover")
            {
            }
            //abnormalDriving   
            else if (_evento.EventNotificationAlert.eventType == "abnormalDriving")
            {
            }
            //GPSUpload   
            else if (_evento.EventNotificationAlert.eventType == "GPSUpload")
            {
            }
            //mobilePeopleCounting
            else if (_evento.EventNotificationAlert.eventType == "mobilePeopleCounting")
            {
            }
            //flowOverrun  
            else if (_evento.EventNotificationAlert.eventType == "flowOverrun")
            {
            }
            //ADAS  
            else if (_evento.EventNotificationAlert.eventType == "ADAS")
            {
            }
            //faceCapture  
            else if (_evento.EventNotificationAlert.eventType == "faceCapture")
            {
            }
            //active  
            else if (_evento.EventNotificationAlert.eventType == "active")
            {
            }
            //addressChange  
            else if (_evento.EventNotificationAlert.eventType == "addressChange")
            {
            }
            //heartBeat  
            else if (_evento.EventNotificationAlert.eventType == "heartBeat")
            {
            }

            // Wait blocks until the record call finishes, so an exception thrown there surfaces
            // here wrapped in an AggregateException.
            Task A = new Task(() =>
            {
                gateway_.add_evento_imagens(_dados_Device.id, _dados_Device.conta, _evento.EventNotificationAlert.eventType, _dados_Device.area.ToString(), _validador, _regiao, "0", "Imagens", "0");
            });

            A.Start();
            
            A.Wait();
        }
    }
}
