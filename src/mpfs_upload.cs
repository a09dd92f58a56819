/*
 * Drives the unit's web server over HTTP with basic credentials. mpfs_reflash finds an image file
 * under the current directory and streams it as a multipart POST, reporting progress through
 * OnProgressUpdate. The other two requests are plain GETs, one asking for a factory restore and
 * one probing the information page. Every request ends in RequestAccepted, which turns any failure
 * into a console message and false. Cancel and Clear_Cancel share one flag that the upload loop
 * reads between blocks.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace AC6000
{
    /// <summary>
    /// Uploads the unit's web pages (an MPFS image) over HTTP and restores the unit's settings
    /// once every controller has been reflashed.
    /// </summary>
    public class mpfs_upload
    {
        /// <summary>
        /// Static and shared by every instance; it picks the English or the German image name in
        /// mpfs_reflash.
        /// </summary>
        public static bool IS_english_bin;
        /// <summary>
        /// Only Clear_Cancel resets this flag, so it must be called after a cancel before another
        /// upload can run.
        /// </summary>
        private bool m_cancelling;
        public ControlWriter m_Console;

        public void Clear_Cancel()
        {
            m_cancelling = false;
        }

        public void Cancel()
        {
            m_cancelling = true;
        }

        /// <summary>
        /// percent runs from 0 to 100 over the image bytes sent, and bps is bytes per second since
        /// the body began.
        /// </summary>
        public delegate void ProgressUpdate(float percent, float bps);
        private ProgressUpdate m_ProgressUpdate;

        public ProgressUpdate OnProgressUpdate
        {
            get { return m_ProgressUpdate; }
            set { m_ProgressUpdate = value; }
        }

        public mpfs_upload(ControlWriter m_temp_console)
        {
            m_Console = m_temp_console;
        }

        private HttpWebRequest CreateRequest(string username, string password, string ip, string page, string method)
        {
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create("http://" + username + ":" + password + "@" + ip + page);
            webRequest.Credentials = new NetworkCredential(username, password);
            webRequest.Host = ip;
            webRequest.Method = method;
            webRequest.PreAuthenticate = true;
            return webRequest;
        }

        /// <summary>
        /// GetResponse throws for error statuses such as 401 or 404, so those print their message.
        /// Any non-200 success code gives false with no message.
        /// </summary>
        private bool RequestAccepted(HttpWebRequest webRequest)
        {
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse())
                {
                    return response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch (Exception ex)
            {
                m_Console.WriteLine(ex.Message);
                return false;
            }
        }

        #region "MPFS Upload"
        /// <summary>
        /// Posts the English or German image of the given version, found in the program's folder,
        /// to /mpfsupload as the one part of a multipart form. The body is written in blocks of
        /// 1024 bytes, reporting the percent sent, and a cancel stops it.
        /// </summary>
        public bool mpfs_reflash(string username, string password, string ip, string version)
        {
            // For example, version "1.0.1" with English selected gives "mpfs_img2 v1.0.1.bin".
            string image_name = (IS_english_bin ? "mpfs_img2 v" : "mpfs_img2_german v") + version + ".bin";
            FileInfo image = null;
            // The search covers all subfolders and matches by Contains, so the last matching file
            // in the listing wins.
            foreach (FileInfo file in new DirectoryInfo(Environment.CurrentDirectory).GetFiles("*.bin", SearchOption.AllDirectories))
            {
                if (file.Name.Contains(image_name))
                    image = file;
            }
            if (image == null)
            {
                m_Console.WriteLine("Web pages image not found: " + image_name);
                return false;
            }

            // The trailer closes the same boundary with two extra dashes, as multipart/form-data
            // requires.
            string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            byte[] header = Encoding.ASCII.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"i\"; filename=\"" + image.Name + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
            byte[] trailer = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
            HttpWebRequest webRequest = CreateRequest(username, password, ip, "/mpfsupload", "POST");
            webRequest.ContentType = "multipart/form-data; boundary=" + boundary;
            // This must equal the bytes actually written. For a 5000-byte image it is the header
            // length, plus 5000, plus the trailer length.
            webRequest.ContentLength = header.Length + image.Length + trailer.Length;

            try
            {
                DateTime startTime = DateTime.Now;
                using (Stream request_stream = webRequest.GetRequestStream())
                using (FileStream file_stream = image.OpenRead())
                {
                    request_stream.Write(header, 0, header.Length);
                    byte[] block = new byte[1024];
                    long sent = 0;
                    int count;
                    while ((count = file_stream.Read(block, 0, block.Length)) > 0)
                    {
                        // The flag is checked only before each block, so a cancel after the last
                        // block still sends the trailer.
                        if (m_cancelling)
                        {
                            webRequest.Abort();
                            m_Console.WriteLine("Canceled", ConsoleColor.Red);
                            return false;
                        }
                        request_stream.Write(block, 0, count);
                        sent += count;
                        double seconds = (DateTime.Now - startTime).TotalSeconds;
                        if (m_ProgressUpdate != null)
                            m_ProgressUpdate((float)sent / image.Length * 100, seconds > 0 ? (float)(sent / seconds) : 0);
                    }
                    request_stream.Write(trailer, 0, trailer.Length);
                }
            }
            catch (Exception ex)
            {
                m_Console.WriteLine(ex.Message);
                return false;
            }
            // The response is read only after the whole body has been written.
            return RequestAccepted(webRequest);
        }
        #endregion

        #region "Restore"
        /// <summary>
        /// The request is sent as a GET with a query string, and only a 200 answer counts as done.
        /// </summary>
        public bool restore_factory_except_networksettings(string username, string password, string ip)
        {
            return RequestAccepted(CreateRequest(username, password, ip, "/Control.htm?Restore_Factory=1", "GET"));
        }

        /// <summary>
        /// True once the unit serves its information page again after its reset.
        /// </summary>
        public bool flashing_complete(string username, string password, string ip)
        {
            // A refused connection or any error status prints its message and gives false rather
            // than throwing.
            return RequestAccepted(CreateRequest(username, password, ip, "/SystemInformation.htm", "GET"));
        }
        #endregion
    }
}
