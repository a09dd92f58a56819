// A plain stand-in for the AC6000 unit, a device that is not rebuilt here. It answers as the
// reflash program's code expects: the UI controller's UDP bootloader and CAN gateway on port 6234,
// and the unit's web server on port 80. It is not the unit's firmware.
//
// mono UnitStandIn.exe [address] [username] [password] [--no-web-pages] [--bootloader-only] [Part=x.y.z ...]
//   address          where it listens, 127.0.0.1 unless given
//   username         of the web server, admin unless given; the password likewise
//   --no-web-pages   /SystemInformation.htm answers 404 until an MPFS image has been uploaded
//   --bootloader-only  nothing listens on port 80
//   Part=x.y.z       a part's version on /SystemInformation.htm, 1.0.0 unless given; the parts are
//                    Network Handler, FPC, Power Electronics, Boost, Battery, Monitor-1 to
//                    Monitor-4 and Image Rev
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UnitStandIn
{
    public class Unit
    {
        const byte SOH = 0x01, EOT = 0x04, DLE = 0x10;
        const byte STATUS = 0x02, IMAGE_VALID = 0x07, LINE_BEGIN = 0x0D, LINE_END = 0x0E, IMAGE_WRITE = 0x0F, DATA = 0x10, CLEAR_ERRORS = 0x11;

        class CanController
        {
            public StringBuilder Line = new StringBuilder();
            public byte Status, Error;
            public bool ImageWritten;
        }

        private readonly string address, username, password;
        public bool NoWebPages, BootloaderOnly;
        public readonly Dictionary<string, string> Versions = new Dictionary<string, string>();
        /// <summary>The bootloader's flash by physical address; a byte not held is erased (0xFF).</summary>
        public readonly Dictionary<uint, byte> Flash = new Dictionary<uint, byte>();
        public byte[] UploadedImage;
        private uint base_address;
        private readonly Dictionary<int, CanController> controllers = new Dictionary<int, CanController>();
        private UdpClient udp;
        private HttpListener http;

        public Unit(string address, string username, string password)
        {
            this.address = address;
            this.username = username;
            this.password = password;
            foreach (string part in new[] { "Network Handler", "FPC", "Power Electronics", "Boost", "Battery", "Monitor-1", "Monitor-2", "Monitor-3", "Monitor-4", "Image Rev" })
                Versions[part] = "1.0.0";
        }

        public void Start()
        {
            udp = new UdpClient(new IPEndPoint(IPAddress.Parse(address), 6234));
            new Thread(ServeUdp) { IsBackground = true }.Start();
            if (BootloaderOnly)
                return;
            http = new HttpListener();
            http.Prefixes.Add("http://" + address + ":80/");
            http.Start();
            new Thread(ServeHttp) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            udp.Close();
            if (http != null)
                http.Close();
        }

        #region "UDP"
        public static ushort Crc(IList<byte> data, int length)
        {
            ushort crc = 0;
            for (int i = 0; i < length; i++)
            {
                crc ^= (ushort)(data[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            return crc;
        }

        /// <summary>The payload of a framed datagram, or null when its CRC is wrong.</summary>
        static List<byte> Unframe(byte[] datagram)
        {
            List<byte> payload = new List<byte>();
            bool escaped = false;
            foreach (byte b in datagram)
            {
                if (escaped) { payload.Add(b); escaped = false; }
                else if (b == DLE) escaped = true;
                else if (b == SOH) payload.Clear();
                else if (b == EOT) break;
                else payload.Add(b);
            }
            if (payload.Count < 3)
                return null;
            ushort crc = Crc(payload, payload.Count - 2);
            if (payload[payload.Count - 2] != (byte)crc || payload[payload.Count - 1] != (byte)(crc >> 8))
                return null;
            payload.RemoveRange(payload.Count - 2, 2);
            return payload;
        }

        static byte[] Frame(List<byte> payload)
        {
            ushort crc = Crc(payload, payload.Count);
            List<byte> frame = new List<byte> { SOH };
            foreach (byte b in payload.Concat(new[] { (byte)crc, (byte)(crc >> 8) }))
            {
                if (b == SOH || b == EOT || b == DLE)
                    frame.Add(DLE);
                frame.Add(b);
            }
            frame.Add(EOT);
            return frame.ToArray();
        }

        void ServeUdp()
        {
            try
            {
                while (true)
                {
                    IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                    List<byte> request = Unframe(udp.Receive(ref sender));
                    List<byte> answer = request == null ? null : Answer(request);
                    if (answer != null)
                    {
                        byte[] frame = Frame(answer);
                        udp.Send(frame, frame.Length, sender);
                    }
                }
            }
            catch (ObjectDisposedException) { }
            catch (SocketException) { }
        }

        List<byte> Answer(List<byte> p)
        {
            switch (p[0])
            {
                case 1: // READ_BOOT_INFO: bootloader version 1.0
                    return new List<byte> { 1, 1, 0 };
                case 2: // ERASE_FLASH
                    Flash.Clear();
                    base_address = 0;
                    return new List<byte> { 2 };
                case 3: // PROGRAM_FLASH: a run of decoded Intel HEX records
                    for (int i = 1; i + 4 < p.Count; i += 5 + p[i])
                    {
                        int length = p[i], type = p[i + 3];
                        uint offset = (uint)(p[i + 1] << 8 | p[i + 2]);
                        if (type == 0)
                            for (int k = 0; k < length; k++)
                                Flash[(base_address + offset + (uint)k) & 0x1FFFFFFF] = p[i + 4 + k];
                        else if (type == 2)
                            base_address = (uint)(p[i + 4] << 8 | p[i + 5]) << 4;
                        else if (type == 4)
                            base_address = (uint)(p[i + 4] << 8 | p[i + 5]) << 16;
                    }
                    return new List<byte> { 3 };
                case 4: // READ_CRC: start and length, little-endian
                    uint start = BitConverter.ToUInt32(p.ToArray(), 1) & 0x1FFFFFFF;
                    uint count = BitConverter.ToUInt32(p.ToArray(), 5);
                    byte[] image = new byte[count];
                    for (uint a = 0; a < count; a++)
                    {
                        byte value;
                        image[a] = Flash.TryGetValue(start + a, out value) ? value : (byte)0xFF;
                    }
                    ushort crc = Crc(image, image.Length);
                    return new List<byte> { 4, (byte)crc, (byte)(crc >> 8) };
                case 6: // RE_ROUTE: a CAN frame for the controller with that id
                    return Route(p);
                case 7: // DISCOVER
                    return new List<byte> { 7 };
                default: // JMP_TO_APP and anything else: no answer
                    return null;
            }
        }

        List<byte> Route(List<byte> p)
        {
            int id = p[1] << 8 | p[2], dlc = p[3];
            CanController can;
            if (!controllers.TryGetValue(id, out can))
                controllers[id] = can = new CanController();
            byte command = p[4];
            switch (command)
            {
                case LINE_BEGIN:
                    can.Line.Clear();
                    break;
                case DATA:
                    for (int k = 1; k < dlc; k++)
                        can.Line.Append((char)p[4 + k]);
                    break;
                case LINE_END:
                    can.Error = CheckLine(can.Line.ToString());
                    can.Status = (byte)(can.Error == 0 ? 0 : 2);
                    break;
                case CLEAR_ERRORS:
                    can.Status = can.Error = 0;
                    break;
                case IMAGE_WRITE:
                    can.ImageWritten = true;
                    break;
            }
            byte result = command == IMAGE_VALID ? (byte)(can.ImageWritten ? 1 : 0) : can.Status;
            return new List<byte> { 6, p[1], p[2], (byte)dlc, (byte)(command | 0x80), result, can.Error, 0, 0, 0, 0, 0 };
        }

        /// <summary>0 for a good Intel HEX line, 0x07 for a malformed one, 0x0A for a wrong checksum.</summary>
        static byte CheckLine(string line)
        {
            if (line.Length < 3 || line[0] != ':' || line.Length % 2 == 0)
                return 0x07;
            int sum = 0;
            for (int i = 1; i < line.Length; i += 2)
            {
                int value;
                if (!int.TryParse(line.Substring(i, 2), System.Globalization.NumberStyles.AllowHexSpecifier, null, out value))
                    return 0x07;
                sum += value;
            }
            return (byte)(sum % 256 == 0 ? 0 : 0x0A);
        }
        #endregion

        #region "HTTP"
        void ServeHttp()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = http.GetContext();
                    try
                    {
                        Serve(context.Request, context.Response);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                    context.Response.Close();
                }
            }
            catch (Exception) { }
        }

        void Serve(HttpListenerRequest request, HttpListenerResponse response)
        {
            MemoryStream body = new MemoryStream();
            request.InputStream.CopyTo(body);
            string page = request.Url.AbsolutePath;
            if (request.Headers["Authorization"] != "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(username + ":" + password)))
            {
                response.StatusCode = 401;
                response.AddHeader("WWW-Authenticate", "Basic realm=\"AC6000\"");
            }
            else if (page == "/SystemInformation.htm" && !(NoWebPages && UploadedImage == null))
            {
                StringBuilder html = new StringBuilder("<html><body><section>\n<h2>Software Version Information</h2>\n");
                foreach (KeyValuePair<string, string> part in Versions)
                    html.Append("<p>" + part.Key + "</p>\n<input type=\"text\" value=\"" + part.Value + "\" readonly>\n");
                byte[] text = Encoding.UTF8.GetBytes(html.Append("</section></body></html>\n").ToString());
                response.ContentType = "text/html";
                response.OutputStream.Write(text, 0, text.Length);
            }
            else if (page == "/Control.htm" && request.QueryString["System_Pwr"] == "0")
                Console.WriteLine("System turned off");
            else if (page == "/Control.htm" && request.QueryString["Restore_Factory"] == "1")
                Console.WriteLine("Settings restored to factory defaults, network settings kept");
            else if (page == "/mpfsupload" && request.HttpMethod == "POST")
            {
                byte[] file = FilePart(body.ToArray(), request.ContentType);
                if (file != null && file.Length > 0)
                {
                    UploadedImage = file;
                    Console.WriteLine("MPFS image of " + file.Length + " bytes uploaded");
                }
                else
                    response.StatusCode = 400;
            }
            else
                response.StatusCode = 404;
        }

        /// <summary>The content of the first part of a multipart/form-data body, or null.</summary>
        static byte[] FilePart(byte[] body, string content_type)
        {
            int at = content_type == null ? -1 : content_type.IndexOf("boundary=");
            if (at < 0)
                return null;
            byte[] boundary = Encoding.ASCII.GetBytes("\r\n--" + content_type.Substring(at + 9).Trim('"'));
            int start = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), 0);
            int end = start < 0 ? -1 : IndexOf(body, boundary, start + 4);
            return end < 0 ? null : body.Skip(start + 4).Take(end - start - 4).ToArray();
        }

        static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int k = 0;
                while (k < pattern.Length && data[i + k] == pattern[k])
                    k++;
                if (k == pattern.Length)
                    return i;
            }
            return -1;
        }
        #endregion

        static void Main(string[] args)
        {
            List<string> positional = args.Where(a => !a.StartsWith("--") && !a.Contains("=")).ToList();
            string address = positional.Count > 0 ? positional[0] : "127.0.0.1";
            Unit unit = new Unit(address,
                positional.Count > 1 ? positional[1] : "admin",
                positional.Count > 2 ? positional[2] : "admin");
            unit.NoWebPages = args.Contains("--no-web-pages");
            unit.BootloaderOnly = args.Contains("--bootloader-only");
            foreach (string version in args.Where(a => a.Contains("=")))
                unit.Versions[version.Substring(0, version.IndexOf('='))] = version.Substring(version.IndexOf('=') + 1);
            unit.Start();
            Console.WriteLine("AC6000 unit stand-in on " + address + (unit.BootloaderOnly ? ": UDP 6234 only" : ": UDP 6234, HTTP 80"));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
