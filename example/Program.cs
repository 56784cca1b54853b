/*
 * Builds a sample packet by joining an 11-byte hex head, the device number as ASCII and a closing
 * zero byte, then reads the number back out of it. It then prints a coordinate as four bytes and
 * an alarm text as GBK hex and as UCS-2 bytes, and decodes the UCS-2 bytes back to text for
 * comparison.
 */
using System;
using AlarmCommon;

namespace Example
{
    public class Program
    {
        public static void Main()
        {
            // A packet header: 11 bytes of head, then the device number, ending at '\0'.
            byte[] head = Common.strToToHexByte("29 29 80 00 28 0B 1E 00 00 00 01");
            byte[] packet = Common.ConnectByte(head, Common.StrToByte("13800138000"));
            // GetHeadDeviceNO reads the device number from just after the 11-byte head up to this
            // zero byte.
            packet = Common.AddByte(packet, (byte)0);
            Console.WriteLine("Packet:      " + Common.ByteToHexStr(packet, " ", 0, packet.Length));

            string deviceNO = "";
            bool found = Common.GetHeadDeviceNO(packet, ref deviceNO);
            Console.WriteLine("Device:      " + deviceNO + " (" + found + ")");

            // A coordinate as a 4-byte big-endian float of ddmm.mm x 100.
            byte[] latitude = Common.GetLogLat(39.75);
            Console.WriteLine("Latitude:    39.75 -> " + Common.ByteToHexStr(latitude, " ", 0, latitude.Length));

            // An alarm text as GBK hex and as UCS-2 bytes.
            string alarm = "报警A1";
            Console.WriteLine("GBK:         " + alarm + " -> " + Common.ConverToGBK(alarm));
            byte[] ucs2 = Common.StringToUnicode(alarm);
            Console.WriteLine("UCS-2:       " + alarm + " -> " + Common.ByteToHexStr(ucs2, " ", 0, ucs2.Length));
            Console.WriteLine("UCS-2 back:  " + Common.UnicodeToString(ucs2));
        }
    }
}
