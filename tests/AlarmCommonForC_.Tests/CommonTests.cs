/*
 * Checks Common's static helpers with xUnit facts, each feeding fixed inputs and comparing with
 * literal expected bytes, text or numbers. The facts share no state and may run in any order; only
 * the time checks depend on the clock, building past moments from DateTime.Now.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using AlarmCommon;
using Xunit;

namespace AlarmCommonForC_.Tests
{
    public class CommonTests
    {
        /// <summary>
        /// Pack = 1 leaves no padding, so the struct marshals to 1 + 2 + 4 = 7 bytes in field
        /// order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Header
        {
            public byte Flag;
            public UInt16 Length;
            public UInt32 Id;
        }

        [Fact]
        public void TimeDifferenceAndTimestamp()
        {
            // Each moment lies whole units back, so exact counts are expected; milliseconds get
            // only a range, since time passes before the call.
            Assert.Equal(3, Common.DateDiff("Hour", DateTime.Now.AddHours(-3)));
            Assert.Equal(5, Common.DateDiff("Minute", DateTime.Now.AddMinutes(-5)));
            Assert.Equal(7, Common.DateDiff("Second", DateTime.Now.AddSeconds(-7)));
            Assert.InRange(Common.DateDiff("Milliseconds", DateTime.Now.AddSeconds(-2)), 2000, 2999);
            // "Day" is expected to give 0 even two days back.
            Assert.Equal(0, Common.DateDiff("Day", DateTime.Now.AddDays(-2)));

            DateTime stamp = DateTime.ParseExact(Common.TimeStr(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            Assert.InRange((DateTime.Now - stamp).TotalSeconds, 0, 60);
        }

        [Fact]
        public void HexTextAndBytes()
        {
            byte[] buf = { 0x0A, 0xB1, 0x02 };
            Assert.Equal("B102", Common.bcd2Str(buf, 1, 2));
            Assert.Equal(new byte[] { 0x01, 0x23 }, Common.strToToHexByte("1 23"));
            // Start 1 with count 5 overruns the array, yet just the two remaining bytes come out.
            Assert.Equal("B1 02", Common.ByteToHexStr(buf, " ", 1, 5));
            Assert.Equal("0A B1 02 ", Common.ByteToHexStr(buf));
            Assert.Equal("0AB1", Common.ByteToHexStr(buf, 2));
            Assert.Equal(buf, Common.HexStrToByte(" 0aB102 "));
            // After the unparsable ZZ, that byte and the later 11 are expected as zero, with the
            // length still one byte per character pair.
            Assert.Equal(new byte[] { 0x0A, 0x00, 0x00 }, Common.HexStrToByte("0AZZ11"));
        }

        [Fact]
        public void IntegerByteOrder()
        {
            // These conversions are big-endian, most significant byte first; ByteToInt and
            // ByteToshort below read little-endian.
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, Common.EndianConvert((UInt32)0x01020304));
            Assert.Equal(new byte[] { 1, 2 }, Common.EndianConvert((UInt16)0x0102));
            Assert.Equal(0x01020304u, Common.NetByteToInt(new byte[] { 1, 2, 3, 4 }));
            Assert.Equal((UInt16)0x0102, Common.NetByteToshort(new byte[] { 1, 2 }));
            Assert.Equal(0x01020304, Common.ByteToInt(new byte[] { 4, 3, 2, 1 }));
            Assert.Equal((Int16)(-2), Common.ByteToshort(new byte[] { 0xFE, 0xFF }));
            Assert.Equal(new byte[] { 1, 2, 3 }, Common.ValueToByte(0x010203, 3));
            // ValueToByte keeps the low count bytes big-endian, so -2 in two bytes is FF FE.
            Assert.Equal(new byte[] { 0xFF, 0xFE }, Common.ValueToByte(-2, 2));
            Assert.Equal(258UL, Common.ByteToValue(Common.ValueToByte(258, 2), 0, 2));
            // ByteToValue reads count bytes big-endian from the start: 01 02 03 gives 66051, and
            // eight bytes give 1 x 2^32 + 2 = 4294967298.
            Assert.Equal(66051UL, Common.ByteToValue(new byte[] { 9, 1, 2, 3 }, 1, 3));
            Assert.Equal(4294967298UL, Common.ByteToValue(new byte[] { 0, 0, 0, 1, 0, 0, 0, 2 }, 0, 8));
        }

        [Fact]
        public void BitStringsLowestBitFirst()
        {
            // Bit 0 comes first: 0x8003 sets bits 0, 1 and 15, so the string opens "11" and ends
            // "1".
            Assert.Equal("1100000000000001", Common.numToString((UInt16)0x8003));
            Assert.Equal("01100000", Common.numToString((Byte)0x06));
        }

        [Fact]
        public void StructsAndBytes()
        {
            Header header = new Header { Flag = 1, Length = 0x0203, Id = 0x04050607 };
            byte[] bytes = Common.StructToBytes(header);
            // Length and Id come out low byte first, so the expected bytes assume a little-endian
            // machine.
            Assert.Equal(new byte[] { 1, 3, 2, 7, 6, 5, 4 }, bytes);
            Assert.Equal(header, Common.BytesToStruct<Header>(bytes));
            Assert.Equal(header, Common.BytesToStuct(bytes, typeof(Header)));
            Assert.Null(Common.BytesToStuct(new byte[6], typeof(Header)));
        }

        [Fact]
        public void JoiningAndCopyingByteArrays()
        {
            Assert.Equal(new byte[] { 1, 2, 3 }, Common.AddByte(new byte[] { 1, 2 }, new byte[] { 3 }));
            // A null first array counts as empty, but two nulls give null.
            Assert.Null(Common.AddByte(null, (byte[])null));
            Assert.Equal(new byte[] { 3 }, Common.AddByte(null, new byte[] { 3 }));
            Assert.Equal(new byte[] { 1, 9 }, Common.AddByte(new byte[] { 1 }, (byte)9));
            Assert.Equal(new byte[] { 9 }, Common.AddByte(null, (byte)9));

            Assert.Equal(new byte[] { 1, 2, 3 }, Common.ConnectByte(new byte[] { 1 }, new byte[] { 2, 3 }));
            Assert.Equal(new byte[] { 1 }, Common.ConnectByte(new byte[] { 1 }, null));
            Assert.Equal(new byte[] { 1, 2 }, Common.ConnectByte((byte)1, new byte[] { 2 }));
            Assert.Null(Common.ConnectByte((byte)1, null));

            byte[] source = { 1, 2, 3, 4 };
            byte[] aim = null;
            // CopyByte hands a new array back through aim; it fails when start plus count passes
            // the end, count is 0, start is negative or the source is null.
            Assert.True(Common.CopyByte(source, 1, 2, ref aim));
            Assert.Equal(new byte[] { 2, 3 }, aim);
            Assert.False(Common.CopyByte(source, 3, 2, ref aim));
            Assert.False(Common.CopyByte(source, 4, 0, ref aim));
            Assert.False(Common.CopyByte(source, -1, 2, ref aim));
            Assert.False(Common.CopyByte(null, 0, 1, ref aim));
        }

        [Fact]
        public void AsciiTextAndBytes()
        {
            Assert.Equal("AB", Common.ByteToStr(new byte[] { 0x41, 0x42 }));
            // From index 1 only A and B come back; neither 0x1A nor the C after it appears.
            Assert.Equal("AB", Common.ByteToStr(new byte[] { 0x30, 0x41, 0x42, 0x1A, 0x43 }, 1, 4));
            Assert.Equal(new byte[] { 0x41, 0x42 }, Common.StrToByte("AB"));
            Assert.Equal(new byte[] { 0x41, 0x42 }, Common.StrToByte("xAByz", 1, 2));
        }

        [Fact]
        public void LeftAndRightSubstrings()
        {
            Assert.Equal("ab", Common.StrLeft("abcdef", 2));
            Assert.Equal("ef", Common.StrRight("abcdef", 2));
            Assert.Equal("ab", Common.StrLeft("ab", 5));
            Assert.Equal("ab", Common.StrRight("ab", 5));
        }

        [Fact]
        public void GbkText()
        {
            // ASCII letters and digits come out as two bytes each, like the Chinese text, while
            // the newline below stays one byte, 0A.
            Assert.Equal("A3C1A3B1D6D0CEC4", Common.ConverToGBK("A1中文"));
            Assert.Equal("A3C10AA3C2", Common.ConverToGBK("A\nB"));
            Assert.Equal("报警", Common.GBKByteToUnicode(new byte[] { 0xB1, 0xA8, 0xBE, 0xAF }));
            Assert.Equal("中文", Common.GBKByteToUnicode(new byte[] { 0x41, 0xD6, 0xD0, 0xCE, 0xC4 }, 1, 4));
            Assert.Equal("报警", Common.gb2312_utf8("报警"));
            Assert.Equal("报警", Common.utf8_gb2312("报警"));
        }

        [Fact]
        public void Ucs2TextAndBytes()
        {
            byte[] alarm = Common.StringToUnicode("报警A");
            // Two bytes per character, high byte first: A is 00 41 and Ж (U+0416) is 04 16.
            Assert.Equal(new byte[] { 0x62, 0xA5, 0x8B, 0x66, 0x00, 0x41 }, alarm);
            Assert.Equal("报警A", Common.UnicodeToString(alarm));
            byte[] mixed = Common.StringToUnicode("a\nЖ");
            Assert.Equal(new byte[] { 0x00, 0x61, 0x00, 0x0A, 0x04, 0x16 }, mixed);
            Assert.Equal("a\nЖ", Common.UnicodeToString(mixed));
            Assert.Null(Common.StringToUnicode(""));
            Assert.Equal("", Common.UnicodeToString(null));
        }

        [Fact]
        public void CoordinatesAsFourByteFloat()
        {
            Assert.Equal(new byte[] { 0x46, 0x35, 0xB8, 0x00 }, Common.GetLogLat(116.5));
            Assert.Equal(new byte[] { 0x45, 0x76, 0x90, 0x00 }, Common.GetLogLat(39.75));
            // Against 116.5, the first byte differs only by the sign bit, 0xC6 versus 0x46.
            Assert.Equal(new byte[] { 0xC6, 0x35, 0x7C, 0x00 }, Common.GetLogLat(-116.25));
            Assert.Equal(new byte[] { 0, 0, 0, 0 }, Common.RealDtoB(0));
        }

        [Fact]
        public void DeviceNumberFromPacketHeader()
        {
            byte[] head = new byte[11];
            string deviceNO = "";
            Assert.True(Common.GetHeadDeviceNO(Common.ConnectByte(head, Common.StrToByte("1380\0")), ref deviceNO));
            Assert.Equal("1380", deviceNO);

            deviceNO = "";
            // Without a terminator at most 16 characters are taken, so the G is dropped.
            Assert.True(Common.GetHeadDeviceNO(Common.ConnectByte(head, Common.StrToByte("0123456789ABCDEFG")), ref deviceNO));
            Assert.Equal("0123456789ABCDEF", deviceNO);

            deviceNO = "";
            // A 5-byte packet ends inside the 11-byte head, so nothing is found.
            Assert.False(Common.GetHeadDeviceNO(new byte[5], ref deviceNO));
        }
    }
}
