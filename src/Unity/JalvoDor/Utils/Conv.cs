/*
 * Static conversion helpers for angles, floats and bytes, culture-aware number parsing,
 * DBNull-aware formatting, dash-separated date strings and hex text. Parsing helpers return a
 * default (0, null or DBNull.Value) on empty input instead of throwing. Several helpers chain
 * together: HexStringToByteArray calls HexStringToByte, which calls GetHexByte.
 * ByteArrayToHexString calls ByteToHexString, which calls GetHexChar. StringFromByteArray calls
 * CharArrayFromByteArray, and ByteArrayFromString calls ByteArrayFromCharArray.
 */
#region Using directives

using System;
using System.Collections;
using System.Text;
using System.Globalization;
using System.Security.Cryptography;
#endregion
namespace Unity.JalvoDor.Utils
{
    public sealed class Conv
    {
        //standard conversions
        public const float degToRad = 0.017453292f;
        /// <summary>
        /// radToDeg is 180/PI and degToRad is PI/180, so multiplying converts in either direction.
        /// </summary>
        public const float radToDeg = 57.295780f;

        public const float PI = 3.14159265f;
        /// <summary>
        /// PI12 is PI/2, PI14 is PI/4, PI34 is 3·PI/4 and PI2 is 2·PI.
        /// </summary>
        public const float PI12 = 1.57079633f;
        public const float PI14 = 0.785398163f;
        public const float PI34 = 2.35619449f;
        public const float PI2 = 6.28318531f;

        public static byte[] SingleData(float v)
        {
            // This returns 4 bytes in the platform's byte order. SingleFromData reads the first 4
            // bytes back in that same order.
            return BitConverter.GetBytes(v);
        }

        public static float SingleFromData(byte[] vData)
        {
            return BitConverter.ToSingle(vData, 0);
        }

        public static float RadToDeg(float rad)
        {
            return rad * radToDeg;
        }

        public static float DegToRad(float deg)
        {
            return deg * degToRad;
        }

        // STRING -> INTEGER
        public static int StringToInt(string val)
        {
            double fVal = 0;
            int iVal = 0;
            // NumberStyles.Integer allows only a sign, digits and surrounding whitespace. "12"
            // gives 12, but "1.5" fails and returns 0.
            if (double.TryParse(val, NumberStyles.Integer, CultureInfo.CurrentCulture.NumberFormat, out fVal))
                iVal = (int)(fVal);

            return iVal;
        }

