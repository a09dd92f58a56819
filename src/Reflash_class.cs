/*
 * Reflashes a device's firmware from a hex image over UDP, either through its bootloader directly
 * (Ethernet_Client) or by relaying CAN frames through a gateway (CAN_Client, FMPHandler and the
 * FCP methods). Each request sets fields, has SendCommand build a CRC-protected, byte-stuffed
 * frame in TxPacket, sends it, receives one datagram into RxPacket and lets BuildRxFrame unstuff
 * and check it into RxData. Configure_reflash must run first to set address, port, device ID and
 * the MemoryStream copy of the image. Cancel sets a flag tested in the finally block after each
 * network attempt. All buffers and frame state are static, so every instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace AC6000
{

    public class Reflash_class
    {
        /// <summary>
        /// Command codes for the outer packet. SendCommand writes the chosen code as the first
        /// payload byte and switches on it to decide what follows. RE_ROUTE wraps a CAN frame for
        /// the gateway, and VerifyCANData expects the reply's first byte to echo it.
        /// </summary>
        public enum T_COMMANDS
        {
            READ_BOOT_INFO = 1,
            ERASE_FLASH = 2,
            PROGRAM_FLASH = 3,
            READ_CRC = 4,
            JMP_TO_APP = 5,
            RE_ROUTE = 6,
            DISCOVER = 7
        }

        /// <summary>
        /// Codes carried in the first data byte of a relayed CAN frame (CAN_Data[0]). VerifyCANData
        /// compares the reply's RxData[4], with its top bit masked off, against the code that was
        /// sent, so the reply may set bit 7 and still match.
        /// </summary>
        public enum FMP_COMMANDS
        {
            CONNECT = 0x00,
            DISCONNECT = 0x01,
            STATUS = 0x02,
            SERIAL_GET = 0x03,
            BOOT_VERSION_GET = 0x04,
            IMAGE_VERSION_GET = 0x05,
            IMAGE_NAME_GET = 0x06,
            IMAGE_VALID = 0x07,
            SERIAL_SET = 0x08,
            IMAGE_VERSION_SET = 0x09,
            IMAGE_NAME_SET = 0X0A,
            FLASH_BEGIN = 0X0B,
            FLASH_END = 0X0C,
            LINE_BEGIN = 0X0D, 
            LINE_END = 0X0E,
            IMAGE_WRITE = 0X0F,
            DATA = 0X10,
            CLEAR_ERRORS = 0X11,
            PING = 0X12,
        }


        /// <summary>
        /// Unstuffed outgoing payload: command byte, command body, then the 16-bit CRC low byte
        /// first. SendCommand clears it on every call, so nothing from an earlier, longer command
        /// is carried over.
        /// </summary>
        private static byte[] Buff = new byte[1000];
        /// <summary>
        /// Framed copy of Buff as it goes on the wire, starting with SOH, ending with EOT and with
        /// DLE inserted before reserved bytes; only the first TxPacketLen bytes are sent.
        /// </summary>
        private static byte[] TxPacket = new byte[1000];
        /// <summary>
        /// Unstuffed reply written by BuildRxFrame and read by position. Byte 0 echoes the command.
        /// In bootloader replies bytes 1 and 2 carry the version or the CRC low and high bytes. In
        /// relayed replies bytes 1 and 2 hold the CAN ID high byte first, byte 4 the FMP code, byte
        /// 5 a status, and byte 6 onward further data such as the error code DisplayError reads.
        /// </summary>
        private static byte[] RxData = new byte[255];
        /// <summary>
        /// Identifier of the relayed frame. Every FCP request copies Device_ID here before
        /// SendCommand writes it high byte first, and VerifyCANData demands that the reply carry
        /// the same value back in RxData[1..2].
        /// </summary>
        private static ushort CAN_ID = 0;
        /// <summary>
        /// Data bytes of the relayed frame. Each FCP request clears all eight and sets byte 0 to an
        /// FMP code, so any byte it leaves alone goes out as zero.
        /// </summary>
        private static byte[] CAN_Data = new byte[8];
        /// <summary>
        /// Scratch buffer holding decoded bytes as chars, one char per byte with values 0 to 255.
        /// Ethernet_Client gathers a batch of records in it for PROGRAM_FLASH, and VerifyFlash
        /// clears and refills it per line, so READ_CRC, which calls VerifyFlash, must not be built
        /// while a batch is pending.
        /// </summary>
        private static System.Text.StringBuilder sb = new System.Text.StringBuilder();
        /// <summary>
        /// Sixteen-entry lookup for CalculateCrc, which folds four bits of input at a time into a
        /// 16-bit value; the index is the top four bits of the running CRC XORed with the next
        /// input nibble.
        /// </summary>
        private static ushort[] crc_table = new ushort[16]   {

                0x0000 , 0x1021 , 0x2042  , 0x3063 , 0x4084 , 0x50A5,  0x60C6 , 0x70E7 ,
                0x8108 , 0x9129 , 0xA14A , 0xB16B , 0xC18C , 0xD1AD , 0xE1CE , 0xF1EF ,
                                                                               };

        /// <summary>
        /// Number of valid bytes in TxPacket, set by SendCommand and passed to every Send.
        /// </summary>
        private static ushort TxPacketLen;
        /// <summary>
        /// Write position in RxData. Being static it survives between BuildRxFrame calls; it
        /// returns to zero on an unescaped SOH or when the bounds check at the top of that loop
        /// trips.
        /// </summary>
        private static ushort RxDataLen;
        private static ushort RetryCount;
        /// <summary>
        /// Result flag of BuildRxFrame: true once a frame with a matching CRC and at least one
        /// payload byte has been unstuffed.
        /// </summary>
        private static bool RxFrameValid;
        private static byte LastSentCommand;
        private static ushort MaxRetry;
        private static ushort TxRetryDelay;
        /// <summary>
        /// Last datagram returned by UdpClient.Receive and the input that BuildRxFrame parses.
        /// </summary>
        private static byte[] RxPacket;

        /// <summary>
        /// Framing bytes: SOH opens a frame, EOT closes it, and DLE precedes any payload byte equal
        /// to one of the three so that the receiver stores it as data.
        /// </summary>
        const byte SOH = 0x01;
        const byte DLE = 0x10;
        const byte EOT = 0x04;



        /// <summary>
        /// Working state for VerifyFlash's parse: the fields of the current hex line, the extended
        /// address offsets that carry over to later lines, and the lowest and highest accepted data
        /// addresses. Data holds 255 bytes, the largest count a one-byte length field can give.
        /// </summary>
        public class T_HEX_RECORD
        {
            public byte RecDataLen;
            public UInt32 Address;
            public UInt32 MaxAddress;
            public UInt32 MinAddress;
            public byte RecType;
            public byte CheckSum;
            public UInt32 ExtSegAddress;
            public UInt32 ExtLinAddress;
            public byte[] Data = new byte[0xFF];
        }
        /// <summary>
        /// Record type values compared with the fourth decoded byte of each hex line. VerifyFlash
        /// switches on 0, 2 and 4; any other type, including 1, clears both extended offsets.
        /// </summary>
        public const int DATA_RECORD = 0;
        public const int END_OF_FILE_RECORD = 1;
        public const int EXT_SEG_ADRS_RECORD = 2;
        public const int EXT_LIN_ADRS_RECORD = 4;

        #region "Code Space"

        //  Over all code space
        public const UInt32 BOOT_SECTOR_BEGIN = 0x9FC00000; // start of boot space
        /// <summary>
        /// Base of VirtualFlash: a record at address A is stored at index A - APPLICATION_START, so
        /// 0x9D00A000 lands at index 0xA000.
        /// </summary>
        public const UInt32 APPLICATION_START = 0x9D000000; // Standard factory 0x9D000000; // start of programmable space 
        // Program Flash
        public const uint APP_FLASH_BASE_ADDRESS = 0x9D00A000; // Application base addresss
        /// <summary>
        /// Inclusive bounds for the data records VerifyFlash counts; a record whose address, with
        /// 0x80000000 set, falls outside them is skipped and does not affect StartAddress or
        /// ProgLen. The highest in-range byte sits at index 0x7FFFF of VirtualFlash.
        /// </summary>
        public const uint APP_FLASH_END_ADDRESS = 0x9D07FFFF;  // Program Flash addresss  end
        // Dev Configuration Register    
        public const uint DEV_CONFIG_REG_BASE_ADDRESS = 0x9FC02FF0; // Start of the write-once configuration registers.
        /// <summary>
        /// Inclusive range of addresses that VerifyFlash also skips.
        /// </summary>
        public const uint DEV_CONFIG_REG_END_ADDRESS = 0x9FC02FFF; // Last configuration register    

        #endregion
        public int count_Client = 0;
        /// <summary>
        /// Device address text from Configure_reflash; each attempt parses it with IPAddress.Parse,
        /// which throws FormatException for text that is not an address.
        /// </summary>
        public string IP_Address;
        /// <summary>
        /// Port_Number, Device_ID and File_Stream are static, so Configure_reflash on any instance
        /// changes them for all.
        /// </summary>
        public static int Port_Number;
        public static ushort Device_ID;
        /// <summary>
        /// MemoryStream copy of the hex image made by Configure_reflash. Each reader sets Position
        /// to 0 before reading, except FCPLineBegin, which starts wherever the stream was left.
        /// </summary>
        public static Stream File_Stream;
        /// <summary>
        /// Range computed by VerifyFlash and sent with READ_CRC: the 4-byte-aligned start of the
        /// accepted data and its length in bytes.
        /// </summary>
        static UInt32 StartAddress, ProgLen;
        /// <summary>
        /// Data length placed in the relayed frame header. SendCommand still sends all eight
        /// CAN_Data bytes, and the calls here use values from 1 to 8.
        /// </summary>
        static byte CAN_DLC;
        /// <summary>
        /// Send and receive timeout in milliseconds for the discovery, boot info, erase, verify and
        /// execution requests.
        /// </summary>
        public const int time_delay = 5000;
        /// <summary>
        /// Cancellation flag: Cancel sets it, Clear_Cancel resets it, and the finally block after
        /// each network attempt reads it.
        /// </summary>
        private bool m_cancelling;
        public ControlWriter m_Console;

       
        /// <summary>
        /// Timeout in milliseconds for relayed CAN requests and for the programming batches of
        /// Ethernet_Client.
        /// </summary>
        int UDP_Timeout_Delay = 2000;

        /// <summary>
        /// Resets the cancellation flag. Nothing else clears it, so after a cancel the retry loops
        /// throw after their first network attempt until this is called.
        /// </summary>
        public void Clear_Cancel()
        {
            m_cancelling = false;
        }

        /// <summary>
        /// Requests cancellation. The running transfer stops after the network attempt in progress,
        /// not at once.
        /// </summary>
        public void Cancel()
        {
            m_cancelling = true;
        }

        /// <summary>
        /// Reports and raises the cancellation. It is called from finally blocks, where a throw
        /// replaces any pending goto, continue or return, so the exception leaves the method
        /// whatever the attempt's outcome. FCPLineBegin differs: its outer catch turns the
        /// exception into a false return.
        /// </summary>
        public void Cancelled()
        {
            m_Console.WriteLine("Canceled", ConsoleColor.Red);
            throw new OperationCanceledException();
        }

        public bool Cancelling()
        {
            return m_cancelling;
        }

        /// <summary>
        /// Progress callback taking a percentage from 0 to 100; every call here passes 0 for bps.
        /// Ethernet_Client, FCPLineBegin and FCPDisconnect invoke it without a null check, so it
        /// must be assigned before they run.
        /// </summary>
        public delegate void ProgressUpdate(float percent, float bps);
        private ProgressUpdate m_ProgressUpdate;

        public ProgressUpdate OnProgressUpdate
        {
            get { return m_ProgressUpdate; }
            set { m_ProgressUpdate = value; }
        }

        /// <summary>
        /// Stores the output console; the connection settings come later from Configure_reflash.
        /// </summary>
        public Reflash_class(ControlWriter m_temp_console)
        {
            m_Console = m_temp_console;
        }

        #region "UI Discover"
        /// <summary>
        /// Sends one DISCOVER frame to port 6234 at the address in AC6000_Reflash.ipaddress, then
        /// reconnects the same socket to Port_Number and waits up to time_delay for a datagram. Any
        /// non-empty datagram counts as discovery, and its content is not parsed. A timeout raises
        /// SocketException, which the catch reports and turns into false.
        /// </summary>
        public bool UI_Discover()
        {
            count_Client++;
            Console.ForegroundColor = ConsoleColor.Cyan;
            m_Console.WriteLine("Trying to Discover the gateway...");
            UdpClient Client = new UdpClient();
            // Both timeouts apply to the socket's blocking calls; Receive throws SocketException
            // when time_delay passes without a datagram.
            Client.Client.SendTimeout = time_delay;
            Client.Client.ReceiveTimeout = time_delay;
            // The frame is built before any endpoint exists; TxPacket then holds SOH, the stuffed
            // DISCOVER byte and its CRC, and EOT.
            SendCommand((byte)Reflash_class.T_COMMANDS.DISCOVER, 3, 3);

            IPEndPoint discoverEndPoint = new IPEndPoint(IPAddress.Parse(AC6000_Reflash.ipaddress), 6234);
            IPEndPoint remoteEndPoint = new IPEndPoint(IPAddress.Parse(AC6000_Reflash.ipaddress), Port_Number);
            try
            {
                Client.Connect(discoverEndPoint);
                // EnableBroadcast lets the send go out when the configured address is a broadcast
                // address.
                Client.EnableBroadcast = true;
                Client.Send(TxPacket, TxPacketLen);
                RxPacket = null;
                // Connecting a UDP socket again changes its default peer, and Receive then takes
                // only datagrams from that address and port, so the reply must come from
                // Port_Number, not 6234.
                Client.Connect(remoteEndPoint);
                Client.EnableBroadcast = true;
                RxPacket = Client.Receive(ref remoteEndPoint);
                Client.Close();
                // A zero-length datagram is possible over UDP and is treated as no reply.
                if (RxPacket.Length != 0 )
                {
                    m_Console.WriteLine("Unit discovered");
                    return true;
                }    
                else
                {
                    m_Console.WriteLine("Unable to connect to unit");
                    // MessageBox.Show blocks the calling thread until the user closes it.
                    MessageBox.Show("Unable to connect to unit. Application will be closed", "AC6000", MessageBoxButtons.OK);
                    return false;
                }
            }
            catch (Exception ex)
            {
                Console.ForegroundColor = ConsoleColor.Red;
                m_Console.WriteLine("Connection Failed!" + ex);
                Client.Close();
                return false;
            }
        }
        #endregion

        #region "Reflash CAN Client"
        /// <summary>
        /// Gets a reply to READ_BOOT_INFO before handing over to FMPHandler. Each attempt uses a
        /// new UdpClient, and the first datagram received ends the loop without its content being
        /// checked. Returns 0 when every attempt fails, otherwise FMPHandler's result.
        /// </summary>
        public int CAN_Client()
        {
            UInt32 i;

            for (i = 0; i <= 20; i++)
            {
                // The loop runs with i from 0 to 20, but i == 20 returns at once, giving twenty
                // attempts, 0 through 19.
                if (i == 20)
                {
                    return 0;
                }
                
                m_Console.WriteLine("Trying to Connect...");

                UdpClient Client = new UdpClient();
                Client.Client.SendTimeout = time_delay;
                Client.Client.ReceiveTimeout = time_delay;
                SendCommand((byte)Reflash_class.T_COMMANDS.READ_BOOT_INFO, 3, 3);

                IPEndPoint remoteEndPoint = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);
                // Connect and Send are outside the try, so their exceptions leave the method
                // instead of using up an attempt; only Receive is retried.
                Client.Connect(remoteEndPoint);
                Client.Send(TxPacket, TxPacketLen);
                RxPacket = null;
                try
                {
                    RxPacket = Client.Receive(ref remoteEndPoint);
                    m_Console.WriteLine("Connection Succeed!");
                    Client.Close();
                    break;
                }
                catch (ObjectDisposedException)
                {
                    Client = new UdpClient();
                    Client.Client.SendTimeout = UDP_Timeout_Delay;
                    Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                    m_Console.WriteLine("UDP Client Null - CAN Client !");
                    // goto contin ends this attempt the same way continue would. The finally block
                    // runs first, so a pending cancel is raised even on the failure paths.
                    goto contin;
                }
                catch (SocketException)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("UDP Timeout - CAN Client !");
                    Client.Close();
                    goto contin;
                }
                catch (Exception ex)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("Connection Failed - CAN Client!");
                    m_Console.WriteLine(ex.ToString());
                    Client.Close();
                    goto contin;
                }
                finally
                {
                    // The finally also runs after a successful receive, so a cancel requested
                    // during the attempt stops the transfer before FMPHandler.
                    if (m_cancelling)
                        Cancelled();
                }
            contin:;
            }
            return FMPHandler();
        }
        #endregion

        #region "Reflash Ethernet Client"
        /// <summary>
        /// Reflashes over the direct bootloader protocol in five stages: READ_BOOT_INFO,
        /// ERASE_FLASH, PROGRAM_FLASH batches, READ_CRC with a local comparison, and JMP_TO_APP.
        /// Each stage allows five attempts and returns 0 when they run out; return 1 follows the
        /// execution request. One UdpClient is reused: failure paths close it, the next Connect
        /// then throws ObjectDisposedException, and that handler makes a new client and decrements
        /// the counter so the rebuild does not cost an attempt.
        /// </summary>
        public int Ethernet_Client()
        {
            UdpClient Client = new UdpClient();
            Client.Client.SendTimeout = time_delay;
            Client.Client.ReceiveTimeout = time_delay;
            IPEndPoint remoteEndPoint = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);
            // Progress is reset to zero at the start; the programming stage later reports the
            // stream position as a percentage.
            m_ProgressUpdate(0, 0);
            sb.Clear();
            File_Stream.Position = 0;

            UInt32 i;
            Boolean Err = false;

            // i == 5 returns before a sixth attempt, so each stage below gets five tries, with i
            // from 0 to 4.
            for (i = 0; i <= 5; i++)
            {
                if (i == 5)
                {
                    Client.Close();
                    return 0;
                }
                m_Console.WriteLine("Trying to Connect...");
                SendCommand((byte)Reflash_class.T_COMMANDS.READ_BOOT_INFO, 3, 3);
                RxPacket = null;
                try
                {
                    // Connect is inside the try here, so connecting a client closed by an earlier
                    // failure throws ObjectDisposedException into the first handler.
                    Client.Connect(remoteEndPoint);
                    Client.Send(TxPacket, TxPacketLen);
                    RxPacket = Client.Receive(ref remoteEndPoint);
                }
                catch (ObjectDisposedException)
                {
                    Client = new UdpClient();
                    Client.Client.SendTimeout = time_delay;
                    Client.Client.ReceiveTimeout = time_delay;
                    remoteEndPoint = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);
                    m_Console.WriteLine("UDP Client Null - read boot info !");
                    // i is unsigned. When it is 0, i-- wraps to uint.MaxValue and the loop's i++
                    // wraps it back to 0, so rebuilding the client does not count as an attempt.
                    // For i = 2, the next attempt is again numbered 2.
                    i--;
                    goto contin;
                }
                catch (SocketException)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("UDP Timeout - read boot info !");
                    Client.Close();
                    goto contin;
                }
                catch (Exception ex)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("Connection Failed! - read boot info");
                    m_Console.WriteLine(ex.ToString());
                    Client.Close();
                    goto contin;
                }
                finally
                {
                    if (m_cancelling)
                        Cancelled();
                }
                RxFrameValid = false;
                BuildRxFrame();
                if (RxFrameValid)
                {
                    m_Console.WriteLine("Device Connected!");
                    m_Console.WriteLine();
                    // Reply bytes 1 and 2 print as two decimal numbers joined by a dot; 1 and 4
                    // show as 1.4.
                    m_Console.WriteLine(" Bootloader Version: " + RxData[1] + "." + RxData[2]);
                    break;
                }
                else
                {
                    m_Console.WriteLine("Receive data is invalid");
                    // Closing here means the next attempt's Connect throws
                    // ObjectDisposedException, rebuilds the client and repeats without using up a
                    // try, so an invalid reply costs one attempt.
                    Client.Close();
                    goto contin;
                }
            contin:;
            }
            for (i = 0; i <= 5; i++)
            {
                if (i == 5)
                {
                    Client.Close();
                    return 0;
                }
                // The erase request carries only its command byte and CRC.
                SendCommand((byte)Reflash_class.T_COMMANDS.ERASE_FLASH, 3, 3);
                m_Console.WriteLine("Erase Command Trigered");
                m_Console.WriteLine();
                try
                {
                    Client.Connect(remoteEndPoint);
                    Client.Send(TxPacket, TxPacketLen);
                    // The erase reply is awaited for up to time_delay; an erase that takes longer
                    // ends in a SocketException and another attempt.
                    RxPacket = Client.Receive(ref remoteEndPoint);
                }
                catch (ObjectDisposedException)
                {
                    Client = new UdpClient();
                    Client.Client.SendTimeout = time_delay;
                    Client.Client.ReceiveTimeout = time_delay;
                    remoteEndPoint = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);
                    m_Console.WriteLine("UDP Client Null - Erase Command!");
                    i--;
                    goto contin;
                }
                catch (SocketException)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("UDP Timeout - Erase Command!");
                    Client.Close();
                    goto contin;
                }
                catch (Exception ex)
                {
                    m_Console.WriteLine("Connection Failed! - Erase Command");
                    m_Console.WriteLine(ex.ToString());
                    Client.Close();
                    goto contin;
                }
                finally
                {
                    if (m_cancelling)
                        Cancelled();
                }
                RxFrameValid = false;
                BuildRxFrame();
                // Any frame that passes the CRC check counts as a finished erase; its content is
                // not examined.
                if (RxFrameValid)
                {
                    m_Console.WriteLine("Erase Sucessfully!");
                    m_Console.WriteLine();
                    break;
                }
                else
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("Erase Failed!");
                    Client.Close();
                    goto contin;
                }

            contin:;
            }
            // Expected CRC from VerifyFlash, filled during verification.
            UInt32 CheckSumResult = 0;

            for (i = 0; i <= 5; i++)
            {
                if (i == 5)
                {
                    Client.Close();
                    return 0;
                }
                // Each attempt restarts from the first line of the image with an empty batch, so a
                // failed pass sends the whole file again.
                sb.Clear();
                File_Stream.Position = 0;
                m_Console.WriteLine("programming is Started...");
                // Programming batches use the shorter UDP_Timeout_Delay; the success branch below
                // restores time_delay for the later stages.
                Client.Client.SendTimeout = UDP_Timeout_Delay;
                Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                int Batch_Line_Count = 0;
                StreamReader _streamReader;
                try
                {
                    File_Stream.Position = 0;
                    // The reader is not disposed, since disposing a StreamReader closes its stream
                    // and READ_CRC must read File_Stream again.
                    _streamReader = new StreamReader(File_Stream);
                }
                catch (Exception ex)
                {
                    m_Console.WriteLine();
                    m_Console.WriteLine(ex.ToString());
                    Client.Close();
                    continue;
                }
                finally
                {
                    if (m_cancelling)
                        Cancelled();
                }
                {
                    String readLine;
                    do
                    {
                        readLine = _streamReader.ReadLine();

                        // The percentage comes from File_Stream.Position, which moves in whole
                        // reader-buffer steps rather than per line, so it can run ahead of the
                        // batches actually sent.
                        m_ProgressUpdate((float)File_Stream.Position / File_Stream.Length * 100, 0);

                        if (readLine != null)
                        {
                            // Drops the first character of the line and turns each following pair
                            // of hex digits into one char. A blank line makes Substring(1) throw
                            // ArgumentOutOfRangeException, which nothing in this method catches.
                            readLine = readLine.Substring(1);
                            Batch_Line_Count++;
                            // a <= Length - 2 takes only full pairs, so a trailing odd digit is
                            // ignored: "0A1" yields one char, 0x0A.
                            for (int a = 0; a <= readLine.Length - 2; a += 2)
                            {
                                sb.Append(Convert.ToChar(int.Parse(readLine.Substring(a, 2), System.Globalization.NumberStyles.HexNumber)));
                            }

                        }
                        if (Batch_Line_Count == 10 || readLine == null)
                        {
                            Batch_Line_Count = 0;
                            // SendCommand copies the batch from sb into the frame; sb is cleared
                            // only once the send loop below has finished.
                            SendCommand((byte)Reflash_class.T_COMMANDS.PROGRAM_FLASH, 3, 3);
                            UInt32 j;
                            // Up to five sends of this batch; j == 5 sets Err and stops.
                            for (j = 0; j <= 5; j++)
                            {
                                if (j == 5)
                                {
                                    Err = true;
                                    break;
                                }
                                try
                                {
                                    Client.Connect(remoteEndPoint);
                                    Client.Send(TxPacket, TxPacketLen);
                                    RxPacket = null;
                                    RxPacket = Client.Receive(ref remoteEndPoint);
                                    break;
                                }
                                catch (ObjectDisposedException)
                                {
                                    Client = new UdpClient();
                                    Client.Client.SendTimeout = UDP_Timeout_Delay;
                                    Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                                    remoteEndPoint = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);
                                    m_Console.WriteLine("UDP Client Null - Programming!");
                                    // Same wrap as for i: j-- at 0 gives uint.MaxValue and j++
                                    // brings it back, so the rebuild does not count against this
                                    // batch.
                                    j--;
                                    // This contin is the label at the end of the inner for loop,
                                    // not the outer one.
                                    goto contin;
                                }
                                catch (SocketException)
                                {
                                    Console.ForegroundColor = ConsoleColor.Red;
                                    m_Console.WriteLine("UDP Timeout - Programming!");
                                    Client.Close();
                                    goto contin;
                                }
                                catch (Exception ex)
                                {
                                    m_Console.WriteLine();
                                    m_Console.WriteLine(ex.ToString());
                                    Client.Close();
                                    goto contin;
                                }
                                finally
                                {
                                    if (m_cancelling)
                                        Cancelled();
                                }
                            contin:;
                            }
                            // Err stops reading the file; the !Err test below then skips the
                            // success branch, and the outer loop goes round again.
                            if (Err == true)
                            {
                                break;
                            }
                            // The batch is dropped once sent, whether or not the reply turns out
                            // valid.
                            sb.Clear();
                            RxFrameValid = false;
                            BuildRxFrame();
                            if (RxFrameValid)
                            {
                                Err = false;
                            }
                            else
                            {
                                Console.ForegroundColor = ConsoleColor.Red;
                                m_Console.WriteLine("Programming line Failed!");
                                Client.Close();
                                Err = true;
                                break;
                            }
                        }
                    } while (readLine != null);
                }
                // Only a pass that reaches the end of the file without setting Err ends this
                // stage.
                if (!Err)
                {
                    m_Console.WriteLine(" \nProgram is Completed!");
                    Client.Client.SendTimeout = time_delay;
                    Client.Client.ReceiveTimeout = time_delay;
                    break;
                }
            }

            for (i = 0; i <= 5; i++)
            {
                if (i == 5)
                {
                    Client.Close();
                    return 0;
                }
                m_Console.WriteLine("program Verification is Started...");
                try
                {
                    Client.Connect(remoteEndPoint);
                    // SendCommand calls VerifyFlash to fill StartAddress, ProgLen and the CRC it
                    // appends, so this one line rereads and decodes the entire image.
                    SendCommand((byte)Reflash_class.T_COMMANDS.READ_CRC, 3, 3);
                    Client.Send(TxPacket, TxPacketLen);
                    RxPacket = null;
                    RxPacket = Client.Receive(ref remoteEndPoint);
                }
                catch (ObjectDisposedException)
                {
                    Client = new UdpClient();
                    Client.Client.SendTimeout = time_delay;
                    Client.Client.ReceiveTimeout = time_delay;
                    remoteEndPoint = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);
                    m_Console.WriteLine("UDP Client Null - Verify!");
                    i--;
                    goto contin;
                }
                catch (SocketException)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("UDP Timeout - Verify!");
                    Client.Close();
                    goto contin;
                }
                catch (Exception ex)
                {
                    m_Console.WriteLine();
                    m_Console.WriteLine(ex.ToString());
                    Client.Close();
                    goto contin;
                }
                finally
                {
                    if (m_cancelling)
                        Cancelled();
                }
                RxFrameValid = false;
                BuildRxFrame();
                if (RxFrameValid)
                {
                    // VerifyFlash runs a second time for the expected value. Reply byte 1 must
                    // equal its low byte and byte 2 its high byte: 0x1234 needs 0x34 and 0x12.
                    CheckSumResult = VerifyFlash();
                    if (RxData[1] == (CheckSumResult & 0xFF) && RxData[2] == ((CheckSumResult >> 8) & 0xFF))
                    {
                        m_Console.WriteLine(" \nProgram Verification is Sucessfull!");
                        m_Console.WriteLine("Expected: " + String.Format("{0:X}", CheckSumResult));
                        m_Console.WriteLine("Received: " + String.Format("{0:X}", RxData[2]) + String.Format("{0:X}", RxData[1]));
                        m_Console.WriteLine();
                        break;
                    }
                    else
                    {
                        Console.ForegroundColor = ConsoleColor.Red;
                        m_Console.WriteLine("Program Verification Checksum Failed!");
                        m_Console.WriteLine("Expected: " + String.Format("{0:X}", CheckSumResult));
                        m_Console.WriteLine("Received: " + String.Format("{0:X}", RxData[2]) + String.Format("{0:X}", RxData[1]));
                        Client.Close();
                        goto contin;
                    }
                }
                else
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("Program Verification Failed !");
                    Client.Close();
                    goto contin;
                }

            contin:;
            }
            // Requests the jump to the application. No reply is read: once Send returns, the
            // method closes the client and returns 1.
            for (i = 0; i <= 5; i++)
            {
                if (i == 5)
                {
                    Client.Close();
                    return 0;
                }
                m_Console.WriteLine("Requesting Execution.");
                try
                {
                    Client.Connect(remoteEndPoint);
                    SendCommand((byte)Reflash_class.T_COMMANDS.JMP_TO_APP, 3, 3);
                    // The endpoint is rebuilt and connected again right after SendCommand; it
                    // names the same address and port as before.
                    remoteEndPoint = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);
                    Client.Connect(remoteEndPoint);
                    Client.Send(TxPacket, TxPacketLen);
                }
                catch (ObjectDisposedException)
                {
                    Client = new UdpClient();
                    Client.Client.SendTimeout = time_delay;
                    Client.Client.ReceiveTimeout = time_delay;
                    remoteEndPoint = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);
                    m_Console.WriteLine("UDP Client Null - Execution!");
                    i--;
                    goto contin;
                }
                catch (SocketException)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("UDP Timeout - Execution!");
                    Client.Close();
                    goto contin;
                }
                catch (Exception ex)
                {
                    m_Console.WriteLine();
                    m_Console.WriteLine(ex.ToString());
                    Client.Close();
                    goto contin;
                }
                finally
                {
                    if (m_cancelling)
                        Cancelled();
                }
                // Success path of the execution stage; the contin label below is reached only
                // through goto.
                Client.Close();
                return 1;
            contin:;
            }
            Client.Close();
            return 1;
        }
        #endregion

        #region "FCP"
        /// <summary>
        /// Opens the relayed session with CONNECT, DLC 1. Every FCP request method shares this
        /// shape: a new UdpClient per attempt with UDP_Timeout_Delay, a RE_ROUTE frame built from
        /// Device_ID, CAN_DLC and CAN_Data, one send and receive, then BuildRxFrame and
        /// VerifyCANData on the reply. Returns true on the first reply that passes both, false
        /// after five attempts.
        /// </summary>
        public bool FCPConnection()
        {

            UInt32 i = 0;
            while (i < 5)
            {

                UdpClient Client = new UdpClient();
                Client.Client.SendTimeout = UDP_Timeout_Delay;
                Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                CAN_ID = Device_ID;
                CAN_DLC = 1;

                Array.Clear(CAN_Data, 0, 8);
                CAN_Data[0] = (byte)Reflash_class.FMP_COMMANDS.CONNECT;

                SendCommand((byte)Reflash_class.T_COMMANDS.RE_ROUTE, 3, 3);

                IPEndPoint Remote_Point = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);

                // Connect and Send sit outside the try, so only Receive failures are retried;
                // other exceptions leave the method.
                Client.Connect(Remote_Point);
                Client.Send(TxPacket, TxPacketLen);
                RxPacket = null;
                try
                {
                    RxPacket = Client.Receive(ref Remote_Point);
                    // goto contin skips the handlers. The finally block still runs before the
                    // jump, so a cancel is raised here too.
                    goto contin;
                }
                catch (ObjectDisposedException)
                {
                    Client = new UdpClient();
                    Client.Client.SendTimeout = UDP_Timeout_Delay;
                    Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                    m_Console.WriteLine("UDP Client Null - connection !");
                    goto cont;
                }
                catch (SocketException)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("UDP Timeout - connection !");
                    Client.Close();
                    goto cont;
                }
                catch (Exception ex)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("CAN Device Connection Failed - connection !");
                    m_Console.WriteLine(ex.ToString());
                    Client.Close();
                    goto cont;
                }
                finally
                {
                    if (m_cancelling)
                        Cancelled();
                }
            // Each attempt's client is closed whether the reply is then accepted or not.
            contin:
                Client.Close();
                RxFrameValid = false;

                BuildRxFrame();

                // VerifyCANData ties the reply to this request: the same CAN ID, the RE_ROUTE echo
                // and the CONNECT code.
                if (RxFrameValid && VerifyCANData())
                {
                    m_Console.WriteLine("CAN Device Connected !");
                    return true;
                }
                else
                {
                    m_Console.WriteLine("CAN Device Connection Failed !");
                    goto cont;
                }
            cont:
                i++;
            }
            return false;
        }

        /// <summary>
        /// Queries STATUS with DLC 3 and accepts only a ready status, RxData[5] == 0. A valid reply
        /// that is not ready, or an invalid reply, leads to FCPClearErrors and another attempt;
        /// receive failures skip the clear. Display controls only the ready messages and
        /// DisplayError, since DisplayStatus prints busy, error and fault states regardless.
        /// Returns false after five attempts.
        /// </summary>
        public bool FCPStatus(bool Display)
        {
            UInt32 i = 0;
            while (i < 5)
            {
                UdpClient Client = new UdpClient();
                Client.Client.SendTimeout = UDP_Timeout_Delay;
                Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                CAN_ID = Device_ID;
                CAN_DLC = 3;

                Array.Clear(CAN_Data, 0, 8);
                CAN_Data[0] = (byte)Reflash_class.FMP_COMMANDS.STATUS;

                SendCommand((byte)Reflash_class.T_COMMANDS.RE_ROUTE, 3, 3);

                IPEndPoint Remote_Point = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);

                RxPacket = null;
                try
                {
                    Client.Connect(Remote_Point);
                    Client.Send(TxPacket, TxPacketLen);
                    RxPacket = Client.Receive(ref Remote_Point);
                    goto contin;
                }
                catch (ObjectDisposedException)
                {
                    Client = new UdpClient();
                    Client.Client.SendTimeout = UDP_Timeout_Delay;
                    Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                    m_Console.WriteLine("UDP Client Null - status !");
                    goto cont;
                }
                catch (SocketException)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("UDP Timeout - status !");
                    Client.Close();
                    goto cont;
                }
                catch (Exception ex)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("CAN Device Connection Failed - status !");
                    m_Console.WriteLine(ex.ToString());
                    Client.Close();
                    goto cont;
                }
                finally
                {
                    if (m_cancelling)
                        Cancelled();
                }
            contin:
                Client.Close();
                RxFrameValid = false;

                BuildRxFrame();

                if (RxFrameValid && VerifyCANData())
                {
                    // DisplayStatus reads RxData[5] from the reply just parsed, so it must come
                    // after BuildRxFrame.
                    bool Ready = DisplayStatus(Display);
                    if (Display && !Ready)
                        DisplayError();

                    if (Ready)
                    {
                        if (Display)
                            m_Console.WriteLine("CAN Device ready !");
                        return true;
                    }
                }
                m_Console.WriteLine("CAN Device not ready !");
                // FCPClearErrors runs its own attempts and overwrites CAN_Data, TxPacket and
                // RxData; the next pass rebuilds them before sending. Its result is not used.
                FCPClearErrors();
            cont:
                i++;
            }
            return false;
        }

        /// <summary>
        /// Sends CLEAR_ERRORS with DLC 1 and returns true on the first valid, matching reply, false
        /// after five attempts. FCPStatus and FCPLineBegin call it to recover from a not-ready
        /// status.
        /// </summary>
        public bool FCPClearErrors()
        {
            UInt32 i = 0;
            while (i < 5)
            {
                UdpClient Client = new UdpClient();
                Client.Client.SendTimeout = UDP_Timeout_Delay;
                Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                CAN_ID = Device_ID;
                CAN_DLC = 1;

                Array.Clear(CAN_Data, 0, 8);
                CAN_Data[0] = (byte)Reflash_class.FMP_COMMANDS.CLEAR_ERRORS;

                SendCommand((byte)Reflash_class.T_COMMANDS.RE_ROUTE, 3, 3);

                IPEndPoint Remote_Point = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);

                RxPacket = null;
                try
                {
                    Client.Connect(Remote_Point);
                    Client.Send(TxPacket, TxPacketLen);
                    RxPacket = Client.Receive(ref Remote_Point);
                    goto contin;
                }
                catch (ObjectDisposedException)
                {
                    Client = new UdpClient();
                    Client.Client.SendTimeout = UDP_Timeout_Delay;
                    Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                    m_Console.WriteLine("UDP Client Null - connection !");
                    goto con;
                }
                catch (SocketException)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("UDP Timeout - clear errors!");
                    Client.Close();
                    goto con;
                }
                catch (Exception ex)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("CAN Device Connection Failed - clear errors!");
                    m_Console.WriteLine(ex.ToString());
                    Client.Close();
                    goto con;
                }
                finally
                {
                    if (m_cancelling)
                        Cancelled();
                }
            contin:
                Client.Close();
                RxFrameValid = false;

                BuildRxFrame();

                if (RxFrameValid && VerifyCANData())
                {
                    m_Console.WriteLine("Clear errors Command Given");
                    return true;
                }
                else
                {
                    m_Console.WriteLine("Connection Failed !");
                    goto con;
                }
            con:
                i++;
            }
            return false;
        }

        /// <summary>
        /// Queries STATUS like FCPStatus, but a valid reply settles the result: a not-ready status
        /// prints the error from RxData[6] and returns false at once, without clearing or retrying.
        /// Only transport failures and invalid replies use another of the five attempts.
        /// DisplayError is printed whether or not Display is set.
        /// </summary>
        public bool FCPStatusCheck(bool Display)
        {
            UInt32 i = 0;
            while (i < 5)
            {
                UdpClient Client = new UdpClient();
                Client.Client.SendTimeout = UDP_Timeout_Delay;
                Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                CAN_ID = Device_ID;
                CAN_DLC = 3;

                Array.Clear(CAN_Data, 0, 8);
                CAN_Data[0] = (byte)Reflash_class.FMP_COMMANDS.STATUS;

                SendCommand((byte)Reflash_class.T_COMMANDS.RE_ROUTE, 3, 3);

                IPEndPoint Remote_Point = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);

                RxPacket = null;
                try
                {
                    Client.Connect(Remote_Point);
                    Client.Send(TxPacket, TxPacketLen);
                    RxPacket = Client.Receive(ref Remote_Point);
                    goto contin;
                }
                catch (ObjectDisposedException)
                {
                    Client = new UdpClient();
                    Client.Client.SendTimeout = UDP_Timeout_Delay;
                    Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                    m_Console.WriteLine("UDP Client Null - status check!");
                    goto cont;
                }
                catch (SocketException)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("UDP Timeout - status check!");
                    Client.Close();
                    goto cont;
                }
                catch (Exception ex)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("CAN Device Connection Failed - status check!");
                    m_Console.WriteLine(ex.ToString());
                    Client.Close();
                    goto cont;
                }
                finally
                {
                    if (m_cancelling)
                        Cancelled();
                }
            contin:
                Client.Close();
                RxFrameValid = false;

                BuildRxFrame();

                if (RxFrameValid && VerifyCANData())
                {
                    bool Ready = DisplayStatus(Display);
                    if (!Ready)
                        DisplayError();

                    if (Ready)
                    {
                        if (Display)
                            m_Console.WriteLine("CAN Device ready - status check!");
                        return true;
                    }
                    else
                        return false;
                }
                else
                {
                    m_Console.WriteLine("CAN Device not ready - status check!");
                    goto cont;
                }
            cont:
                i++;
            }
            return false;
        }

        /// <summary>
        /// Asks whether an image is present (IMAGE_VALID, DLC 1) and prints the answer taken from
        /// RxData[5]. The return value reports only that a matching reply arrived; an absent image
        /// still returns true.
        /// </summary>
        public bool FCPImageValid()
        {

            UInt32 i = 0;
            while (i < 5)
            {
                UdpClient Client = new UdpClient();
                Client.Client.SendTimeout = UDP_Timeout_Delay;
                Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                CAN_ID = Device_ID;
                CAN_DLC = 1;

                Array.Clear(CAN_Data, 0, 8);
                CAN_Data[0] = (byte)Reflash_class.FMP_COMMANDS.IMAGE_VALID;

                SendCommand((byte)Reflash_class.T_COMMANDS.RE_ROUTE, 3, 3);

                IPEndPoint Remote_Point = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);
                RxPacket = null;
                try
                {
                    Client.Connect(Remote_Point);
                    Client.Send(TxPacket, TxPacketLen);
                    RxPacket = Client.Receive(ref Remote_Point);
                    goto contin;
                }
                catch (ObjectDisposedException)
                {
                    Client = new UdpClient();
                    Client.Client.SendTimeout = UDP_Timeout_Delay;
                    Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                    m_Console.WriteLine("UDP Client Null - Img Valid !");
                    goto con;
                }
                catch (SocketException)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("UDP Timeout - Img Valid !");
                    Client.Close();
                    goto con;
                }
                catch (Exception ex)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("CAN Device Connection Failed! - Img Valid");
                    m_Console.WriteLine(ex.ToString());
                    Client.Close();
                    goto con;
                }
                finally
                {
                    if (m_cancelling)
                        Cancelled();
                }
            contin:
                Client.Close();
                RxFrameValid = false;

                BuildRxFrame();

                if (RxFrameValid && VerifyCANData())
                {
                    // Zero in RxData[5] prints False; any other value prints True.
                    if (RxData[5] == 0)
                    {
                        m_Console.WriteLine("Image Available: False");
                    }
                    else
                    {
                        m_Console.WriteLine("Image Available: True");
                    }
                    return true;
                }
                else
                {
                    m_Console.WriteLine("Connection Failed !");
                    goto con;
                }
            con:
                i++;
            }
            return false;
        }


        /// <summary>
        /// Sends IMAGE_VERSION_GET with DLC 4 and returns true on a matching reply; the reply's
        /// content is neither printed nor stored.
        /// </summary>
        public bool FCPImageVersionNum()
        {
            UInt32 i = 0;
            while (i < 5)
            {

                UdpClient Client = new UdpClient();
                Client.Client.SendTimeout = UDP_Timeout_Delay;
                Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                CAN_ID = Device_ID;
                CAN_DLC = 4;

                Array.Clear(CAN_Data, 0, 8);
                CAN_Data[0] = (byte)Reflash_class.FMP_COMMANDS.IMAGE_VERSION_GET;

                SendCommand((byte)Reflash_class.T_COMMANDS.RE_ROUTE, 3, 3);

                IPEndPoint Remote_Point = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);
                RxPacket = null;
                try
                {
                    Client.Connect(Remote_Point);
                    Client.Send(TxPacket, TxPacketLen);
                    RxPacket = Client.Receive(ref Remote_Point);
                    goto contin;
                }
                catch (ObjectDisposedException)
                {
                    Client = new UdpClient();
                    Client.Client.SendTimeout = UDP_Timeout_Delay;
                    Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                    m_Console.WriteLine("UDP Client Null - Img Version Number !");
                    goto con;
                }
                catch (SocketException)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("UDP Timeout - Img Version Number !");
                    Client.Close();
                    goto con;
                }
                catch (Exception ex)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("CAN Device Connection Failed - Img Version Number !");
                    m_Console.WriteLine(ex.ToString());
                    Client.Close();
                    goto con;
                }
                finally
                {
                    if (m_cancelling)
                        Cancelled();
                }
            contin:
                Client.Close();
                RxFrameValid = false;

                BuildRxFrame();

                if (RxFrameValid && VerifyCANData())
                {
                    return true;
                }
                else
                {
                    m_Console.WriteLine("Connection Failed !");
                    goto con;
                }
            con:
                i++;
            }
            return false;
        }


        /// <summary>
        /// Reads the image name one character per request, for indexes 0 to 12 placed in
        /// CAN_Data[1], and writes each character to the process console. One UdpClient serves all
        /// requests. Each index gets up to five attempts; a frame that fails its CRC check moves on
        /// to the next index at once, and an index whose attempts run out prints nothing. Returns
        /// true whenever it finishes.
        /// </summary>
        public bool FCPImageName()
        {

            // After a timeout closes this client, the next attempt's Connect throws
            // ObjectDisposedException and that handler makes a new one, so one timeout uses two of
            // the index's five attempts.
            UdpClient Client = new UdpClient();
            Client.Client.SendTimeout = UDP_Timeout_Delay;
            Client.Client.ReceiveTimeout = UDP_Timeout_Delay;

            Console.Write("Image Name :");

            CAN_ID = Device_ID;
            // CAN_DLC stays 8 for all thirteen requests, since it is set once outside the loops.
            CAN_DLC = 8;

            for (byte j = 0; j < 13; j++)
            {
                UInt32 i = 0;
                while (i < 5)
                {

                    Array.Clear(CAN_Data, 0, 8);
                    CAN_Data[0] = (byte)Reflash_class.FMP_COMMANDS.IMAGE_NAME_GET;
                    CAN_Data[1] = j;

                    SendCommand((byte)Reflash_class.T_COMMANDS.RE_ROUTE, 3, 3);

                    IPEndPoint Remote_Point = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);
                    RxPacket = null;
                    try
                    {
                        Client.Connect(Remote_Point);
                        Client.Send(TxPacket, TxPacketLen);
                        RxPacket = Client.Receive(ref Remote_Point);
                        goto contin;
                    }
                    catch (ObjectDisposedException)
                    {
                        Client = new UdpClient();
                        Client.Client.SendTimeout = UDP_Timeout_Delay;
                        Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                        m_Console.WriteLine("UDP Client Null - image name !");
                        goto con;
                    }
                    catch (SocketException)
                    {
                        Console.ForegroundColor = ConsoleColor.Red;
                        m_Console.WriteLine("UDP Timeout - image name !");
                        Client.Close();
                        goto con;
                    }
                    catch (Exception ex)
                    {
                        Console.ForegroundColor = ConsoleColor.Red;
                        m_Console.WriteLine("CAN Device Connection Failed - image name !");
                        m_Console.WriteLine(ex.ToString());
                        Client.Close();
                        goto con;
                    }
                    finally
                    {
                        if (m_cancelling)
                            Cancelled();
                    }
                // Unlike the other FCP methods the client is not closed here, since the next index
                // reuses it.
                contin:
                    RxFrameValid = false;

                    BuildRxFrame();

                    // An invalid frame breaks out of the retry loop, so that index is skipped
                    // rather than requested again.
                    if (!RxFrameValid)
                        break;

                    if (VerifyCANData())
                    {
                        // Adds up six reply bytes as integers; the sum is the character.
                        Char symbol = (char)(RxData[6] + RxData[7] + RxData[8] + RxData[9] + RxData[10] + RxData[11]);
                        // Console.Write goes to the process console, not to m_Console.
                        Console.Write(symbol);

                        break;
                    }
                    else
                    {
                        m_Console.WriteLine("Connection Failed !");
                        goto con;
                    }

                con:
                    i++;
                }
            }
            Client.Close();
            return true;
        }


        /// <summary>
        /// Sends SERIAL_GET with DLC 5 and returns true on a matching reply, whose content is not
        /// used.
        /// </summary>
        public bool FCPSerialNum()
        {
            UInt32 i = 0;
            while (i < 5)
            {
                UdpClient Client = new UdpClient();
                Client.Client.SendTimeout = UDP_Timeout_Delay;
                Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                CAN_ID = Device_ID;
                CAN_DLC = 5;

                Array.Clear(CAN_Data, 0, 8);
                CAN_Data[0] = (byte)Reflash_class.FMP_COMMANDS.SERIAL_GET;

                SendCommand((byte)Reflash_class.T_COMMANDS.RE_ROUTE, 3, 3);

                IPEndPoint Remote_Point = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);
                RxPacket = null;
                try
                {
                    Client.Connect(Remote_Point);
                    Client.Send(TxPacket, TxPacketLen);
                    RxPacket = Client.Receive(ref Remote_Point);
                    goto contin;
                }
                catch (ObjectDisposedException)
                {
                    Client = new UdpClient();
                    Client.Client.SendTimeout = UDP_Timeout_Delay;
                    Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                    m_Console.WriteLine("UDP Client Null - serial number !");
                    goto con;
                }
                catch (SocketException)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("UDP Timeout - serial number !");
                    Client.Close();
                    goto con;
                }
                catch (Exception ex)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("CAN Device Connection Failed - serial number !");
                    m_Console.WriteLine(ex.ToString());
                    Client.Close();
                    goto con;
                }
                finally
                {
                    if (m_cancelling)
                        Cancelled();
                }
            contin:
                Client.Close();
                RxFrameValid = false;

                BuildRxFrame();

                if (RxFrameValid && VerifyCANData())
                {
                    return true;
                }
                else
                {
                    m_Console.WriteLine("Connection Failed !");
                    goto con;
                }
             con:
                i++;
            }
            return false;
        }


        /// <summary>
        /// Sends FLASH_BEGIN with DLC 1 and prints the start message on every attempt. A reply that
        /// fails validation falls through to the next attempt without a message; returns false
        /// after five.
        /// </summary>
        public bool FCPFlashBegin()
        {

            UInt32 i = 0;
            while (i < 5)
            {
                UdpClient Client = new UdpClient();
                Client.Client.SendTimeout = UDP_Timeout_Delay;
                Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                m_Console.WriteLine("Programing Started...");

                CAN_ID = Device_ID;
                CAN_DLC = 1;

                Array.Clear(CAN_Data, 0, 8);
                CAN_Data[0] = (byte)Reflash_class.FMP_COMMANDS.FLASH_BEGIN;

                SendCommand((byte)Reflash_class.T_COMMANDS.RE_ROUTE, 3, 3);

                IPEndPoint Remote_Point = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);
                RxPacket = null;
                try
                {
                    Client.Connect(Remote_Point);
                    Client.Send(TxPacket, TxPacketLen);
                    RxPacket = Client.Receive(ref Remote_Point);
                    goto contin;
                }
                catch (ObjectDisposedException)
                {
                    Client = new UdpClient();
                    Client.Client.SendTimeout = UDP_Timeout_Delay;
                    Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                    m_Console.WriteLine("UDP Client Null - Flash Begin !");
                    goto con;
                }
                catch (SocketException)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("UDP Timeout - Flash Begin !");
                    Client.Close();
                    goto con;
                }
                catch (Exception ex)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("CAN Device Connection Failed - Flash Begin !");
                    m_Console.WriteLine(ex.ToString());
                    Client.Close();
                    goto con;
                }
                finally
                {
                    if (m_cancelling)
                        Cancelled();
                }
            contin:
                Client.Close();
                RxFrameValid = false;

                BuildRxFrame();


                if (RxFrameValid && VerifyCANData())
                {
                    return true;
                }
            con:
                i++;
            }
            return false;
        }

        /// <summary>
        /// Sends each line of File_Stream to the device as its raw text characters, the first one
        /// included: LINE_BEGIN, the characters seven at a time in DATA frames, LINE_END, then
        /// FCPStatusCheck. A line gets up to ten attempts, and any failure starts it over from
        /// LINE_BEGIN. Returns true after the last line, and false when a line runs out of
        /// attempts, when status recovery fails, or when any exception, cancellation included,
        /// reaches the outer catch.
        /// </summary>
        public bool FCPLineBegin()
        {

            int j = 0;
            UdpClient Client = new UdpClient();
            // The first client waits one second; clients rebuilt in the handlers use
            // UDP_Timeout_Delay instead.
            Client.Client.SendTimeout = 1000;
            Client.Client.ReceiveTimeout = 1000;
            try
            {
                // Disposing the reader at the end closes File_Stream, so it cannot be read again
                // until Configure_reflash makes a new copy. Reading starts at the current
                // Position, which nothing here resets.
                using (StreamReader _streamReader = new StreamReader(File_Stream))
                {
                    String readLine;
                    int file_len_counter = 0;
                    bool line_err = false;
                    while ((readLine = _streamReader.ReadLine()) != null)
                    {
                        // k runs from 0 to 10, but k == 10 returns false, giving ten attempts per
                        // line; retries from k = 1 on are announced.
                        for (UInt32 k = 0; k <= 10; k++)
                        {
                            // line_err marks a failed DATA exchange and is cleared at the start of
                            // each attempt.
                            line_err = false;
                            if (k != 0)
                            {
                                m_Console.WriteLine("Retry Count: " + k);
                            }

                            if (k == 10)
                            {
                                m_Console.WriteLine("Write Line Error Count Exceeded");
                                return false;
                            }


                            CAN_ID = Device_ID;
                            CAN_DLC = 1;

                            Array.Clear(CAN_Data, 0, 8);
                            CAN_Data[0] = (byte)Reflash_class.FMP_COMMANDS.LINE_BEGIN;

                            SendCommand((byte)Reflash_class.T_COMMANDS.RE_ROUTE, 3, 3);

                            IPEndPoint Remote_Point = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);
                            try
                            {
                                // The DATA and LINE_END sends below do not connect again; they use
                                // this connection and Remote_Point.
                                Client.Connect(Remote_Point);
                                Client.Send(TxPacket, TxPacketLen);
                                RxPacket = null;
                                RxPacket = Client.Receive(ref Remote_Point);
                            }
                            catch (ObjectDisposedException)
                            {
                                Client = new UdpClient();
                                Client.Client.SendTimeout = UDP_Timeout_Delay;
                                Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                                m_Console.WriteLine("UDP Client Null - begin line!");
                                // continue moves to the next k, so every failure below costs one
                                // of the line's ten attempts and restarts the line.
                                continue;
                            }
                            catch (SocketException)
                            {
                                Console.ForegroundColor = ConsoleColor.Red;
                                m_Console.WriteLine("UDP Timeout - begin line!");
                                Client.Close();
                                continue;
                            }
                            catch (Exception ex)
                            {
                                Console.ForegroundColor = ConsoleColor.Red;
                                m_Console.WriteLine("CAN Device Connection Failed - begin line!");
                                m_Console.WriteLine(ex.ToString());
                                Client.Close();
                                continue;
                            }
                            finally
                            {
                                if (m_cancelling)
                                    Cancelled();
                            }

                            RxFrameValid = false;
                            BuildRxFrame();

                            // Collect the data for the line in question. 
                            if (RxFrameValid)
                            {
                                if (VerifyCANData())
                                {
                                    // NOW CYCLE THROUGH Data
                                }
                                else
                                {
                                    m_Console.WriteLine("Verify CAN Data fail - start line");
                                    continue;
                                }
                            }
                            else
                            {
                                m_Console.WriteLine("RX frame valid fail - start line");
                                continue;
                            }
                            CAN_ID = Device_ID;

                            // s advances inside the body. While eight or more characters remain, a
                            // frame takes seven with DLC 8; the last seven or fewer go in one
                            // final frame whose DLC is one more than their count. A 43-character
                            // line gives six frames of seven and one frame of one character with
                            // DLC 2; a 14-character line gives two frames of seven, both with DLC
                            // 8.
                            for (int s = 0; s < readLine.Length; )
                            {
                                Array.Clear(CAN_Data, 0, 8);
                                CAN_Data[0] = (byte)Reflash_class.FMP_COMMANDS.DATA;

                                if ((readLine.Length - s) < 8)
                                {
                                    int Q_Length = 1;
                                    while (s != readLine.Length)
                                    {
                                        // Convert.ToByte throws OverflowException for a char above
                                        // 255, which the outer catch reports as a failed download.
                                        CAN_Data[Q_Length++] = Convert.ToByte(readLine[s++]);
                                    }
                                    // Q_Length is one past the last filled byte, so the DLC
                                    // counts the command byte plus the characters.
                                    CAN_DLC = Convert.ToByte(Q_Length);

                                }
                                else
                                {
                                    CAN_DLC = 8;
                                    for (int Q_Length = 1; Q_Length < 8; Q_Length++)
                                    {
                                        CAN_Data[Q_Length] = Convert.ToByte(readLine[s]);
                                        s++;
                                    }
                                }
                                SendCommand((byte)Reflash_class.T_COMMANDS.RE_ROUTE, 3, 3);
                                RxPacket = null;
                                try
                                {
                                    // Uses the connection made before LINE_BEGIN; the reply is
                                    // read into RxPacket and checked below.
                                    Client.Send(TxPacket, TxPacketLen);
                                    RxPacket = Client.Receive(ref Remote_Point);
                                }
                                catch (ObjectDisposedException)
                                {
                                    Client = new UdpClient();
                                    Client.Client.SendTimeout = UDP_Timeout_Delay;
                                    Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                                    m_Console.WriteLine("UDP Client Null - data!");
                                    // Breaking out of the data loop still goes on to LINE_END;
                                    // line_err then makes the status branch below restart the
                                    // line.
                                    line_err = true;
                                    break;
                                }
                                catch (SocketException)
                                {
                                    Console.ForegroundColor = ConsoleColor.Red;
                                    m_Console.WriteLine("UDP Timeout - data!");
                                    Client.Close();
                                    line_err = true;
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    Console.ForegroundColor = ConsoleColor.Red;
                                    m_Console.WriteLine("CAN Device Connection Failed - data!");
                                    m_Console.WriteLine(ex.ToString());
                                    Client.Close();
                                    line_err = true;
                                    break;
                                }
                                finally
                                {
                                    if (m_cancelling)
                                        Cancelled();
                                }

                                RxFrameValid = false;

                                BuildRxFrame();

                                if (RxFrameValid)
                                {
                                    if (VerifyCANData())
                                    {
                                        // continue here moves on to the next chunk of the line.
                                        continue;
                                    }
                                    else
                                    {
                                        m_Console.WriteLine("Verify CAN Data fail - data");
                                        line_err = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    m_Console.WriteLine("RX frame valid fail - data");
                                    line_err = true;
                                    break;
                                }
                            }
                            // LINE_END is sent after the data loop whether it finished or broke
                            // out with line_err set.
                            CAN_ID = Device_ID;
                            CAN_DLC = 1;

                            Array.Clear(CAN_Data, 0, 8);
                            CAN_Data[0] = (byte)Reflash_class.FMP_COMMANDS.LINE_END;


                            SendCommand((byte)Reflash_class.T_COMMANDS.RE_ROUTE, 3, 3);

                            RxPacket = null;
                            try
                            {
                                Client.Send(TxPacket, TxPacketLen);
                                RxPacket = Client.Receive(ref Remote_Point);
                            }
                            catch (ObjectDisposedException)
                            {
                                Client = new UdpClient();
                                Client.Client.SendTimeout = UDP_Timeout_Delay;
                                Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                                m_Console.WriteLine("UDP Client Null - end line!");
                                // A failed LINE_END exchange restarts the whole line at the next
                                // k.
                                continue;
                            }
                            catch (SocketException)
                            {
                                Console.ForegroundColor = ConsoleColor.Red;
                                m_Console.WriteLine("UDP Timeout - end line!");
                                Client.Close();
                                continue;
                            }
                            catch (Exception ex)
                            {
                                Console.ForegroundColor = ConsoleColor.Red;
                                m_Console.WriteLine("CAN Device Connection Failed - end line!");
                                m_Console.WriteLine(ex.ToString());
                                Client.Close();
                                continue;
                            }
                            finally
                            {
                                if (m_cancelling)
                                    Cancelled();
                            }
                            RxFrameValid = false;
                            BuildRxFrame();
                            if (RxFrameValid)
                            {
                                if (VerifyCANData())
                                {
                                    // Line End command received 
                                }
                                else
                                {
                                    m_Console.WriteLine("Verify CAN Data fail - Line End");
                                    continue;
                                }
                            }
                            else
                            {
                                m_Console.WriteLine("RX frame valid fail - Line End");
                                continue;
                            }

                            // The first status check runs silently; only the recovery loop below
                            // turns messages on.
                            Boolean display = false;
                            if (FCPStatusCheck(display))
                            {   // Progress Bar
                                // A ready status resets j, the count of failed recovery polls.
                                j = 0;
                                if (line_err)
                                    continue;
                                else
                                {
                                    // Progress counts the line characters sent against the stream
                                    // length. Line terminators are not counted, so the percentage
                                    // ends below 100 until FCPDisconnect reports 100.
                                    file_len_counter += readLine.Length;
                                    m_ProgressUpdate((float)file_len_counter / File_Stream.Length * 100, 0);
                                    break;
                                }
                            }
                            else
                            {
                                // Recovery: clear errors and poll status until it reports ready.
                                // j++ > 10 compares j's old value, so the twelfth failed poll
                                // since j was last reset returns false. When a poll succeeds, the
                                // while ends and the for loop moves to the next k, sending the
                                // same line again.
                                FCPClearErrors();
                                while (!FCPStatusCheck(display))
                                {
                                    display = true;
                                    FCPClearErrors();
                                    m_Console.WriteLine();
                                    if (j++ > 10)
                                    {
                                        m_Console.WriteLine("Download failed");
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                    m_Console.WriteLine();

                }// using 

                return true;
            }
            catch (Exception ex)
            {
                m_Console.WriteLine("Download failed");
                m_Console.WriteLine(ex.Message);
                return false;
            }
            finally
            {
                // Closes whichever client the method holds at exit, on every return path.
                Client.Close();
            }
        }


        /// <summary>
        /// Sends FLASH_END with DLC 1. A frame that passes the CRC check returns true even when
        /// VerifyCANData fails; the match decides only whether the finished message is printed.
        /// </summary>
        public bool FCPFlashEnd()
        {
            UInt32 i = 0;
            while (i < 5)
            {
                UdpClient Client = new UdpClient();
                Client.Client.SendTimeout = UDP_Timeout_Delay;
                Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                CAN_ID = Device_ID;
                CAN_DLC = 1;

                Array.Clear(CAN_Data, 0, 8);
                CAN_Data[0] = (byte)Reflash_class.FMP_COMMANDS.FLASH_END;

                SendCommand((byte)Reflash_class.T_COMMANDS.RE_ROUTE, 3, 3);

                IPEndPoint Remote_Point = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);
                RxPacket = null;
                try
                {
                    Client.Connect(Remote_Point);
                    Client.Send(TxPacket, TxPacketLen);
                    RxPacket = Client.Receive(ref Remote_Point);
                    goto contin;
                }
                catch (ObjectDisposedException)
                {
                    Client = new UdpClient();
                    Client.Client.SendTimeout = UDP_Timeout_Delay;
                    Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                    m_Console.WriteLine("UDP Client Null - Flash End !");
                    goto con;
                }
                catch (SocketException)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("UDP Timeout - Flash End !");
                    Client.Close();
                    goto con;
                }
                catch (Exception ex)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("CAN Device Connection Failed - Flash End !");
                    m_Console.WriteLine(ex.ToString());
                    Client.Close();
                    goto con;
                }
                finally
                {
                    if (m_cancelling)
                        Cancelled();
                }
            contin:
                Client.Close();
                RxFrameValid = false;

                BuildRxFrame();

                if (RxFrameValid)
                {
                    if (VerifyCANData())
                    {
                        m_Console.WriteLine("Programming finished");
                    }
                    return true;
                }
             con:
                i++;
            }
            return false;
        }

        /// <summary>
        /// Sends IMAGE_VERSION_SET with DLC 4. Only byte 0 of CAN_Data is set after clearing, so
        /// bytes 1 to 3 go out as zero. Returns true on a matching reply.
        /// </summary>
        public bool FCPImageVersionSet()
        {
            UInt32 i = 0;
            while (i < 5)
            {
                UdpClient Client = new UdpClient();
                Client.Client.SendTimeout = UDP_Timeout_Delay;
                Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                CAN_ID = Device_ID;
                CAN_DLC = 4;

                Array.Clear(CAN_Data, 0, 8);
                CAN_Data[0] = (byte)Reflash_class.FMP_COMMANDS.IMAGE_VERSION_SET;

                SendCommand((byte)Reflash_class.T_COMMANDS.RE_ROUTE, 3, 3);

                IPEndPoint Remote_Point = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);
                RxPacket = null;
                try
                {
                    Client.Connect(Remote_Point);
                    Client.Send(TxPacket, TxPacketLen);
                    RxPacket = Client.Receive(ref Remote_Point);
                    goto contin;
                }
                catch (ObjectDisposedException)
                {
                    Client = new UdpClient();
                    Client.Client.SendTimeout = UDP_Timeout_Delay;
                    Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                    m_Console.WriteLine("UDP Client Null - Img Version Set !");
                    goto con;
                }
                catch (SocketException)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("UDP Timeout - Img Version Set !");
                    Client.Close();
                    goto con;
                }
                catch (Exception ex)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("CAN Device Connection Failed - Img Version Set !");
                    m_Console.WriteLine(ex.ToString());
                    Client.Close();
                    goto con;
                }
                finally
                {
                    if (m_cancelling)
                        Cancelled();
                }
            contin:
                Client.Close();
                RxFrameValid = false;

                BuildRxFrame();

                if (RxFrameValid && VerifyCANData())
                {
                    m_Console.WriteLine("Image version set");
                    return true;
                }
            con:
                i++;
            }
            return false;
        }


        /// <summary>
        /// Sends SERIAL_SET with DLC 5. Bytes 1 to 4 go out as zero because only byte 0 is filled.
        /// Returns true on a matching reply.
        /// </summary>
        public bool FCPSerialNumberSet()
        {

            UInt32 i = 0;
            while (i < 5)
            {
                UdpClient Client = new UdpClient();
                Client.Client.SendTimeout = UDP_Timeout_Delay;
                Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                CAN_ID = Device_ID;
                CAN_DLC = 5;

                Array.Clear(CAN_Data, 0, 8);
                CAN_Data[0] = (byte)Reflash_class.FMP_COMMANDS.SERIAL_SET;

                SendCommand((byte)Reflash_class.T_COMMANDS.RE_ROUTE, 3, 3);

                IPEndPoint Remote_Point = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);
                RxPacket = null;
                try
                {
                    Client.Connect(Remote_Point);
                    Client.Send(TxPacket, TxPacketLen);
                    RxPacket = Client.Receive(ref Remote_Point);
                    goto contin;
                }
                catch (ObjectDisposedException)
                {
                    Client = new UdpClient();
                    Client.Client.SendTimeout = UDP_Timeout_Delay;
                    Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                    m_Console.WriteLine("UDP Client Null - Serial Number Set !");
                    goto con;
                }
                catch (SocketException)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("UDP Timeout - Serial Number Set !");
                    Client.Close();
                    goto con;
                }
                catch (Exception ex)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("CAN Device Connection Failed - Serial Number Set !");
                    m_Console.WriteLine(ex.ToString());
                    Client.Close();
                    goto con;
                }
                finally
                {
                    if (m_cancelling)
                        Cancelled();
                }
            contin:
                Client.Close();
                RxFrameValid = false;

                BuildRxFrame();

                if (RxFrameValid && VerifyCANData())
                {
                    m_Console.WriteLine("Serial number set");
                    return true;
                }
            con:
                i++;
            }
            return false;
        }


        /// <summary>
        /// Sends IMAGE_WRITE with DLC 1; returns true on a matching reply and false after five
        /// attempts.
        /// </summary>
        public bool FCPImageWrite()
        {

            UInt32 i = 0;
            while (i < 5)
            {
                UdpClient Client = new UdpClient();
                Client.Client.SendTimeout = UDP_Timeout_Delay;
                Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                CAN_ID = Device_ID;
                CAN_DLC = 1;

                Array.Clear(CAN_Data, 0, 8);
                CAN_Data[0] = (byte)Reflash_class.FMP_COMMANDS.IMAGE_WRITE;

                SendCommand((byte)Reflash_class.T_COMMANDS.RE_ROUTE, 3, 3);

                IPEndPoint Remote_Point = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);
                RxPacket = null;
                try
                {
                    Client.Connect(Remote_Point);
                    Client.Send(TxPacket, TxPacketLen);
                    RxPacket = Client.Receive(ref Remote_Point);
                    goto contin;
                }
                catch (ObjectDisposedException)
                {
                    Client = new UdpClient();
                    Client.Client.SendTimeout = UDP_Timeout_Delay;
                    Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                    m_Console.WriteLine("UDP Client Null - Img Write !");
                    goto con;
                }
                catch (SocketException)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("UDP Timeout - Img Write !");
                    Client.Close();
                    goto con;
                }
                catch (Exception ex)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    m_Console.WriteLine("CAN Device Connection Failed - Img Write !");
                    m_Console.WriteLine(ex.ToString());
                    Client.Close();
                    goto con;
                }
                finally
                {
                    if (m_cancelling)
                        Cancelled();
                }
            contin:
                Client.Close();
                RxFrameValid = false;

                BuildRxFrame();

                if (RxFrameValid && VerifyCANData())
                {
                    m_Console.WriteLine("Image write command given");
                    return true;
                }
             con:
                i++;
            }
            return false;
        }

        /// <summary>
        /// Sends DISCONNECT and reports completion. Any exception in connect, send or receive, a
        /// timeout included, is treated as success: progress goes to 100 and true is returned.
        /// False comes only after five replies that fail validation.
        /// </summary>
        public bool FCPDisconnect()
        {
            for (UInt32 i = 0; i < 5; i++)
            {
                UdpClient Client = new UdpClient();
                Client.Client.SendTimeout = UDP_Timeout_Delay;
                Client.Client.ReceiveTimeout = UDP_Timeout_Delay;
                CAN_ID = Device_ID;
                CAN_DLC = 1;

                Array.Clear(CAN_Data, 0, 8);
                CAN_Data[0] = (byte)Reflash_class.FMP_COMMANDS.DISCONNECT;

                SendCommand((byte)Reflash_class.T_COMMANDS.RE_ROUTE, 3, 3);

                IPEndPoint Remote_Point = new IPEndPoint(IPAddress.Parse(IP_Address), Port_Number);
                RxPacket = null;
                try
                {
                    Client.Connect(Remote_Point);
                    Client.Send(TxPacket, TxPacketLen);
                    RxPacket = Client.Receive(ref Remote_Point);
                    goto contin;
                }
                catch (Exception)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Client.Close();
                    m_ProgressUpdate(100, 0);
                    m_Console.WriteLine("Completed");
                    return true;
                }
                finally
                {
                    if (m_cancelling)
                        Cancelled();
                }
            contin:
                Client.Close();
                RxFrameValid = false;

                BuildRxFrame();

                if (RxFrameValid && VerifyCANData())
                {
                    m_ProgressUpdate(100, 0);
                    m_Console.WriteLine("Completed");
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region "FMP Handler"
        /// <summary>
        /// Runs the relayed sequence in order: connect, status, clear errors, image check, version,
        /// name, serial, flash begin, line transfer, flash end, version set, serial set, image
        /// write. &amp;&amp; stops at the first false, returning 0 without a disconnect. When all
        /// pass it disconnects, ignores that result and returns 1.
        /// </summary>
        public int FMPHandler()
        {
            if (FCPConnection() && FCPStatus(true) && FCPClearErrors() && FCPImageValid() && FCPImageVersionNum() && FCPImageName() && FCPSerialNum() && FCPFlashBegin() && FCPLineBegin() && FCPFlashEnd() && FCPImageVersionSet() && FCPSerialNumberSet() && FCPImageWrite())
            {
                FCPDisconnect();
                return 1;
            }
            else
            {
                return 0;
            }

        }//End FMPHandler
        #endregion

        #region "Error Handling Routines"
        /// <summary>
        /// Prints the error code from RxData[6] of the reply most recently parsed, so it is
        /// meaningful only right after a STATUS reply has passed BuildRxFrame. Codes above 0x0F
        /// print as unknown.
        /// </summary>
        public void DisplayError()
        {
            switch (RxData[6])
            {
                case 0x00:
                    m_Console.WriteLine("ERROR Status : MALFORMED MESSAGE");
                    break;
                case 0x01:
                    m_Console.WriteLine("ERROR Status : UNKNOWN_STATUS");
                    break;
                case 0x02:
                    m_Console.WriteLine("ERROR Status : DATA APPEND FAILED");
                    break;
                case 0x03:
                    m_Console.WriteLine("ERROR Status : FUNCTION APPEND FAILED");
                    break;
                case 0x04:
                    m_Console.WriteLine("ERROR Status : INVALID OPERATION");
                    break;
                case 0x05:
                    m_Console.WriteLine("ERROR Status : INVALID FUNCTION");
                    break;
                case 0x06:
                    m_Console.WriteLine("ERROR Status : INVALID ARGUMENT");
                    break;
                case 0x07:
                    m_Console.WriteLine("ERROR Status : MALFORMED HEXLINE");
                    break;
                case 0x08:
                    m_Console.WriteLine("ERROR Status : INVALID RECORD");
                    break;
                case 0x09:
                    m_Console.WriteLine("ERROR Status : INVALID DATA");
                    break;
                case 0x0A:
                    m_Console.WriteLine("ERROR Status : INVALID CHECKSUM");
                    break;
                case 0x0B:
                    m_Console.WriteLine("ERROR Status : INVALID BYTE COUNT");
                    break;
                case 0x0C:
                    m_Console.WriteLine("ERROR Status : INVALID ADDRESS");
                    break;
                case 0x0D:
                    m_Console.WriteLine("ERROR Status : FLASH WRITE FAILED");
                    break;
                case 0x0E:
                    m_Console.WriteLine("ERROR Status : FILE WRITE FAILED");
                    break;
                case 0x0F:
                    m_Console.WriteLine("ERROR Status : FILE READ FAILED");
                    break;
                default:
                    m_Console.WriteLine("Status Unknown");
                    break;
            };
            return;
        }
        #endregion

        #region "Status Check"
        /// <summary>
        /// Maps the status byte RxData[5] to a message and returns true only for 0. Dis gates only
        /// the ready message; busy, error, fault and unknown are printed regardless.
        /// </summary>
        public bool DisplayStatus(bool Dis)
        {
            switch (RxData[5])
            {
                case 0x00:
                    if (Dis)
                        m_Console.WriteLine("Status Ready");
                    return true;
                case 0x01:
                    m_Console.WriteLine("Status Busy");
                    return false;
                case 0x02:
                    m_Console.WriteLine("Status ERROR");
                    return false;
                case 0x03:
                    m_Console.WriteLine("Status FAULT");
                    return false;
                default:
                    m_Console.WriteLine("Status Unknown");
                    return false;
            };
        }
        #endregion

        #region "CAN Data Verification"
        /// <summary>
        /// Checks that the reply belongs to the last relayed request: RxData[0] is RE_ROUTE,
        /// RxData[4] with bit 7 cleared equals CAN_Data[0], and RxData[1..2], read high byte first,
        /// equal CAN_ID. RxData[3] is not compared. For CAN_ID 0x0123 and STATUS, a reply starting
        /// 06 01 23 xx 82 passes because 0x82 &amp; 0x7F is 0x02.
        /// </summary>
        public bool VerifyCANData()
        {
            if ((RxData[0] == (byte)Reflash_class.T_COMMANDS.RE_ROUTE) && ((RxData[4] & 0x7F) == CAN_Data[0]) && ((RxData[1] << 8) | RxData[2]) == CAN_ID)
                return true;
            else
                return false;
        }
        #endregion

        #region "Configure Reflash class"
        /// <summary>
        /// Sets the static connection settings, copies m_File_Stream from its current position into
        /// a new MemoryStream, then rewinds both, so the source must be seekable. Later reads use
        /// only the copy.
        /// </summary>
        public void Configure_reflash(string m_IP_Address, int m_Port_Number, ushort m_Device_ID, Stream m_File_Stream)
        {
            IP_Address = m_IP_Address;
            Port_Number = m_Port_Number;
            Device_ID = m_Device_ID;
            File_Stream = new MemoryStream();
            m_File_Stream.CopyTo(File_Stream);
            m_File_Stream.Position = 0;
            File_Stream.Position = 0;
        }
        #endregion

        #region "CRC Computation and transmitting command"
        /// <summary>
        /// Computes a 16-bit CRC over data[0..len-1] four bits at a time, high nibble first,
        /// starting from 0 with no final XOR; len 0 returns 0. For the single byte 0x01, the high
        /// nibble leaves crc at 0 and the low nibble gives crc_table[1], 0x1021.
        /// </summary>
        ushort CalculateCrc(byte[] data, UInt32 len)
        {
            ushort crc, table_index;
            int c = 0;
            crc = 0;

            while (len-- != 0)
            {
                table_index = (ushort)(((crc >> 12) ^ (data[c] >> 4)));
                crc = (ushort)(crc_table[table_index & 0x0f] ^ (crc << 4));
                // data[c] is used whole here; masking table_index with 0x0f below keeps only its
                // low nibble.
                table_index = (ushort)(((crc >> 12) ^ (data[c])));
                crc = (ushort)(crc_table[table_index & 0x0f] ^ (crc << 4));
                c++;
            }
            return crc;
        }


        /// <summary>
        /// Builds the outgoing frame for cmd from the shared state. The body depends on the
        /// command, a CRC over the body is appended low byte first, and the result is stuffed
        /// between SOH and EOT into TxPacket. An unknown cmd returns false with TxPacketLen already
        /// 0; every caller ignores the return value.
        /// </summary>
        public bool SendCommand(byte cmd, UInt16 Retries, UInt16 DelayInMs)
        {
            ushort crc;
            int j;
            UInt16 DataCount = 0;
            TxPacketLen = 0;
            LastSentCommand = cmd;
            Array.Clear(Buff, 0, Buff.Length);
            MaxRetry = RetryCount = Retries;
            TxRetryDelay = DelayInMs;
            UInt32 VerDat;
            switch (cmd)
            {
                case (byte)Reflash_class.T_COMMANDS.READ_BOOT_INFO:
                case (byte)Reflash_class.T_COMMANDS.ERASE_FLASH:
                    // READ_BOOT_INFO and ERASE_FLASH carry no body beyond the command byte.
                    Buff[DataCount++] = cmd;
                    MaxRetry = RetryCount = Retries;
                    TxRetryDelay = DelayInMs;
                    break;
                case (byte)Reflash_class.T_COMMANDS.PROGRAM_FLASH:
                    Buff[DataCount++] = cmd;

                    // Copies the decoded batch one byte per char. Each char in sb comes from two
                    // hex digits, so it fits in a byte.
                    for (j = 0; j < sb.Length; j++)
                    {
                        Buff[DataCount++] = Convert.ToByte(sb[j]);
                    }
                    MaxRetry = RetryCount = Retries;
                    TxRetryDelay = DelayInMs;
                    break;
                case (byte)Reflash_class.T_COMMANDS.READ_CRC:
                    Buff[DataCount++] = cmd;
                    // VerifyFlash runs first because it sets StartAddress and ProgLen. The body is
                    // the command, then StartAddress and ProgLen as four bytes each, low byte
                    // first, then the expected CRC low byte first: eleven bytes before the frame
                    // CRC.
                    VerDat = VerifyFlash();
                    Buff[DataCount++] = (byte)(StartAddress);
                    Buff[DataCount++] = (byte)(StartAddress >> 8);
                    Buff[DataCount++] = (byte)(StartAddress >> 16);
                    Buff[DataCount++] = (byte)(StartAddress >> 24);
                    Buff[DataCount++] = (byte)(ProgLen);
                    Buff[DataCount++] = (byte)(ProgLen >> 8);
                    Buff[DataCount++] = (byte)(ProgLen >> 16);
                    Buff[DataCount++] = (byte)(ProgLen >> 24);
                    Buff[DataCount++] = (byte)(VerDat);
                    Buff[DataCount++] = (byte)(VerDat >> 8);
                    MaxRetry = RetryCount = Retries;
                    TxRetryDelay = DelayInMs;
                    break;
                case (byte)Reflash_class.T_COMMANDS.JMP_TO_APP:
                    Buff[DataCount++] = cmd;

                    RetryCount = 1;
                    MaxRetry = 1;
                    TxRetryDelay = 10;
                    break;
                case (byte)Reflash_class.T_COMMANDS.RE_ROUTE:
                    Buff[DataCount++] = cmd;
                    // Twelve-byte body: command, CAN_ID high then low, CAN_DLC, then the eight
                    // CAN_Data bytes.
                    Buff[DataCount++] = (byte)(CAN_ID >> 8);
                    Buff[DataCount++] = (byte)(CAN_ID & 0xFF);
                    Buff[DataCount++] = CAN_DLC;
                    // Note: Sending 8 bytes regardless of DLC
                    Buff[DataCount++] = CAN_Data[0];
                    Buff[DataCount++] = CAN_Data[1];
                    Buff[DataCount++] = CAN_Data[2];
                    Buff[DataCount++] = CAN_Data[3];
                    Buff[DataCount++] = CAN_Data[4];
                    Buff[DataCount++] = CAN_Data[5];
                    Buff[DataCount++] = CAN_Data[6];
                    Buff[DataCount++] = CAN_Data[7];
                    MaxRetry = RetryCount = Retries;
                    TxRetryDelay = DelayInMs;
                    break;
                case (byte)Reflash_class.T_COMMANDS.DISCOVER:
                    Buff[DataCount++] = cmd;
                    RetryCount = 1;
                    MaxRetry = 1;
                    TxRetryDelay = 10;
                    break;


                default:
                    return false; //Invalid Command
            }
            // The CRC covers exactly the DataCount body bytes and is appended low byte first, the
            // same order BuildRxFrame expects when it checks replies.
            crc = CalculateCrc(Buff, DataCount);
            Buff[DataCount++] = (byte)(crc);
            Buff[DataCount++] = (byte)(crc >> 8);

            Array.Clear(TxPacket, 0, TxPacket.Length);
            // Example: READ_BOOT_INFO gives body 01 with CRC 0x1021, so Buff is 01 21 10. The
            // bytes 01 and 10 are reserved and each gains a DLE, so TxPacket is 01 10 01 21 10 10
            // 04 and TxPacketLen is 7.
            TxPacketLen = 1;
            TxPacket[0] = SOH;
            for (int i = 0; i < DataCount; i++)
            {
                if (Buff[i] == EOT || Buff[i] == SOH || Buff[i] == DLE)
                {
                    TxPacket[TxPacketLen++] = DLE;
                }
                TxPacket[TxPacketLen++] = Buff[i];
            }
            TxPacket[TxPacketLen++] = EOT;


            return true;
        }
        #endregion

        #region "Build Receive Frame"
        /// <summary>
        /// Unstuffs the datagram in RxPacket into RxData and sets RxFrameValid when a bare EOT closes a
        /// frame whose trailing two bytes match the CRC of the bytes before them. Callers must set
        /// RxFrameValid to false first. Otherwise the loop condition stops it at once and a stale
        /// flag is reported as a new frame. Throws if RxPacket is null.
        /// </summary>
        public void BuildRxFrame()
        {
            bool escaped = false;
            int i = 0;
            UInt16 crc;
            // len counts the bytes left to read. The loop also stops as soon as a valid frame is
            // found, so bytes after its EOT are not read.
            uint len = (uint)RxPacket.Length;

            while (len > 0 && !RxFrameValid)
            {
                len--;
                // Bounds guard: the write position restarts at 0 when it passes RxPacket.Length -
                // 2 or reaches the 255-byte capacity of RxData, so an overlong frame starts over
                // instead of writing past the array.
                if (RxDataLen > (RxPacket.Length - 2) || RxDataLen >= RxData.Length)
                    RxDataLen = 0;
                switch (RxPacket[i])
                {
                    case SOH:
                        if (escaped)
                        {
                            RxData[RxDataLen++] = RxPacket[i];
                            escaped = false;
                        }
                        else
                        {
                            // An unescaped SOH starts a new frame and drops any bytes gathered so
                            // far.
                            RxDataLen = 0;
                        }
                        break;

                    case EOT:
                        if (escaped)
                        {
                            RxData[RxDataLen++] = RxPacket[i];
                            escaped = false;
                        }
                        else
                        {
                            // The last two stored bytes are the CRC, low byte first, checked
                            // against the bytes before them, and a frame needs at least one more
                            // byte to count. Example: 01 10 01 21 10 10 04 unstuffs to 01 21 10,
                            // and CalculateCrc of 01 is 0x1021, which matches.
                            if (RxDataLen > 1)
                            {
                                crc = (ushort)(RxData[RxDataLen - 2] & 0xff);
                                crc |= (ushort)((RxData[RxDataLen - 1] << 8) & 0xff00);
                                if (CalculateCrc(RxData, (uint)(RxDataLen - 2)) == crc)
                                {
                                    if (RxDataLen > 2)
                                    {
                                        RxFrameValid = true;
                                    }
                                }
                            }
                        }
                        break;

                    // DLE sets the escape flag, and the byte after it is stored as data even if it
                    // is SOH, EOT or DLE, so 10 10 yields one 0x10.
                    case DLE:
                        if (escaped)
                        {
                            RxData[RxDataLen++] = RxPacket[i];
                            escaped = false;
                        }
                        else
                            escaped = true;
                        break;

                    default:
                        // Ordinary bytes are stored as they are; clearing escaped also covers a
                        // DLE placed before a byte that is not reserved.
                        RxData[RxDataLen++] = RxPacket[i];
                        escaped = false;
                        break;
                }
                i++;
            }
        }
        #endregion

        #region "VerifyFlash"
        /// <summary>
        /// 5 MiB image of the address space from APPLICATION_START. It is refilled with 0xFF on
        /// every VerifyFlash call, so addresses that no record covers read as 0xFF.
        /// </summary>
        private static byte[] VirtualFlash = new byte[0x500000];
        /// <summary>
        /// Rebuilds the image from File_Stream in VirtualFlash, keeping only data records inside
        /// the application range. It then sets StartAddress and ProgLen to the 4-byte-aligned span
        /// of accepted data and returns the CRC of that span. Every call rereads the whole file
        /// with both extended offsets starting at zero, and clears and refills sb, which it shares
        /// with the batches of Ethernet_Client.
        /// </summary>
        private uint VerifyFlash()
        {
            T_HEX_RECORD Rec = new T_HEX_RECORD();
            UInt32 i, RecAddress, VerifyCheckSum;
            int j;
            String Hex_Data;
            StreamReader _streamReader;
            byte[] vDatBuff;

            for (int x = 0; x < VirtualFlash.Length; x++)
            {
                VirtualFlash[x] = 0xff;
            }

            Rec.MaxAddress = 0x0;
            Rec.MinAddress = 0xFFFFFFFF;
            // Reading starts from the top, wherever earlier readers left the stream.
            File_Stream.Position = 0;

            // The reader is not disposed, since that would close File_Stream for later readers.
            _streamReader = new StreamReader(File_Stream);

            while (true)
            {
                Hex_Data = _streamReader.ReadLine();
                sb.Clear();
                if (Hex_Data == null)
                {
                    break;
                }

                // Same decoding as the programming stage: the first character is dropped and hex
                // pairs become chars.
                Hex_Data = Hex_Data.Substring(1);
                for (int a = 0; a <= Hex_Data.Length - 2; a += 2)
                {
                    sb.Append(Convert.ToChar(int.Parse(Hex_Data.Substring(a, 2), System.Globalization.NumberStyles.HexNumber)));
                }
                // Decoded layout: byte 0 is the data count, bytes 1 and 2 the address high byte
                // first, byte 3 the type, then the data and a final checksum byte. Everything from
                // byte 4 on, the checksum included, is copied into Rec.Data; the checksum is not
                // checked here.
                Rec.RecDataLen = (byte)sb[0];
                Rec.RecType = (byte)sb[3];
                for (j = 4; j < sb.Length; j++)
                {
                    Rec.Data[j - 4] = (byte)sb[j];
                }
                switch (Rec.RecType)
                {
                    case DATA_RECORD:
                        // Example: after a type 4 record with data 1D 00, ExtLinAddress is
                        // 0x1D000000. A data record at 0xA000 then gives 0x1D00A000, and setting
                        // bit 31 makes 0x9D00A000, which is index 0xA000 in VirtualFlash.
                        Rec.Address = ((((((UInt32)sb[1]) << 8) & 0xFF00) | ((UInt32)sb[2] & 0xFF)) & 0xFFFF);
                        Rec.Address += Rec.ExtLinAddress + Rec.ExtSegAddress;
                        RecAddress = Rec.Address | 0x80000000;
                        if (RecAddress < APP_FLASH_BASE_ADDRESS) { continue; }/* Out of range */
                        if (RecAddress > APP_FLASH_END_ADDRESS) { continue; }/* Out of range */
                        if (RecAddress >= DEV_CONFIG_REG_BASE_ADDRESS && RecAddress <= DEV_CONFIG_REG_END_ADDRESS) { continue; } /* Don't reflash boot space */
                        // MaxAddress tracks one past the last accepted byte, and MinAddress the
                        // lowest accepted start.
                        if (Rec.MaxAddress < (RecAddress + Rec.RecDataLen)) { Rec.MaxAddress = (RecAddress + Rec.RecDataLen); }
                        if (Rec.MinAddress > RecAddress) { Rec.MinAddress = RecAddress; }

                        i = RecAddress - APPLICATION_START;
                        for (j = 0; j < Rec.RecDataLen; j++)
                        {
                            VirtualFlash[i + j] = Rec.Data[j];
                        }
                        continue;
                    case EXT_SEG_ADRS_RECORD:
                        // The two data bytes form a big-endian value shifted left by 8, so 12 34
                        // gives 0x123400. The linear offset is cleared.
                        Rec.ExtSegAddress = (((UInt32)Rec.Data[0] << 16) & 0xFF0000) | (((UInt32)Rec.Data[1] << 8) & 0xFF00);
                        Rec.ExtLinAddress = 0;
                        continue;
                    case EXT_LIN_ADRS_RECORD:
                        // The two data bytes form the upper 16 bits, so 1D 00 gives 0x1D000000.
                        // The segment offset is cleared.
                        Rec.ExtLinAddress = (((UInt32)Rec.Data[0] << 24) & 0xFF000000) | (((UInt32)Rec.Data[1] << 16) & 0xFF0000);
                        Rec.ExtSegAddress = 0;
                        continue;

                    default:
                        // Any other type, end-of-file included, clears both offsets, and parsing
                        // goes on to the next line until the reader returns null.
                        Rec.ExtSegAddress = 0;
                        Rec.ExtLinAddress = 0;
                        continue;
                }
            }
            //Row align the flash data, min and max
            Rec.MinAddress -= Rec.MinAddress % 4;
            // The lower bound is rounded down to a multiple of 4 and the upper bound up: 0x9D00A013
            // becomes 0x9D00A014, while a bound that is already a multiple of 4 is unchanged.
            Rec.MaxAddress += (4 - Rec.MaxAddress % 4) % 4;
            // Example: MinAddress 0x9D00A000 and MaxAddress 0x9D00A013 become 0x9D00A000 and
            // 0x9D00A014, so ProgLen is 0x14 (twenty bytes) and StartAddress is 0x9D00A000.
            ProgLen = Rec.MaxAddress - Rec.MinAddress;
            StartAddress = Rec.MinAddress;

            // Index of StartAddress in VirtualFlash, by the same offset rule used when storing
            // records.
            i = Rec.MinAddress - APPLICATION_START;
            // ProgLen bytes are copied out of VirtualFlash into a fresh 5 MiB buffer. The CRC is
            // then taken over just that span, using the same CalculateCrc that protects frames.
            vDatBuff = new byte[1024 * 1024 * 5];
            for (UInt32 a = 0; a < ProgLen; a++)
                vDatBuff[a] = VirtualFlash[i + a];

            VerifyCheckSum = CalculateCrc(vDatBuff, ProgLen);
            return VerifyCheckSum;
        }
        #endregion
    }
}
