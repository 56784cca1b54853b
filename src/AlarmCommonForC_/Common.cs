/*
 * Static, stateless helpers for turning binary message buffers into values and text and back:
 * big-endian integer packing, hex and BCD strings, marshalled struct copies, byte array joining
 * and slicing, GB2312 and UTF-16 text conversion, and coordinate-to-float encoding. The only
 * shared state is the code-page provider registered once by the static constructor, which every
 * GB2312 method needs. Several methods build on others: NetByteToInt and NetByteToshort read
 * through ByteToValue, GetLogLat chains XYDouble into RealDtoB, and ConverToGBK uses StrRight and
 * ByteToHexStr. Many methods catch every exception and return an empty or partial result, so
 * callers must check what comes back.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace AlarmCommon
{
    public class Common
    {
        /// <summary>
        /// Runs once before any static member of Common is used, so the provider is in place before
        /// any GB2312 lookup.
        /// </summary>
        static Common()
        {
            // Without this registration Encoding.GetEncoding("gb2312") throws on .NET Core and
            // later, where only a few encodings are built in.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// 计算时间差
        /// </summary>
        /// <param name="TimeType"></param>
        /// <param name="PreTime"></param>
        /// <returns></returns>
        public static int DateDiff(string TimeType, DateTime PreTime)
        {
            int intDiff = 0;
            // Duration makes the difference absolute, so a PreTime in the past or in the future
            // gives the same positive count.
            TimeSpan ts1 = PreTime.Subtract(DateTime.Now).Duration();

            // The unit is matched case-sensitively, and any other TimeType leaves intDiff at 0.
            // The int cast truncates toward zero, so times 90 seconds apart give 1 for "Minute".
            switch (TimeType)
            {
                case "Hour":
                    intDiff = (int)ts1.TotalHours;
                    break;
                case "Minute":
                    intDiff = (int)ts1.TotalMinutes;
                    break;
                case "Second":
                    intDiff = (int)ts1.TotalSeconds;
                    break;
                case "Milliseconds":
                    intDiff = (int)ts1.TotalMilliseconds;
                    break;

            }

            return intDiff;
        }

        /// <summary>
        /// Writes each of bcdlength bytes from startindex as two uppercase hex digits, so packed
        /// BCD bytes 0x12, 0x34 read as "1234". The range must lie inside bytes or the indexing
        /// throws.
        /// </summary>
        public static string bcd2Str(byte[] bytes, int startindex, int bcdlength)
        {
            string temp = "";
            for (int i = 0; i < bcdlength; i++)
            {
                temp += bytes[i + startindex].ToString("X").PadLeft(2, '0');

            }
            return temp;
        }

        /// <summary>
        /// 字符串转换为hex byte
        /// </summary>
        /// <param name="hexString"></param>
        /// <returns></returns>
        public static byte[] strToToHexByte(string hexString)
        {
            // Spaces are stripped first, so "0A 1B" and "0A1B" parse the same.
            hexString = hexString.Replace(" ", "");
            // An odd digit count gets a leading zero, so "ABC" becomes "0ABC" and yields 0x0A,
            // 0xBC. Any non-hex character makes Convert.ToByte throw.
            if (hexString.Length % 2 != 0)
                hexString = "0" + hexString;
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes;
        }

        public static byte[] EndianConvert(UInt32 dwEndian)
        {
            

            // GetBytes returns host byte order, and reversing gives big-endian on a little-endian
            // host, so 0x12345678 becomes 12 34 56 78.
            Byte[] bDWord = BitConverter.GetBytes(dwEndian);
           

            Array.Reverse(bDWord);
            return bDWord;
        }

        public static byte[] EndianConvert(UInt16 wEndian)
        {


            // Same reversal for 16 bits: 0x1234 becomes 12 34 on a little-endian host.
            Byte[] bDWord = BitConverter.GetBytes(wEndian);


            Array.Reverse(bDWord);
            return bDWord;
        }

        /// <summary>
        /// Decode a 4-byte big endian array to a UInt32
        /// </summary>
        /// <param name="m_data">The buffer containing the 4-byte value</param>
        /// <returns>The 4-byte value in host order</returns>
        public static UInt32 NetByteToInt(Byte[] m_data)
        {
            // Reads the first four bytes big-endian through ByteToValue, so the array must hold at
            // least four bytes.
            return (UInt32)ByteToValue(m_data, 0, 4);
        }

        /// <summary>
        /// Decode a 2-byte big endian value from a byte array
        /// </summary>
        /// <param name="m_data">The buffer containing the 2-byte value</param>
        /// <returns>THe 2-byte value in host order</returns>
        public static UInt16 NetByteToshort(Byte[] m_data)
        {
            // Reads the first two bytes big-endian, so {0x12, 0x34} gives 0x1234.
            return (UInt16)ByteToValue(m_data, 0, 2);
        }

        public static Int32 ByteToInt(Byte[] m_data)
        {
            // Unlike NetByteToInt this keeps host byte order with no reversal, so on a
            // little-endian host {0x78, 0x56, 0x34, 0x12} gives 0x12345678.
            return BitConverter.ToInt32(m_data, 0);
        }

        public static Int16 ByteToshort(Byte[] m_data)
        {
            // Host byte order, as in ByteToInt.
            return BitConverter.ToInt16(m_data, 0);
        }

        public static String numToString(UInt16 iItem)
        {
            String strRet = "";
            // Bits are emitted least significant first, so the string reads reversed from the
            // usual notation: 0x0006 gives "0110" followed by twelve zeros.
            for (int i = 0; i < 16; i++)
            {
                if ((((iItem >> i) & 1) == 0))
                    strRet += "0";
                else
                    strRet += "1";
            }
            return strRet;
        }

        public static String numToString(Byte iItem)
        {
            String strRet = "";
            // Same least-significant-first order for a byte: 6 gives "01100000".
            for (int i = 0; i < 8; i++)
            {
                if ((((iItem >> i) & 1) == 0))
                    strRet += "0";
                else
                    strRet += "1";
            }
            return strRet;
        }



        /// <summary>
        /// 将byte[]转成对应的struct
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="body"></param>
        /// <returns></returns>
        public static T BytesToStruct<T>(byte[] body)
        {
            object obj = null;
            // Marshal.SizeOf gives the unmanaged size of T, so T must have a layout the marshaller
            // can size.
            int structSize = Marshal.SizeOf(typeof(T));
            IntPtr buffer = Marshal.AllocHGlobal(structSize);
            try
            {
                // A null body skips the copy and leaves obj null.
                if (body != null)
                {
                    // Copies exactly structSize bytes, and extra bytes are ignored. A shorter body
                    // makes Marshal.Copy throw, the empty catch swallows the exception and obj
                    // stays null.
                    Marshal.Copy(body, 0, buffer, structSize);
                    obj = Marshal.PtrToStructure(buffer, typeof(T));
                }

            }
            catch
            {
            }
            // Reached on both paths because the catch swallows everything, so the unmanaged buffer
            // is released once in every case.
            Marshal.FreeHGlobal(buffer);
            return (T)obj;
        }

        /// <summary>
        /// 将byte[]转成对应的struct
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static object BytesToStuct(byte[] bytes, Type type)
        {
            //得到结构体的大小
            int size = Marshal.SizeOf(type);
            //byte数组长度小于结构体的大小
            if (size > bytes.Length)
            {
                //返回空
                return null;
            }
            //分配结构体大小的内存空间
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            //将byte数组拷到分配好的内存空间
            Marshal.Copy(bytes, 0, structPtr, size);
            //将内存空间转换为目标结构体
            object obj = Marshal.PtrToStructure(structPtr, type);
            //释放内存空间
            Marshal.FreeHGlobal(structPtr);
            //返回结构体
            return obj;
        }

        /// <summary>
        /// 将结构体转换为byte数组
        /// </summary>
        /// <param name="structObj">要转换的结构体</param>
        /// <returns>转换后的byte数组</returns>
        public static byte[] StructToBytes(object structObj)
        {
            //得到结构体的大小
            int size = Marshal.SizeOf(structObj);
            //创建byte数组
            byte[] bytes = new byte[size];
            //分配结构体大小的内存空间
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            //将结构体拷到分配好的内存空间
            Marshal.StructureToPtr(structObj, structPtr, false);
            //从内存空间拷到byte数组
            Marshal.Copy(structPtr, bytes, 0, size);
            //释放内存空间
            Marshal.FreeHGlobal(structPtr);
            //返回byte数组
            return bytes;
        }

        #region byte型加法相关

        /// <summary>
        /// byte数组相加
        /// </summary>
        /// <param name="firstByte">第一个byte数组</param>
        /// <param name="secondByte">第二个byte数组</param>
        /// <returns>相加后的数组</returns>
        public static byte[] AddByte(byte[] firstByte, byte[] secondByte)
        {
            // iLen is the write position in returnByte and keeps advancing across both loops, so
            // the second array lands right after the first.
            int iLen = 0;
            //1. 判断是否NULL
            if ((null == firstByte) && (null == secondByte))
                return null;

            // When one side is null the other array itself is returned, not a copy, so later
            // changes to the result also change that argument.
            if (null == firstByte)
                return secondByte;

            if (null == secondByte)
                return firstByte;
            //2. 计算长度
            int allLenth = firstByte.Length + secondByte.Length;

            //3. 进行增加
            byte[] returnByte = new byte[allLenth];
            // Example: {1, 2} and {3} give {1, 2, 3}.
            for (int i = 0; i < firstByte.Length; i++)
                returnByte[iLen++] = firstByte[i];

            for (int i = 0; i < secondByte.Length; i++)
                returnByte[iLen++] = secondByte[i];

            //4. 返回结果
            return returnByte;
        }

        /// <summary>
        /// byte数组相加
        /// </summary>
        /// <param name="firstByte">第一个数组</param>
        /// <param name="value">数据</param>
        /// <returns></returns>
        public static byte[] AddByte(byte[] firstByte, byte value)
        {
            // The result is one byte longer than firstByte, or one byte long when firstByte is
            // null.
            int iLen = 1;

            if (null != firstByte)
                iLen += firstByte.Length;

            byte[] ret = new byte[iLen];

            // With a null firstByte, iLen - 1 is 0, so the loop never indexes the array and the
            // result is {value}.
            for (int i = 0; i < iLen - 1; i++)
            {
                ret[i] = firstByte[i];
            }
            // value always goes in the last slot, so {1, 2} plus 9 gives {1, 2, 9}.
            ret[iLen - 1] = value;

            return ret;
        }

        #endregion

        #region Byte转换为字符相关

        /// <summary>
        /// 将byte转换为str
        /// </summary>
        /// <param name="byteTemp">byte码流</param>
        /// <returns></returns>
        public static string ByteToStr(Byte[] byteTemp)
        {
            //将byte码流转换为str
            return Encoding.ASCII.GetString(byteTemp);
        }
        /// <summary>
        /// 将byte转换为str
        /// </summary>
        /// <param name="byteTemp">byte码流</param>
        /// <param name="idx">开始</param>
        /// <param name="len">长度</param>
        /// <returns>返回的字符</returns>
        public static string ByteToStr(Byte[] byteTemp, int idx, int len)
        {
            // Stays empty if the scan below throws, so an out-of-range idx or len returns ""
            // instead of an exception.
            string str = "";
            int i = 0;
            try
            { 
                // Stops at the first 0x1A, leaving i as the count of bytes before it, or len if
                // there is none. Bytes 'A', 'B', 0x1A, 'C' with idx 0 and len 4 give "AB". ASCII
                // decoding turns bytes above 0x7F into '?'.
                for(i=0;i<len;i++)
                {
                     if (byteTemp[i+idx]==0x1A)
                     {
                          break;
                      }
                }

                //将byte码流转换为str
                str = Encoding.ASCII.GetString(byteTemp, idx, i);
                return str;
            }
            catch
            {
                return str;
            }
        }

        /// <summary>
        /// 把字节数组转换为16进制字符串
        /// </summary>
        /// <param name="sourceByte">原byte[]</param>
        /// <param name="splitChar">分割字符  取值：“” or “ ”</param>
        /// <param name="start">开始转换位置</param>
        /// <param name="len">转换长度</param>
        /// <returns></returns>
        public static string ByteToHexStr(byte[] sourceByte, string splitChar, int start, int len)
        {
            // str is returned unchanged for a null array, so a null array and an empty range both
            // give "".
            string str = "";
            string tempStr = "";
            if (null == sourceByte) return str;

            // The loop ends at the array end as well as at start + len, so an over-long len is
            // clipped instead of throwing. A start past the end gives "".
            for (int i = start; (i < sourceByte.Length) && (i < (start + len)); i++)
            {
                // The separator goes before every byte except the first, so {0x0A, 0xFF} with " "
                // gives "0A FF" with no trailing space.
                if (i != start)
                    str += splitChar;

                tempStr = sourceByte[i].ToString("X").PadLeft(2, '0');


                str += tempStr;
            }
            return str;
        }

        public static string ByteToHexStr(byte[] buf)
        {
            string tmp = "";
            string ret = "";
            for (int i = 0; i < buf.Length; i++)
            {
                // Prefixing "0" and keeping the last two characters pads single-digit values, so
                // 0x5 gives "05".
                tmp = "0" + buf[i].ToString("X");
                // Every byte is followed by a space, the last one included, so {0x0A, 0xFF} gives
                // "0A FF ".
                ret = ret + tmp.Substring(tmp.Length - 2) + " ";
            }

            return ret;
        }

        public static string ByteToHexStr(byte[] buf, int len)
        {
            string tmp = "";
            string ret = "";

            // len is clipped to the array length, and a negative len gives "". The output has no
            // separators.
            if (len > buf.Length) len = buf.Length;

            for (int i = 0; i < len; i++)
            {
                tmp = "0" + buf[i].ToString("X");
                ret = ret + tmp.Substring(tmp.Length - 2);
            }

            return ret;
        }

        /// <summary>
        /// hex str 转为 hex byte
        /// </summary>
        /// <param name="hexStr"></param>
        /// <returns></returns>
        public static byte[] HexStrToByte(string hexStr)
        {
            // Only outer whitespace is trimmed. Inner spaces are parsed as digits and fail.
            hexStr = hexStr.Trim();

            // The array is sized as Length / 2, so an odd final digit is dropped: "ABC" yields
            // only 0xAB.
            byte[] bytes = new byte[hexStr.Length / 2];
            string tmpStr = "";
            int idx = 0;
            int byteIdx = 0;
            try
            {
                for (idx = 0; idx < hexStr.Length - 1; idx += 2)
                {
                    tmpStr = hexStr.Substring(idx, 2);

                    if (tmpStr.Length > 1)
                    {
                        bytes[byteIdx] = Convert.ToByte(tmpStr, 16);
                        byteIdx++;
                    }
                }
                return bytes;
            }
            catch
            {
                // A non-hex pair makes Convert.ToByte throw, and the array comes back with the
                // bytes parsed so far and zeros after them, so "AAZZBB" gives {0xAA, 0, 0}.
                return bytes;
            }
        }

        #endregion

        #region Byte相关操作

        /// <summary>
        /// 连接两个字节
        /// </summary>
        /// <param name="firstByte"></param>
        /// <param name="secondByte"></param>
        /// <returns></returns>
        public static byte[] ConnectByte(byte[] firstByte, byte[] secondByte)
        {
            int iLen = 0;
            byte[] retByte = null;
            try
            {
                // Null handling matches AddByte: both null gives null, and when one side is null
                // the other array itself is returned.
                if ((null == firstByte) && (null == secondByte))
                    return null;

                if (null == firstByte)
                    return secondByte;

                if (null == secondByte)
                    return firstByte;

                retByte = new byte[firstByte.Length + secondByte.Length];
                for (int i = 0; i < firstByte.Length; i++)
                    retByte[iLen++] = firstByte[i];
                for (int i = 0; i < secondByte.Length; i++)
                    retByte[iLen++] = secondByte[i];

                return retByte;
            }
            catch
            {
                // Any exception during allocation or copying yields null, never a partial array.
                return null;

            }
        }

        public static byte[] ConnectByte(byte firstByte, byte[] secondByte)
        {
            int iLen = 0;
            byte[] retByte = null;
            try
            {
                // A null tail returns null and drops firstByte too, unlike the array overload,
                // which keeps the non-null side.
                if (null == secondByte)
                    return null;

                retByte = new byte[secondByte.Length + 1];

                // firstByte goes at index 0 and the tail follows, so 7 and {1, 2} give {7, 1, 2}.
                retByte[iLen++] = firstByte;

                for (int i = 0; i < secondByte.Length; i++)
                    retByte[iLen++] = secondByte[i];

                return retByte;
            }
            catch
            {
                return null;

            }
        }

        /// <summary>
        /// 拷贝字节数据到新的字节数组中
        /// </summary>
        /// <param name="btSource">源字节数组数据</param>
        /// <param name="beginIdx">源字节的数据起始下标</param>
        /// <param name="len">拷贝长度</param>
        /// <param name="btAim">目的字节数组数据</param>
        /// <returns></returns>
        public static bool CopyByte(byte[] btSource, int beginIdx, int len, ref byte[] btAim)
        {
            try
            {
                // All checks run before btAim is touched, so on false the caller's array is left
                // as it was.
                if (beginIdx < 0 || len < 0)
                    return false;
                // Rejects a beginIdx at or past the end even when len is 0, so an empty source
                // always returns false.
                if (beginIdx > (btSource.Length - 1))
                    return false;
                // Example: a 10-byte source accepts beginIdx 8 with len 2 but rejects len 3.
                if ((beginIdx + len) > btSource.Length)
                    return false;

                // btAim is replaced by a new array, never filled in place.
                btAim = new byte[len];

                for (int i = 0; i < len; i++)
                {
                    btAim[i] = btSource[beginIdx + i];
                }

                return true;
            }
            catch
            {
                // A null btSource throws on Length inside the try and comes back as false.
                return false;
            }
        }



        /// <summary>
        /// 由Unicode码转为GBK码
        /// </summary>
        /// <param name="strSrc">unicode字符串</param>
        /// <returns></returns>
        public static string ConverToGBK(string strSrc)
        {
            // A one-element buffer is reused so that each encoding call sees a single character.
            char[] arrChar = new char[1];
            string strResult = "";
            try
            {
                for (int i = 0; i < strSrc.Length; i++)
                {
                    arrChar[0] = strSrc[i];
                    // Printable ASCII, space through tilde, is not encoded as itself. It is mapped
                    // into GB2312 row A3, which holds the full-width forms.
                    if ((arrChar[0] >= 32) && (arrChar[0] <= 126))
                    {
                        // Adding 128 moves the code into 0xA0 to 0xFE, so 'A' (0x41) becomes 0xC1.
                        // UTF-16LE puts that value in the low byte, so ArrUTF[0] is 0xC1 and
                        // "A3C1" is appended.
                        arrChar[0] = (char)(arrChar[0] + 128);
                        byte[] ArrUTF = System.Text.Encoding.Unicode.GetBytes(arrChar);
                        strResult = strResult + "A3" + StrRight("00" + (ArrUTF[0]).ToString("X"), 2);
                    }
                    else
                    {
                        byte[] ArrUTF = System.Text.Encoding.Unicode.GetBytes(arrChar);
                        System.Text.Encoding srcEncoding = System.Text.Encoding.Unicode;
                        // Every other character goes through the GB2312 encoder, and its bytes are
                        // appended as hex by ByteToHexStr, two digits per byte with no separators.
                        System.Text.Encoding dstEncoding = System.Text.Encoding.GetEncoding("gb2312");
                        ArrUTF = System.Text.Encoding.Convert(srcEncoding, dstEncoding, ArrUTF);
                        strResult = strResult + ByteToHexStr(ArrUTF, ArrUTF.Length);
                    }
                }
                // The result is a hex string of GB2312 codes, not text: "A1" gives "A3C1A3B1".
                return strResult;
            }
            catch
            {
                // On a failure the hex built so far is returned, so a null strSrc gives "".
                return strResult;
            }
        }

        /// <summary>
        /// 获得右边截取位置的字符串
        /// </summary>
        /// <param name="strSource">字符串</param>
        /// <param name="len">长度</param>
        /// <returns></returns>
        public static string StrRight(string strSource, int len)
        {
            try
            {
                // Keeps the last len characters, and a string no longer than len comes back whole.
                // A null string or a negative len throws inside the try and returns "".
                if (strSource.Length > len)
                    return strSource.Substring(strSource.Length - len, len);

                return strSource;
            }

            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 获得左边截取位置的字符串
        /// </summary>
        /// <param name="strSource"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static string StrLeft(string strSource, int len)
        {
            try
            {
                // len is clipped to the string length. A negative len or a null string throws
                // inside the try and returns "".
                if (strSource.Length <= len)
                    len = strSource.Length;

                return strSource.Substring(0, len);
            }
            catch
            {
                return "";
            }
        }



        /// <summary>
        /// GBData 转 UTF8
        /// </summary>
        /// <param name="text">要转换的字符串</param>
        /// <returns></returns>
        public static string gb2312_utf8(string text)
        {
            // Needs the provider registered in the static constructor. The text is encoded to
            // GB2312, converted to UTF-8 and decoded again, so characters GB2312 holds come back
            // unchanged and the others are altered by the encoder's fallback.
            System.Text.Encoding g = System.Text.Encoding.GetEncoding("gb2312");
            System.Text.Encoding u = System.Text.Encoding.GetEncoding("utf-8");
            byte[] gb;
            gb = g.GetBytes(text);
            gb = System.Text.Encoding.Convert(g, u, gb);
            return u.GetString(gb);
        }

        /// <summary>
        /// utf8 转 GBData
        /// </summary>
        /// <param name="text">要转换的字符串</param>
        /// <returns></returns>
        public static string utf8_gb2312(string text)
        {
            // The UTF-8 bytes are converted to GB2312 and decoded with GB2312, so only characters
            // GB2312 lacks change.
            System.Text.Encoding utf8 = System.Text.Encoding.GetEncoding("utf-8");
            System.Text.Encoding gb = System.Text.Encoding.GetEncoding("gb2312");
            byte[] utf;
            utf = utf8.GetBytes(text);
            utf = System.Text.Encoding.Convert(utf8, gb, utf);
            return gb.GetString(utf);
        }

        /// <summary>
        /// String字符转为Unicode
        /// </summary>
        /// <param name="strSource"></param>
        /// <returns>Unicode的字节组</returns>
        public static Byte[] StringToUnicode(string strSource)
        {
            // Only the empty string returns null. A null argument passes this comparison and then
            // throws on Length.
            if (strSource == "")
                return null;

            string tmpStr = "";
            string char2 = "";
            for (int i = 0; i < strSource.Length; i++)
            {
                // AscW gives the UTF-16 code unit and Hex formats it, padded to four digits, so
                // 'A' becomes "0041".
                char2 = Microsoft.VisualBasic.Conversion.Hex(Microsoft.VisualBasic.Strings.AscW(strSource.Substring(i, 1)));
                char2 = char2.PadLeft(4, '0');
                tmpStr += char2;
            }

            // Every four hex digits become two bytes, high byte first, so "AB" gives {0x00, 0x41,
            // 0x00, 0x42}, which is big-endian UTF-16.
            byte[] retByte = new byte[tmpStr.Length / 2];
            for (int i = 0; i < retByte.Length; i++)
                retByte[i] = Convert.ToByte(tmpStr.Substring(i * 2, 2), 16);
            return retByte;
        }

        /// <summary>
        /// 将Unicode字节转换String
        /// </summary>
        /// <param name="unicByte"></param>
        /// <returns></returns>
        public static string UnicodeToString(Byte[] unicByte)
        {
            string tmpStr = "";

            // Reverses StringToUnicode: the bytes are formatted as hex and read back four digits,
            // that is two bytes, at a time.
            if (null == unicByte)
                return "";

            for (int i = 0; i < unicByte.Length; i++)
                tmpStr += unicByte[i].ToString("X2");

            // Fewer than two bytes yield "".
            if (tmpStr.Length < 4)
                return "";

            string strRetStr = "";
            while (true)
            {
                string strTmpStr = "";
                strTmpStr = tmpStr.Substring(0, 4);
                tmpStr = tmpStr.Substring(4);
                // Val reads the "&h" prefix as hexadecimal and ChrW turns the code into a char, so
                // each byte pair is read big-endian.
                strRetStr += Microsoft.VisualBasic.Strings.ChrW((int)Microsoft.VisualBasic.Conversion.Val("&h" + strTmpStr)).ToString();
                // Stops when fewer than four digits remain, so a trailing odd byte is ignored:
                // {0x00, 0x41, 0x00} gives "A".
                if (tmpStr.Length < 4)
                    break;
            }
            return strRetStr;
        }

        /// <summary>
        /// GBK字节转Unicode
        /// </summary>
        /// <param name="GbkByte"></param>
        /// <returns></returns>
        public static string GBKByteToUnicode(byte[] GbkByte)
        {
            byte[] srcbyte;
            System.Text.Encoding srcEncoding = System.Text.Encoding.GetEncoding("gb2312");
            System.Text.Encoding dstEncoding = System.Text.Encoding.Unicode;
            // The GB2312 bytes are converted to UTF-16LE and then decoded, which gives the same
            // string as decoding them with GB2312 directly.
            srcbyte = System.Text.Encoding.Convert(srcEncoding, dstEncoding, GbkByte);
            return System.Text.Encoding.Unicode.GetString(srcbyte);
        }

        /// <summary>
        /// GBK字节转Unicode
        /// </summary>
        /// <param name="GbkByte">Gbk字节</param>
        /// <param name="idx">从这个数组中提取字节开始的位置</param>
        /// <param name="len">提取这个数组中的字节长度</param>
        /// <returns></returns>
        public static string GBKByteToUnicode(byte[] GbkByte, int idx, int len)
        {
            byte[] srcbyte;
            System.Text.Encoding srcEncoding = System.Text.Encoding.GetEncoding("gb2312");
            System.Text.Encoding dstEncoding = System.Text.Encoding.Unicode;
            // Only len bytes from idx are converted, and that range must lie inside GbkByte.
            srcbyte = System.Text.Encoding.Convert(srcEncoding, dstEncoding, GbkByte, idx, len);

            return System.Text.Encoding.Unicode.GetString(srcbyte);
        }

        #endregion

        #region Value与Byte转换相关

        public static ulong ByteToValue(Byte[] byteTemp, int index, int ilen)
        {
            // The bytes are right-aligned in an 8-byte buffer so that the value is zero-extended.
            Byte[] byteTemp2 = new Byte[8];
            for (int i = 0; i < ilen; i++)
            {
                // ilen must be 0 to 8. A larger ilen makes the index negative and throws.
                byteTemp2[8 - ilen + i] = byteTemp[index + i];
            }
            // Reversing turns the big-endian buffer into little-endian order for BitConverter,
            // which assumes a little-endian host. {0x12, 0x34} with ilen 2 becomes 00..00 12 34,
            // then 34 12 00..00 after the reverse, and is read as 0x1234.
            Array.Reverse(byteTemp2);
            return BitConverter.ToUInt64(byteTemp2, 0);
        }

        public static Byte[] ValueToByte(int value, int byteLen)
        {
            Byte[] byteTemp = new Byte[byteLen];
            // Fills from the last index backward, so the result is big-endian and keeps only the
            // low byteLen bytes: 0x1234 gives {0x00, 0x12, 0x34} with byteLen 3 and {0x34} with
            // byteLen 1.
            for (int i = byteLen - 1; i > -1; i--)
            {
                // The mask keeps Convert.ToByte in range. For negative values the arithmetic shift
                // carries sign bits, so -1 with byteLen 2 gives {0xFF, 0xFF}.
                byteTemp[i] = Convert.ToByte(value & 0xFF);
                value = value >> 8;
            }
            return byteTemp;
        }

        public static byte[] GetLogLat(double latlog)
        {
            // Degrees are first rewritten as degrees and minutes packed into one number, then
            // encoded as a four-byte single-precision float, most significant byte first.
            double temp = XYDouble(latlog);
            return RealDtoB(temp);
        }

        public static byte[] RealDtoB(double number)
        {
            double temp1, fraction, fraction1;
            byte[] retByte = new byte[4];
            string temp = null, fraction2 = "", tempe, tempf2, tempk = "", tempxstu;
            int mytemp1, i = 1, digit;
            int e = 127;
            string tempsign, tempexponent, tempf, tempexponent1, tempfraction;
            string tempbit1, tempbit2, tempbit3, tempbit4;
            // Both +0 and -0 give four zero bytes.
            if (Math.Abs(number) == 0)
            {
                retByte[0] = 0;
                retByte[1] = 0;
                retByte[2] = 0;
                retByte[3] = 0;
            }
            else
            {
                // The sign bit is 1 for negative numbers, and the rest of the method works on the
                // magnitude.
                if (number > 0)
                    tempsign = "0";
                else
                    tempsign = "1";
                // The integer part becomes a binary string, and Convert.ToInt32 limits the
                // magnitude to the int range.
                temp1 = Math.Floor(Math.Abs(number));
                mytemp1 = Convert.ToInt32(temp1);
                temp = Convert.ToString(mytemp1, 2);
                fraction = Math.Abs(number) - temp1;
                // Fraction bits come from repeated doubling, at most 23, stopping early once the
                // fraction is exact: 0.25 gives "01".
                for (i = 0; fraction != 0 && i < 23; i += 1)
                {
                    fraction1 = fraction * 2;
                    tempxstu = Math.Floor(fraction1).ToString();
                    fraction2 = fraction2 + tempxstu.Substring(0, 1);
                    temp1 = Math.Floor(fraction1);
                    fraction = fraction1 - temp1;
                }
                tempf2 = temp + "." + fraction2;
                tempk = tempf2.Substring(0, 1);
                // A leading "1" means the magnitude is at least 1, so the exponent is the integer
                // bit count minus one plus the bias 127.
                if (tempk.Equals("1"))
                {
                    digit = temp.Length;
                    // Example: 3130 is 110000111010, which has 12 bits, so the exponent is 138,
                    // that is 10001010.
                    tempexponent = Convert.ToString(digit + e - 1, 2);
                    mytemp1 = tempexponent.Length;
                    if (mytemp1 < 8)
                    {
                        for (i = 0, tempe = ""; i < 8 - mytemp1; i++)
                            tempe += "0";
                        tempexponent = tempe + tempexponent;
                    }
                    // The mantissa drops the implicit leading 1 and takes the remaining integer
                    // bits, then the fraction bits, cut (not rounded) to 23.
                    tempexponent1 = temp.Substring(1, digit - 1) + fraction2;
                    digit = tempexponent1.Length;
                    if (digit > 23)
                        tempfraction = tempexponent1.Substring(0, 23);
                    else
                        tempfraction = tempexponent1;
                }
                else
                {
                    // Below 1, the exponent comes from the first 1 in the fraction: 0.25 has it at
                    // index 1, so the exponent is 127 - 2 = 125.
                    digit = fraction2.IndexOf("1");
                    tempexponent = Convert.ToString(e - (digit + 1), 2);
                    mytemp1 = tempexponent.Length;
                    if (mytemp1 < 8)
                    {
                        for (i = 0, tempe = ""; i < 8 - mytemp1; i++)
                            tempe += "0";
                        tempexponent = tempe + tempexponent;
                    }
                    mytemp1 = fraction2.Length;
                    // When that 1 is the last fraction bit the mantissa is just "0", which is
                    // padded below.
                    if (mytemp1 == digit + 1)
                        tempfraction = "0";
                    else
                        tempfraction = fraction2.Substring(digit + 1);
                }
                tempf = tempsign + tempexponent + tempfraction;
                digit = tempf.Length;
                // Short bit strings are padded on the right with zeros to 32 bits, so 3130 becomes
                // 0, 10001010, 10000111010 and then zeros.
                if (digit < 32)
                {
                    for (i = 0; i < 32 - digit; i++)
                        tempf += "0";
                }
                tempbit1 = tempf.Substring(0, 8);
                tempbit2 = tempf.Substring(8, 8);
                tempbit3 = tempf.Substring(16, 8);
                tempbit4 = tempf.Substring(24, 8);
                // The four 8-bit groups are written most significant first: 3130 gives 45 43 A0 00
                // and 0.25 gives 3E 80 00 00.
                retByte[0] = Convert.ToByte(tempbit1, 2);
                retByte[1] = Convert.ToByte(tempbit2, 2);
                retByte[2] = Convert.ToByte(tempbit3, 2);
                retByte[3] = Convert.ToByte(tempbit4, 2);
            }
            return retByte;
        }

        private static double XYDouble(double latlog)
        {
            int degrees = 0;
            double minutesPart = 0;
            double ret = 0;

            // latlog % 1 keeps the sign, so subtracting it truncates toward zero for both signs.
            degrees = Convert.ToInt32((latlog - (latlog % 1)));
            minutesPart = latlog - degrees;
            // The fractional degrees become minutes and move two decimal places: 31.5 gives 31 +
            // 30 / 100 = 31.30, returned as 3130, and -31.5 gives -3130.
            ret = degrees + ((minutesPart * 60) / 100);

            return ret * 100;
        }

        public static byte[] StrToByte(string strTmp)
        {
            // Characters outside ASCII become '?'.
            return Encoding.ASCII.GetBytes(strTmp);
        }


        public static byte[] StrToByte(string strTmp, int idx, int len)
        {
            // The result is always len bytes long. idx and len index the string, and an
            // out-of-range pair throws.
            byte[] bytestrTmp = new byte[len];
            Encoding.ASCII.GetBytes(strTmp, idx, len, bytestrTmp, 0);
            return bytestrTmp;
        }

        /// <summary>
        /// 获得当前时间字符串
        /// </summary>
        /// <returns></returns>
        public static string TimeStr()
        {
            // Local time as 14 digits on a 24-hour clock, with no separators.
            return DateTime.Now.ToString("yyyyMMddHHmmss");

        }

        public static bool GetHeadDeviceNO(byte[] gpsdata, ref string deviceNO)
        {
            try
            {
                // The number is read from a fixed window of up to 16 bytes starting at offset 11.
                int iLen = 16;
                int iIdx = 11;

                try
                {
                    for (int i = 0; i < iLen; i++)
                    {
                        // A NUL byte ends the number early and still counts as success.
                        if (gpsdata[iIdx + i] == '\0')
                            return true;


                        // Characters are appended to whatever deviceNO already holds, so a caller
                        // must pass an empty string to get only this number.
                        deviceNO += (char)gpsdata[iIdx + i];

                    }

                    return true;
                }
                catch
                {
                    // A buffer that ends inside the window throws here and returns false, but the
                    // characters read before that are already in deviceNO.
                    return false;
                }


            }
            catch
            {
                return false;
            }
        }

        #endregion

    }
}