        public static string IntToString(int val, int digits)
        {

            // The absolute value is padded and the sign is added afterwards, so (-7, 3) gives
            // "-007". digits does not count the sign.
            string s = Math.Abs(val).ToString();

            if (s.Length < digits)
                s = new string('0', digits - s.Length) + s;    //prepend leading zeroes

            if (val < 0)
                s = "-" + s;

            return s;
        }
        // ENUM
        public static object StringToEnum(Type enumType, string eval)
        {
            //creating sorted lists is tough, create helpers
            string[] eNames = Enum.GetNames(enumType);
            // Each name is keyed in lower case, which makes the lookup case-insensitive. An
            // unknown name makes the SortedList indexer return null.
            SortedList eList = new SortedList();
            Array enumVals = Enum.GetValues(enumType);
            //create lowercase, case insensitive equivalents
            for (int i = 0; i < eNames.Length; i++)
                eList.Add(eNames[i].ToLower(), enumVals.GetValue(i));
            eNames = null;
            //get requested enum based on string match, use default if not possibel
            object res = eList[eval.ToString().ToLower()];
            if (res == null)
                res = enumVals.GetValue(0);
            enumVals = null;
            return res; //enumType
        }
        // STRING -> SINGLE
        public static float StringToSigle(string val)
        {
            string sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            char sepChar = sep[0];
            val = Unity.JalvoDor.Utils.Misc.GetCurCultureNumberString(val);
            int firstSep = val.IndexOf(sepChar);
            // Text from the second decimal separator onward is dropped, so with '.' as separator
            // "1.2.3" parses as "1.2". If there is no separator, both indexes are -1 and nothing
            // is cut.
            int nextSep = val.IndexOf(sepChar, firstSep + 1);
            // cos string to single converstion could however be in invariant culture (in some cases) one culture could have numstring part[1] array item > 1
            if (nextSep > 0)
                val = val.Substring(0, nextSep);

            double dval = 0;
            if (double.TryParse(val, NumberStyles.Float, CultureInfo.CurrentCulture.NumberFormat, out dval))
                return (float)dval;

            // If parsing fails, 0 is returned.
            return 0;
        }
        public static string StringArrayToCommSep(string[] vals)
        {

            string s = string.Empty;

            // Every element gets a trailing comma, including the last: {"a","b"} gives "a,b,". An
            // empty array gives "".
            foreach (string v in vals)
                s += v + ",";

            return s;
        }
        public static string NullStringToString(object val)
        {
            return NullStringToString(val, "NULL");
        }
        public static string NullStringToString(object val, string nullText)
        {
            // Both null and DBNull.Value map to nullText. The one-argument overload uses "NULL".
            if (val == null)
                return nullText;
            if (val == DBNull.Value)
                return nullText;
            return val.ToString();
        }
        public static byte[] StringEToByteArray(string val)
        {
            /* Buffer Byte array must be of a fixed size */
            byte[] abytEditArray = new byte[val.Length + 1];
            char[] charEdit = val.ToCharArray();
            for (int i = 0; i < charEdit.Length; i++)
            {
                // Each char keeps only its low 8 bits. The array is one longer than the text so a
                // 0 byte ends it: "AB" gives 3 bytes.
                abytEditArray[i] = (byte)charEdit[i];
            }
            /* Terminate with 0 (slightly confusing, but right) */
            abytEditArray[abytEditArray.Length - 1] = 0;
            charEdit = null;
            return abytEditArray;
        }

        public static string DateTimeDBNullToPXPDateString(object val, bool outputTime, bool shortMode)
        {
            if (Null.IsNull(val))
                return string.Empty;

            DateTime dt = Convert.ToDateTime(val);

            string s;
            // Short mode gives yyyyMMdd HHmmss, and long mode gives yyyy-MM-dd HH:mm:ss. The time
            // part is added only when outputTime is set.
            if (shortMode)
                s = dt.ToString("yyyyMMdd");
            else
                s = dt.ToString("yyyy-MM-dd");

            if (outputTime)
            {
                s += " ";
                if (shortMode)
                    s += dt.ToString("HHmmss");
                else
                    s += dt.ToString("HH:mm:ss");
            }

            return s;
        }
        public static string DateTimeDBNullToPXPDateString(object val)
        {
            return DateTimeDBNullToPXPDateString(val, false, false);
        }

        public static string IntDBNullToString(object val)
        {
            if (Null.IsNull(val))
                return string.Empty;

            return Null.ToInt(val).ToString();
        }

        public static string[] ArrayListToStringArray(ArrayList sData)
        {
            string[] s = new string[sData.Count];
            int i = 0;
            // Each element is cast to string, so any element that is neither a string nor null
            // throws InvalidCastException.
            foreach (string v in sData)
            {
                s[i] = v;
                i++;
            }

            return s;
        }
        public static int TryStringToInt(string sval)
        {
            return TryStringToInt(sval, 0);
        }
        public static int TryStringToInt(string sval, int defVal)
        {
            double ival = 0;
            // Integer style rejects fractions. A number outside the int range parses as a double,
            // but Convert.ToInt32 then throws OverflowException.
            if (double.TryParse(sval, NumberStyles.Integer, CultureInfo.CurrentCulture.DateTimeFormat, out ival))
                return Convert.ToInt32(ival);
            return defVal;
        }
        public static string StringToStringNull(string val)
        {
            // Both null and "" become null.
            if (val == null) return null;
            if (val.Length == 0) return null;
            return val;
        }
  
