/*
 * Builds tiny Intel HEX images and the set of files the window scans for, with each file's version
 * in its name. Files pairs the UI image with the AC6000 names and the CAN image with every other
 * hex name, and adds two MPFS images of different sizes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace AC6000.Tests
{
    /// <summary>Small firmware files in Intel HEX, named as the program looks for them.</summary>
    static class Firmware
    {
        /// <summary>
        /// End-of-file record: zero length, zero address, type 1, checksum FF.
        /// </summary>
        public const string End = ":00000001FF";

        public static string Record(params byte[] record)
        {
            // The checksum is the two's complement of the byte sum. For example, Record(2, 0, 0,
            // 4, 0x1D, 0x00) sums to 0x23 and gives ":020000041D00DD".
            return ":" + string.Concat(record.Select(b => b.ToString("X2"))) + ((byte)-record.Sum(b => b)).ToString("X2");
        }

        public static string Data(int address, byte[] data)
        {
            // The length, the address's high and low bytes and type 0 are written ahead of the
            // data. Addresses above 16 bits are cut to their low 16.
            return Record(new byte[] { (byte)data.Length, (byte)(address >> 8), (byte)address, 0 }.Concat(data).ToArray());
        }

        public static byte[] Bytes(int first)
        {
            return Enumerable.Range(first, 16).Select(i => (byte)i).ToArray();
        }

        public static string Hex(params string[] lines)
        {
            return string.Join("\r\n", lines) + "\r\n";
        }

        /// <summary>The UI controller's image: application records under linear base 0x1D00, from 0xA000.</summary>
        public static readonly string Ui = Hex(Record(2, 0, 0, 4, 0x1D, 0x00), Data(0xA000, Bytes(0)), Data(0xA010, Bytes(16)), Data(0xA020, Bytes(32)), End);

        public static readonly string Can = Hex(Record(2, 0, 0, 4, 0, 0), Data(0x0100, Bytes(1)), Data(0x0110, Bytes(2)), End);

        public static Dictionary<string, byte[]> Files()
        {
            Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
            foreach (string name in new[] { "AC6000_Harmony.X.production v1.6.2.hex", "AC6000_Harmony.X.production_german v1.6.3.hex", "FPC_PIC18F46K80.X.production v1.8.2.hex",
                "FPC_PIC18F46K80.X.production_german v1.8.3.hex", "Main Dev Board v1.7.3.hex", "Boost_Controller v1.3.2.hex", "BMS_control v2.7.5.hex", "BMS_Monitor_ v2.1.5.hex" })
                files[name] = Encoding.ASCII.GetBytes(name.StartsWith("AC6000") ? Ui : Can);
            // 5000 bytes makes the upload span five 1024-byte blocks, and the German image is 3000
            // zero bytes.
            files["mpfs_img2 v1.0.1.bin"] = Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray();
            files["mpfs_img2_german v1.0.2.bin"] = new byte[3000];
            return files;
        }
    }
}
