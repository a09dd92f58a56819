/*
 * Tests drive one Reflash_class that writes to a RichTextBox through ControlWriter, and reach its
 * private static fields by reflection through FormHost.Field. Those fields are static, so CAN_ID,
 * RxData and the transmit buffer are shared by every test in the class. Receive resets
 * RxFrameValid before BuildRxFrame, so each answer reflects only the datagram just given.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace AC6000.Tests
{
    /// <summary>The rules the jobs rest on: framing, CAN answers, the verified range and the unit's codes.</summary>
    public class RuleTests
    {
        readonly RichTextBox console = new RichTextBox();
        readonly Reflash_class reflash;

        public RuleTests()
        {
            reflash = new Reflash_class(new ControlWriter(console));
        }

        static T Static<T>(string name)
        {
            return (T)FormHost.Field(typeof(Reflash_class), name).GetValue(null);
        }

        static void SetStatic(string name, object value)
        {
            FormHost.Field(typeof(Reflash_class), name).SetValue(null, value);
        }

        static byte[] Sent()
        {
            // Only the first TxPacketLen bytes form the frame last built; the rest of the buffer
            // is ignored.
            return Static<byte[]>("TxPacket").Take(Static<ushort>("TxPacketLen")).ToArray();
        }

        bool Receive(params byte[] datagram)
        {
            SetStatic("RxPacket", datagram);
            SetStatic("RxFrameValid", false);
            reflash.BuildRxFrame();
            return Static<bool>("RxFrameValid");
        }

        [Fact]
        public void SendCommandEscapesDelimitersAndAppendsTheCrcLowByteFirst()
        {
            // READ_BOOT_INFO: the payload 0x01 is SOH, and its CRC 0x1021 has DLE as its high byte.
            reflash.SendCommand((byte)Reflash_class.T_COMMANDS.READ_BOOT_INFO, 3, 3);
            // Traced: SOH 0x01 opens the frame, payload 0x01 goes out as 10 01, the CRC low byte
            // is 0x21, its high byte 0x10 goes out as 10 10, and EOT 0x04 closes it.
            Assert.Equal(new byte[] { 0x01, 0x10, 0x01, 0x21, 0x10, 0x10, 0x04 }, Sent());

            SetStatic("CAN_ID", (ushort)0x0104);
            reflash.SendCommand((byte)Reflash_class.T_COMMANDS.RE_ROUTE, 3, 3);
            // The ID 0x0104 follows command 0x06 high byte first, and both of its bytes are
            // delimiters, hence 10 01 and 10 04; only six bytes are compared, and the CRC in
            // between is left unchecked.
            Assert.Equal(new byte[] { 0x01, 0x06, 0x10, 0x01, 0x10, 0x04 }, Sent().Take(6));
            Assert.Equal(0x04, Sent().Last());
        }

        [Fact]
        public void BuildRxFrameKeepsEscapedBytesAndRefusesAWrongCrcOrACrcAlone()
        {
            // The exact frame sent above is accepted, and its unescaped payload byte 0x01 lands in
            // RxData[0].
            Assert.True(Receive(0x01, 0x10, 0x01, 0x21, 0x10, 0x10, 0x04));
            Assert.Equal(0x01, Static<byte[]>("RxData")[0]);
            // Only the CRC low byte differs, 0x22 instead of 0x21.
            Assert.False(Receive(0x01, 0x10, 0x01, 0x22, 0x10, 0x10, 0x04));
            Assert.False(Receive(0x01, 0x00, 0x00, 0x04));
        }

        [Fact]
        public void VerifyCanDataRefusesAnotherIdOrCommandAndIgnoresTheTopBit()
        {
            // 1554 is 0x0612, matching answer bytes 1 and 2.
            SetStatic("CAN_ID", (ushort)1554);
            Static<byte[]>("CAN_Data")[0] = (byte)Reflash_class.FMP_COMMANDS.LINE_BEGIN;
            byte[] answer = Static<byte[]>("RxData");
            new byte[] { 0x06, 0x06, 0x12, 0x01, 0x8D }.CopyTo(answer, 0);
            Assert.True(reflash.VerifyCANData());
            // 0x8D passes as the answer to LINE_BEGIN but 0x8E does not.
            answer[4] = 0x8E;
            Assert.False(reflash.VerifyCANData());
            answer[4] = 0x8D;
            answer[2] = 0x13;
            Assert.False(reflash.VerifyCANData());
        }

        [Fact]
        public void ReadCrcCoversOnlyTheApplicationRecords()
        {
            reflash.Configure_reflash("127.0.0.1", 6234, 0, new MemoryStream(Encoding.ASCII.GetBytes(Firmware.Ui)));
            reflash.SendCommand((byte)Reflash_class.T_COMMANDS.READ_CRC, 3, 3);
            byte[] application = Sent();
            byte[] payload = Static<byte[]>("Buff");
            // The READ_CRC payload carries the start address and the length as little-endian
            // 32-bit values after the command byte.
            Assert.Equal(0x9D00A000, BitConverter.ToUInt32(payload, 1));
            Assert.Equal(48u, BitConverter.ToUInt32(payload, 5));

            // Intel HEX records outside the application: data at 0x9000, then an extended linear
            // address record (type 4) to 0x1FC0 and data at its offset 0x2FF0; an unchanged frame
            // shows they are left out.
            string outside = Firmware.Hex(Firmware.Data(0x9000, Firmware.Bytes(9)), Firmware.Record(2, 0, 0, 4, 0x1F, 0xC0), Firmware.Data(0x2FF0, Firmware.Bytes(7)), Firmware.End);
            reflash.Configure_reflash("127.0.0.1", 6234, 0, new MemoryStream(Encoding.ASCII.GetBytes(Firmware.Ui.Replace(Firmware.End + "\r\n", outside))));
            reflash.SendCommand((byte)Reflash_class.T_COMMANDS.READ_CRC, 3, 3);
            Assert.Equal(application, Sent());
        }

        [Fact]
        public void StatusAndErrorCodesOfTheUnitAreExplained()
        {
            byte[] answer = Static<byte[]>("RxData");
            answer[5] = 0;
            Assert.True(reflash.DisplayStatus(false));
            answer[5] = 2;
            Assert.False(reflash.DisplayStatus(false));
            answer[6] = 0x07;
            reflash.DisplayError();
            answer[6] = 0x0A;
            reflash.DisplayError();
            // Blank lines are dropped, since the messages are separated by empty lines.
            Assert.Equal(new[] { "Status ERROR", "ERROR Status : MALFORMED HEXLINE", "ERROR Status : INVALID CHECKSUM" }, console.Lines.Where(l => l != "").ToArray());
        }

        [Fact]
        public void CallSplitReadsTheVersionOfALine()
        {
            using (AC6000_Reflash form = new AC6000_Reflash())
            {
                MethodInfo split = typeof(AC6000_Reflash).GetMethod("CallSPlit", BindingFlags.NonPublic | BindingFlags.Instance);
                Assert.Equal("1.6.1", split.Invoke(form, new object[] { "<input type=\"text\" value=\"1.6.1\" readonly>" }));
            }
        }
    }
}