        public static object StringToStringDBNull(string val)
        {
            // "" becomes DBNull.Value, so val must not be null.
            if (val.Length == 0)
                return DBNull.Value;
            return val;
        }
        public static string SingleDBNullToString(object val)
        {
            return SingleDBNullToString(val, -1);
        }
        public static string SingleDBNullToString(object val, int roundDec)
        {
            if (Null.IsNull(val))
                return string.Empty;
            float f = Convert.ToSingle(val);

            // roundDec -1 means no rounding. Otherwise, for example, 3.14159 with 2 gives "3.14".
            if (roundDec == -1)
                return f.ToString();

            return Math.Round(f, roundDec).ToString();
        }
        public static object StringToIntNull(string strVal)
        {
            strVal = strVal.Trim();

            // Input is trimmed first, so whitespace-only text also gives DBNull.Value. Non-numeric
            // text throws FormatException from Convert.ToInt32.
            if (strVal.Length == 0)
                return DBNull.Value;

            return Convert.ToInt32(strVal);
        }
     
        public static object StringToFloatNull(string strVal)
        {
            strVal = strVal.Trim();

            if (strVal.Length == 0)
                return DBNull.Value;

            char nds = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
            // Both ',' and '.' become the current decimal separator, so "1,5" and "1.5" parse
            // alike. The input must therefore hold at most one of these marks.
            strVal = strVal.Replace(',', nds).Replace('.', nds);
            return Convert.ToSingle(strVal);
        }
        public static object StringToDecimalNull(string strVal)
        {
            strVal = strVal.Trim();

            if (strVal.Length == 0)
                return DBNull.Value;

            char nds = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
            // This uses the same separator rule as StringToFloatNull, but the result is a decimal.
            strVal = strVal.Replace(',', nds).Replace('.', nds);
            return Convert.ToDecimal(strVal);
        }
        public static object PXPDateStrToDateTimeNull(string dateStr)
        {
            if (dateStr == null)
                return null;
            string[] parts = dateStr.Split('-');
            // Only text with exactly three dash-separated parts is parsed. Anything else, or null,
            // gives null.
            if (parts.Length == 3)
            {
                return PXPDateStrToDateTime(dateStr);
            }
            return null;
        }
        public static DateTime? PXPDateStrToDateTime(string dateStr)
        {
            int hours = 0;
            int mins = 0;
            int secs = 0;

            //need to handle time
            if (dateStr.Contains(":"))
            {
                // The time is taken after the first space and split on ':' and '.'. For example,
                // "12:30:15.250" gives hours 12, minutes 30 and seconds 15, and the fraction is
                // ignored.
                int spaceIndex = dateStr.IndexOf(' ');
                string timeStr = dateStr.Substring(spaceIndex + 1);
                string[] timeParts = timeStr.Split(new char[] { ':', '.' });
                hours = TryStringToInt(timeParts[0]);
                mins = TryStringToInt(timeParts[1]);
                // A time with only hours and minutes leaves the seconds at 0.
                if (timeParts.Length > 2)
                    secs = TryStringToInt(timeParts[2]);

                dateStr = dateStr.Substring(0, spaceIndex);
            }

            string[] parts = dateStr.Split('-');
            if (parts.Length == 3)
            {
                int year = Convert.ToInt32(parts[0]);
                int month = Convert.ToInt32(parts[1]);
                int day = Convert.ToInt32(parts[2]);
                // Out-of-range parts make the DateTime constructor throw
                // ArgumentOutOfRangeException.
                return new DateTime(year, month, day, hours, mins, secs);
            }
            return null;
        }

        public static bool BoolFromString(string val)
        {
            return BoolFromString(val, false);
        }

        public static bool BoolFromString(string val, bool defaultValue)
        {
            // The comparison is case-insensitive and ignores surrounding whitespace. Any other
            // text returns defaultValue.
            string s = val.ToLower().Trim();
            if (s == "true") return true;
            if (s == "false") return false;

            return defaultValue;
        }

        public static bool BoolFromInt(int val)
        {
            // Only 1 is true. 0, 2 and -1 all give false.
            if (val == 1)
                return true;
            return false;
        }
        public static int IntFromBool(bool val)
        {
            if (val)
                return 1;
            return 0;
        }
        public static string DBNullString(object val)
        {
            string s = string.Empty;

            if (val != null && val != DBNull.Value)
                s = val.ToString();

            return s;
        }

        public static char[] CharArrayFromByteArray(byte[] data)
        {
            char[] chars = new char[data.Length];

            for (int i = 0; i < data.Length; i++)
            {
                // Each byte becomes the char with the same code, from 0 to 255.
                chars[i] = (char)data[i];
            }

            return chars;
        }

        public static string StringFromByteArray(byte[] data)
        {
            char[] chars = CharArrayFromByteArray(data);

            string s = new String(chars);
            chars = null;

            return s;
        }

        public static byte[] ByteArrayFromCharArray(char[] data)
        {
            byte[] bytes = new byte[data.Length];

            for (int i = 0; i < data.Length; i++)
            {
                // Each char keeps only its low 8 bits, so 0x141 becomes 0x41.
                bytes[i] = (byte)data[i];
            }

            return bytes;
        }

        public static byte[] ByteArrayFromString(string val)
        {
            char[] s = val.ToCharArray();
            byte[] b = ByteArrayFromCharArray(s);
            s = null;

            return b;
        }

        public static byte GetHexByte(char val)
        {
            // Lower-case digits are upper-cased first. A char that is not a hex digit gives 0.
            val = char.ToUpper(val);

            switch (val)
            {
                case '0':
                    return 0;
                case '1':
                    return 1;
                case '2':
                    return 2;
                case '3':
                    return 3;
                case '4':
                    return 4;
                case '5':
                    return 5;
                case '6':
                    return 6;
                case '7':
                    return 7;
                case '8':
                    return 8;
                case '9':
                    return 9;
                case 'A':
                    return 10;
                case 'B':
                    return 11;
                case 'C':
                    return 12;
                case 'D':
                    return 13;
                case 'E':
                    return 14;
                case 'F':
                    return 15;
            }

            return 0;
        }

        public static char GetHexChar(byte val)
        {
            switch (val)
            {
                case 0:
                    return '0';
                case 1:
                    return '1';
                case 2:
                    return '2';
                case 3:
                    return '3';
                case 4:
                    return '4';
                case 5:
                    return '5';
                case 6:
                    return '6';
                case 7:
                    return '7';
                case 8:
                    return '8';
                case 9:
                    return '9';
                case 10:
                    return 'A';
                case 11:
                    return 'B';
                case 12:
                    return 'C';
                case 13:
                    return 'D';
                case 14:
                    return 'E';
                case 15:
                    return 'F';
            }

            // Values above 15 give a space.
            return ' ';
        }

        public static byte[] HexStringToByteArray(string val)
        {
            // The output has Length/2 bytes, so an odd trailing char is dropped: "ABC" gives one
            // byte, 0xAB.
            byte[] arr = new byte[ val.Length / 2 ];

            for (int i = 0; i < arr.Length; i++)
            {
                byte result = HexStringToByte(val.Substring(i * 2, 2));
                arr[i] = result;
            }

            return arr;
        }

        public static byte HexStringToByte( string val )
        {
            if (val.Length == 0)
                return 0;


            if (val.Length == 1)
            {
                // A single digit is treated as the low nibble: "F" becomes "0F", which is 15. Only
                // the first two chars are used.
                val = "0" + val;
            }


            byte val2 = GetHexByte(val[1]);

            // The first char gives the high nibble. For "A5", 10 << 4 = 160 and 160 | 5 = 165.
            byte val3 = Convert.ToByte(GetHexByte(val[0]) << 4);
            return Convert.ToByte(val3 | val2);
        }

        public static string ByteToHexString(byte val)
        {
            byte lowVal = Convert.ToByte(val & 0x0f);
            // For 165, the high nibble is 10 ('A') and the low nibble is 5 ('5'), giving "A5". The
            // output is always two upper-case chars.
            byte highVal = Convert.ToByte((val & 0xf0) >> 4);

            return new string(new char[] { GetHexChar(highVal), GetHexChar(lowVal) });
        }

        public static string ByteArrayToHexString( byte[] data )
        {
            string res = string.Empty;

            // Each byte adds two chars, and an empty array gives "".
            for (int i = 0; i < data.Length; i++)
                res += ByteToHexString(data[i]);

            return res;
        }
    }
}
