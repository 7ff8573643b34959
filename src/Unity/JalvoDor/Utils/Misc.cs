/*
 * Static helpers for PNG capture of a RenderTexture, array interpolation, range clamping and
 * mapping, number wrapping and easing, byte search, a 6-bit text encoding of bytes, Deflate
 * compression, backslash path splitting, tick-to-clock formatting and parsing by type name. They
 * share no state besides two public static colors and chain through calls instead: the
 * interpolators rest on MapValue, MapValue on LimitValue, DataDecomp on ReadAllBytesFromStream,
 * the string compressors on DataComp and DataDecomp, and FindFreeNumberedFile on GetPath and
 * GetFileName. The Null class turns null or DBNull values into defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

using UnityEngine;

namespace Unity.JalvoDor.Utils
{
    public delegate void ObjectEventHandler(object sender);

    public sealed class Misc
    {
        /// <summary>
        /// Chunk size, in bytes, of each Read issued by ReadAllBytesFromStream.
        /// </summary>
        private const int buffer_size = 100;
        /// <summary>
        /// Shared, writable statics in 0 to 1 RGB: orange is (1, 150/255, 0) and purple (132/255,
        /// 0, 1).
        /// </summary>
        public static Color ColorOrange = new Color(1.0f,  150.0f / 255.0f, 0.0f);
        public static Color ColorPurple = new Color(132.0f / 255.0f,   0.0f, 1.0f);

        /// <summary>
        /// Copies the render texture's pixels through a temporary Texture2D and writes them as PNG
        /// bytes to the path in name, replacing any existing file.
        /// </summary>
        public static void SaveToFile(RenderTexture renderTexture, string name)
        {
            RenderTexture previousActive = RenderTexture.active;
            // ReadPixels reads from RenderTexture.active, so the target must be made active first;
            // the previous one is put back at the end.
            RenderTexture.active = renderTexture;

            Texture2D virtualPhoto = new Texture2D(renderTexture.width, renderTexture.height);
            // Reads the full width by height area from the bottom-left corner into the texture's
            // origin.
            virtualPhoto.ReadPixels(new Rect(0, 0, virtualPhoto.width, virtualPhoto.height), 0, 0);

            byte[] bytes = virtualPhoto.EncodeToPNG();

            File.WriteAllBytes(name, bytes);

            // The temporary texture is an engine object, so it is released with Destroy.
            UnityEngine.Object.Destroy(virtualPhoto);

            RenderTexture.active = previousActive;
        }

        /// <summary>
        /// Rounds to the nearest integer, then removes the remainder modulo 8: 37.6 rounds to 38,
        /// 38 % 8 is 6, result 32; for -13 the remainder is -5, giving -8, so results move toward
        /// zero.
        /// </summary>
        public static int SizeForResolution(float res)
        {
            int nWithinStep = Mathf.RoundToInt(res);

            int mod = nWithinStep % 8;
            nWithinStep -= mod;

            return nWithinStep;
        }

        /// <summary>
        /// Vector3 version of InterpolateFromArray, blending each component with the same segment
        /// and fraction.
        /// </summary>
        public static Vector3 InterpolateFromVectorArray(float pos, ref Vector3[] values)
        {
            int start = (int)(Mathf.Floor((values.Length - 1) * pos));
            int end = start + 1;
            
            // Same last-segment fallback as in InterpolateFromArray for pos at or above 1.
            if (end >= values.Length)
            {
                end = values.Length - 1;
                start = end - 1;
            }

            float t = 1.0f / (values.Length - 1);

            float pt = MapValue(pos, start * t, end * t, 0.0f, 1.0f);

            Vector3 sVec = values[start];
            Vector3 eVec = values[end];

            Vector3 res = new Vector3(sVec.x * (1.0f - pt) + pt * eVec.x,
                                      sVec.y * (1.0f - pt) + pt * eVec.y,
                                      sVec.z * (1.0f - pt) + pt * eVec.z);

            return res;
        }

        /// <summary>
        /// Treats values as evenly spaced samples over pos 0 to 1 and blends linearly between the
        /// two around pos. With {0, 10, 20} and pos 0.75: start = floor(2 * 0.75) = 1, end 2,
        /// spacing t = 0.5, pt = MapValue(0.75, 0.5, 1.0, 0, 1) = 0.5, result 15.
        /// </summary>
        public static float InterpolateFromArray(float pos, ref float[] values)
        {
            int start = (int)(Mathf.Floor((values.Length - 1) * pos));
            int end = start + 1;

            // At pos 1 or above, end would pass the last index, so the last segment is used and
            // MapValue then clamps pt to 1, returning the last value. This and the division by
            // Length - 1 need at least two values.
            if (end >= values.Length)
            {
                end = values.Length - 1;
                start = end - 1;
            }

            float t = 1.0f / (values.Length - 1);

            // MapValue clamps, so pt stays in 0 to 1 and the result stays between the segment's
            // two values.
            float pt = MapValue(pos, start * t, end * t, 0.0f, 1.0f);

            float sVal = values[start];
            float eVal = values[end];

            float res = sVal * (1.0f - pt) + pt * eVal;

            return res;
        }

        /// <summary>
        /// Limits to 0 to 1; a NaN fails both tests and comes back unchanged.
        /// </summary>
        public static float Clamp(float value)
        {
            if (value < 0.0f)
            {
                return 0.0f;
            }

            if (value > 1.0f)
            {
                return 1.0f;
            }

            return value;
        }

        /// <summary>
        /// Drops z.
        /// </summary>
        public static Vector2 Vector2From3(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        /// <summary>
        /// When the two are equal, or either is NaN, v2 is returned.
        /// </summary>
        public static float SmallerValue(float v1, float v2)
        {
            if (v1 < v2)
                return v1;
            return v2;
        }

        /// <summary>
        /// When the two are equal, or either is NaN, v2 is returned.
        /// </summary>
        public static float LargerValue(float v1, float v2)
        {
            if (v1 > v2)
                return v1;
            return v2;
        }

        public static Vector3 Vector3Add(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        /// <summary>
        /// Shifts only x by v; the Y and Z versions below do the same for their axis.
        /// </summary>
        public static Vector3 Vector3AddX(Vector3 a, float v)
        {
            return new Vector3(a.x + v, a.y, a.z);
        }

        public static Vector3 Vector3AddY(Vector3 a, float v)
        {
            return new Vector3(a.x, a.y + v, a.z);
        }

        public static Vector3 Vector3AddZ(Vector3 a, float v)
        {
            return new Vector3(a.x, a.y, a.z + v);
        }

        /// <summary>
        /// Wraps val into (0, len] rather than [0, len): 8 % 4 is 0, so 8 with len 4 gives 4, and
        /// -1 gives -1 + 4 = 3. A val of exactly 0 is the one input returned as 0.
        /// </summary>
        public static float PhaseValue(float val, float len)
        {
            if (val == 0.0f) return 0.0f;

            float res = val % len;
            if (res <= 0)
            {
                res = len + res;
            }
            return res;
        }

        /// <summary>
        /// Integer wrap into [0, len): with len 4, -1 gives 3 and 4 gives 0, unlike the float
        /// version. A len of 0 throws DivideByZeroException.
        /// </summary>
        public static int PhaseValue(int val, int len)
        {
            int res = val % len;
            if (res < 0)
            {
                res = len + res;
            }
            return res;
        }

        /// <summary>
        /// Uses a dead band of 0.01.
        /// </summary>
        public static float TensionValue(float val, float wanted, float speed)
        {
            return TensionValue(val, wanted, speed, 0.01f);
        }

        /// <summary>
        /// Moves val toward wanted by the fraction speed of the gap, unless the gap lies within
        /// plus or minus minValue, where val is returned as is. Example: val 10, wanted 0, speed
        /// 0.1 gives 10 - 10 * 0.1 = 9; val 0.005 toward 0 with the 0.01 band stays 0.005.
        /// </summary>
        public static float TensionValue(float val, float wanted, float speed, float minValue)
        {
            float res = val;
            float d = val - wanted;
            // Both branches apply the same step; together they only exclude the band from
            // -minValue to minValue.
            if (d < -minValue)
            {
                res -= d * speed;
            }
            else
            if (d > minValue)
            {
                res -= d * speed;
            }

            return res;
        }

        /// <summary>
        /// Returns the index of the first occurrence of fData in data at or after startIndex, or
        /// -1; each candidate start is compared byte by byte until the first mismatch.
        /// </summary>
        public static int FindDataIndex(ref List<byte> data, ref byte[] fData, int startIndex)
        {
            bool found = false;
            int i = startIndex;
            int j = 0;
            // The bound keeps i + j inside data, so the last start tried is Count - fData.Length.
            // An empty fData matches at once at startIndex, provided startIndex is no greater than
            // Count.
            while (i < data.Count - (fData.Length - 1))
            {
                found = true;
                for (j = 0; j < fData.Length; ++j)
                {
                    if (data[i + j] != fData[j])
                    {
                        found = false;
                        break;
                    }
                }
                if (found)
                {
                    return i;
                }

                ++i;
            }

            return -1;
        }

        /// <summary>
        /// Counts carriage-return characters only: a, CR, LF, b gives 1, text split by bare LF
        /// gives 0, and a last line without a line ending adds nothing.
        /// </summary>
        public static int CountLines(ref string testStr)
        {
            int lineCount = 0;
            int index = testStr.IndexOf('\r');
            while (index != -1)
            {
                lineCount++;
                index = testStr.IndexOf('\r', index + 1);
            }

            return lineCount;
        }

        /// <summary>
        /// If the part after the last backslash parses as an integer, counts that number upward
        /// until the path, a backslash and the number formatted with filePattern name no existing
        /// file, and returns that path; otherwise filePath comes back unchanged. With dir\7 and
        /// pattern 0000 it tries dir\0007, then dir\0008, and so on.
        /// </summary>
        public static string FindFreeNumberedFile(string filePattern, string filePath)
        {
            string fileName = GetFileName(filePath);

            double intVal = 0.0;
            // NumberStyles.Integer allows surrounding whitespace and a sign but no decimal point,
            // so a name like 7.png does not qualify and is returned as given.
            if (double.TryParse(fileName, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out intVal))
            {
                string path = GetPath(filePath);
                long number = (long)intVal;
                // The assignment inside the condition leaves filePath holding the first free
                // candidate when the loop stops.
                while (File.Exists(filePath = path + "\\" + number.ToString(filePattern)))
                    ++number;
            }
            return filePath;
        }


        /// <summary>
        /// Cuts lStr into pieces of lineLength characters, each followed by CR LF: abcdefg with 3
        /// gives abc, def and g, each ending in CR LF. An empty string, or a lineLength of 0 or
        /// less, gives an empty result.
        /// </summary>
        public static string PutLongStringToLines(string lStr, int lineLength)
        {
            string resStr = string.Empty;

            int lL = lineLength;

            int len = lStr.Length;
            int cur = 0;
            int portion = lL;

            while (len > 0)
            {
                // Shortens the final piece to what remains; once cur reaches len, portion becomes
                // 0 and the loop exits through the break.
                if (cur + portion > len)
                {
                    portion = len - cur;
                }

                if (portion > 0)
                {
                    resStr += lStr.Substring(cur, portion) + (char)0x0d + (char)0x0a;
                }
                else
                {
                    break;
                }

                cur += portion;
            }

            return resStr;
        }

        /// <summary>
        /// Maps a 6-bit value to one character: 0-9 to digits, 10-35 to A-Z, 36 and 37 to the two
        /// characters just below '%' ('#' and '$'), and 38-63 to a-z (38 + 59 = 97).
        /// ConvertByteArrayToReadableString only passes values up to 63.
        /// </summary>
        public static char GetReadableCharByValue(byte val)
        {
            char c = '\0';

            if (val < 10)
            {
                c = (char)((int)'0' + val);
            }
            else
            if (val < 36)
            {
                c = (char)(val + 'A' - 10);
            }
            else
            if (val < 38)
            {
                c = (char)(val - 1);
            }
            else
            {
                c = (char)(val + 59);
            }
            return c;
        }

        /// <summary>
        /// Inverse of GetReadableCharByValue for the characters it produces: '#' and '$' give 36
        /// and 37, digits 0-9, A-Z 10-35 and a-z 38-63 (97 - 59). The char is first cut to its low
        /// byte, and only characters from GetReadableCharByValue map back to their original value.
        /// </summary>
        public static byte GetValueFromReadableChar(char rc)
        {
            int val = 0;
            int act = (byte)rc;
            if (act < (int)'%')
            {
                val = act + 1;
            }
            else
            if (act < (int)':')
            {
                val = act - (int)'0';
            }
            else
            if (act < (int)'[')
            {
                val = act - ((int)'A' - 10);
            }
            else
            {
                val = act - 59;
            }

            return (byte)val;
        }

        /// <summary>
        /// Packs the bytes into 6-bit groups, most significant bit first, one readable character
        /// per group, so n bytes give ceil(8n / 6) characters: 3 bytes, 24 bits, 4 characters.
        /// Missing bits in the last group are taken as zero.
        /// </summary>
        public static string ConvertByteArrayToReadableString(byte[] data)
        {
            string res = string.Empty;
            int bitIndex = 0;
            
            while (bitIndex < data.Length * 8)
            {
                int i = bitIndex / 8;
                // Builds a 16-bit window of byte i and the next byte (0 past the end); shifting
                // right by 10 - bitIndex % 8 and masking with 0x3f picks the 6 bits starting at
                // bitIndex. For bitIndex 6 the shift is 4, giving the low 2 bits of byte 0
                // followed by the top 4 of byte 1.
                int bits = (data[i] << 8) | (i + 1 < data.Length ? data[i + 1] : 0);
                res += GetReadableCharByValue((byte)((bits >> (10 - bitIndex % 8)) & 0x3f));
                bitIndex += 6;
            }

            return res;
        }

        /// <summary>
        /// Turns both '.' and ',' into the current culture's decimal separator, so the text is read
        /// as having no group separators: in a comma culture, 1.5 becomes 1,5.
        /// </summary>
        public static string GetCurCultureNumberString(string nstr)
        {
            string decsep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            string resultDec = nstr.Replace(".", decsep).Replace(",", decsep);

            return resultDec;
        }

        /// <summary>
        /// Produces raw Deflate bytes, with no zlib or gzip header.
        /// </summary>
        public static byte[] DataComp(byte[] data)
        {
            var output = new System.IO.MemoryStream();
            // leaveOpen is true so that closing the Deflate stream, which writes its final block,
            // leaves output readable for copying out the bytes.
            var stream = new System.IO.Compression.DeflateStream(output, System.IO.Compression.CompressionMode.Compress, true);
            stream.Write(data, 0, data.Length);
            stream.Close();

            // Rewinds before copying; reading from the end position would return nothing.
            output.Position = 0;

            byte[] res = new byte[output.Length];
            output.Read(res, 0, (int)output.Length);
            output.Close();
            stream.Dispose();
            output.Dispose();

            return res;
        }

        /// <summary>
        /// Reads the decompressed data a buffer of data.Length + 1000 bytes at a time.
        /// </summary>
        public static byte[] DataDecomp(byte[] data)
        {
            var output = new System.IO.MemoryStream(data);
            output.Position = 0;
            var stream = new System.IO.Compression.DeflateStream(output, System.IO.Compression.CompressionMode.Decompress);

            // The buffer size only sets how much is gathered per pass; output of any size is
            // collected in res, pass by pass.
            byte[] buf = new byte[output.Length + 1000];

            var res = new System.IO.MemoryStream();
            int i;
            // Each pass fills buf completely unless the stream ends; the loop stops on the first
            // pass that yields no bytes.
            while ((i = ReadAllBytesFromStream(stream, buf)) > 0)
                res.Write(buf, 0, i);

            buf = null;
            return res.ToArray();
        }

        /// <summary>
        /// Fills buffer from its start with reads of at most buffer_size bytes, stopping when it is
        /// full or Read returns 0, and returns the byte count. A 250-byte buffer over a long stream
        /// takes reads of up to 100, 100 and 50; a zero-length buffer returns 0 without reading.
        /// </summary>
        public static int ReadAllBytesFromStream(Stream stream, byte[] buffer)
        {
            int offset = 0;
            int totalCount = 0;

            while (true)
            {
                int count = Math.Min(buffer_size, buffer.Length - offset);
                if (count <= 0)
                {
                    break;
                }
                int bytesRead = stream.Read(buffer, offset, count);
                if (bytesRead == 0)
                {
                    break;
                }
                offset     += bytesRead;
                totalCount += bytesRead;
            }

            return totalCount;
        }

        /// <summary>
        /// Runs data through Conv.ByteArrayFromString, DataComp and Conv.StringFromByteArray;
        /// StringDecomp applies the same conversions around DataDecomp in the same order.
        /// </summary>
        public static string StringComp(string data)
        {
            return Conv.StringFromByteArray(DataComp(Conv.ByteArrayFromString(data)));
        }

        public static string StringDecomp(string data)
        {
            return Conv.StringFromByteArray(DataDecomp(Conv.ByteArrayFromString(data)));
        }

        /// <summary>
        /// Same clamping to 0 to 1 as the static Clamp, but declared on the instance, so it needs a
        /// Misc object.
        /// </summary>
        public float ClampValue(float val)
        {
            if (val < 0.0f)
            {
                return 0.0f;
            }
            if (val > 1.0f)
            {
                return 1.0f;
            }
            return val;
        }

        /// <summary>
        /// Checks min first, so if min exceeds max, values below min return min and all others
        /// return max.
        /// </summary>
        public static int LimitValue(int val, int min, int max)
        {
            if (val < min)
            {
                return min;
            }
            if (val > max)
            {
                return max;
            }
            return val;
        }

        public static float LimitValue(float val, float min, float max)
        {
            if (val < min)
            {
                return min;
            }
            if (val > max)
            {
                return max;
            }
            return val;
        }

        /// <summary>
        /// Clamps val into inMin to inMax, then rescales linearly: val 5 from 0 to 10 onto 100 to
        /// 200 gives 0.5 * 100 + 100 = 150, and val 15 gives 200. Reversed output bounds invert the
        /// direction; equal input bounds divide zero by zero and return NaN.
        /// </summary>
        public static float MapValue(float val, float inMin, float inMax, float outMin, float outMax)
        {
            float retVal = LimitValue(val, inMin, inMax);

            float inDif = inMax - inMin;
            retVal -= inMin;
            retVal /= inDif;

            float outDif = outMax - outMin;
            return retVal * outDif + outMin;
        }

        /// <summary>
        /// Maps each component with the same input range, so all three share one fraction.
        /// </summary>
        public static Vector3 MapValue(float val, float inMin, float inMax, Vector3 outMin, Vector3 outMax)
        {
            Vector3 resV = Vector3.zero;

            resV.x = MapValue(val, inMin, inMax, outMin.x, outMax.x);
            resV.y = MapValue(val, inMin, inMax, outMin.y, outMax.y);
            resV.z = MapValue(val, inMin, inMax, outMin.z, outMax.z);

            return resV;
        }

        /// <summary>
        /// Splits at the last backslash only; forward slashes are not separators. With index &gt; 0
        /// a backslash at position 0 is ignored, and a path with no backslash comes back whole.
        /// </summary>
        public static string GetPath(string filePath)
        {
            string path = filePath;
            int index = path.LastIndexOf('\\');
            if (index > 0)
            {
                path = path.Substring(0, index);
            }
            return path;
        }

        /// <summary>
        /// Returns the text after the last backslash; as in GetPath, a backslash at position 0 is
        /// not a separator, so \a is returned unchanged.
        /// </summary>
        public static string GetFileName(string filePath)
        {
            string path = filePath;
            int index = path.LastIndexOf('\\');
            if (index > 0)
            {
                path = path.Substring(index + 1);
            }
            return path;
        }

        /// <summary>
        /// Text after the last dot, lowercased; a dot in a folder name counts too, and with no dot
        /// the whole path is returned lowercased.
        /// </summary>
        public static string GetExtensionFromPath(string fp)
        {
            int eidx = fp.LastIndexOf('.');
            if (eidx >= 0)
            {
                return fp.Substring(eidx + 1).ToLower();
            }
            return fp.ToLower();
        }

        /// <summary>
        /// lastIndex &gt; 0 keeps a leading dot, so .hidden is unchanged, while a.b.c becomes a.b.
        /// </summary>
        public static string RemoveFileExtension(string fileName)
        {
            string testS = fileName;

            int lastIndex = testS.LastIndexOf('.');
            if (lastIndex > 0)
            {
                testS = testS.Substring(0, lastIndex);
            }

            return testS;
        }


        /// <summary>
        /// Includes hours and prints milliseconds with no format, so 5 ms shows as 5, not 005.
        /// </summary>
        public static string GetTimeString(long dsTime)
        {
            return GetTimeString(dsTime, string.Empty, "00", true, 1.0f);
        }

        /// <summary>
        /// Folds hours into minutes and formats milliseconds with msFormat.
        /// </summary>
        public static string GetTimeString(long dsTime, string msFormat)
        {
            return GetTimeString(dsTime, msFormat, "00", false, 1.0f);
        }

        /// <summary>
        /// dsTime is in 100-nanosecond ticks, 10,000,000 per second as with TimeSpan ticks.
        /// Example: 37,512,340,000 ticks give 3751 s and 234 ms, then 62 min 31 s, then 1 h 2 min,
        /// printed as 01:02:31.234 with hours or 62:31.234 without.
        /// </summary>
        public static string GetTimeString(long dsTime, string msFormat, string valFormat, bool useHours, float msFactor)
        {
            string timeString = string.Empty;
            long secs = dsTime / 10000000;
            // Total milliseconds minus whole seconds, so ms is 0 to 999 for non-negative input.
            long ms = dsTime / 10000 - secs * 1000;

            long mins = 0;
            long hours = 0;
            if (secs > 59)
            {
                mins = secs / 60;
                secs -= mins * 60;

                if (mins > 59)
                {
                    hours = mins / 60;
                    mins -= hours * 60;
                }

            }
            if (!useHours)
            {
                mins += hours * 60;
                // msFactor scales the milliseconds before truncation: 0.1 turns 234 into 23.
                timeString = mins.ToString(valFormat) + ":" + secs.ToString(valFormat) + "." + ((int)(ms * msFactor)).ToString(msFormat);
            }
            else
            {
                timeString
                    = hours.ToString(valFormat) + ":" + mins.ToString(valFormat) + ":" + secs.ToString(valFormat) + "." + ((int)(ms * msFactor)).ToString(msFormat);
            }
            return timeString;
        }

        /// <summary>
        /// Picks the conversion by the type's simple Name, so only a type named Single gets a
        /// value, read by Conv.SingleFromData; every other type gives null.
        /// </summary>
        public static object GetObjectFromData(byte[] valData, Type vType, object initObj)
        {
            switch (vType.Name)
            {
                case "Single":
                    return Conv.SingleFromData(valData);
            }
            return null;
        }

        /// <summary>
        /// Same Name-based dispatch for text: a type named FormWindowState through Enum.Parse,
        /// Boolean true only for the exact text True (true gives false), String as is, and Int32
        /// and Int64 through Convert, which throws FormatException on non-numeric text. Other types
        /// give null.
        /// </summary>
        public static object GetObjectFromString(string val, Type vType, object initObj)
        {
            switch (vType.Name)
            {
                case "FormWindowState":
                    return Enum.Parse(vType, val);
                case "Boolean":
                    return val == "True";
                case "String":
                    return val;
                case "Int32":
                    return Convert.ToInt32(val);
                case "Int64":
                    return Convert.ToInt64(val);
            }
            return null;
        }

        /// <summary>
        /// Every type goes through the default branch to ToString; val must be non-null since
        /// GetType is called on it.
        /// </summary>
        public static string GetStringFromValue(object val)
        {
            Type vType = val.GetType();
            switch (vType.Name)
            {
                default:
                    return val.ToString();
            }
        }

        public static string GetFileNameFromPath(string filePath)
        {
            return GetFileNameFromPath(filePath, true);
        }


        /// <summary>
        /// Strips everything up to the last backslash, including one at position 0 unlike
        /// GetFileName, then, if asked, the text from the last dot on: dir\a.b.txt gives a.b. A
        /// name starting with a dot becomes empty.
        /// </summary>
        public static string GetFileNameFromPath(string filePath, bool removeExtension)
        {
            string fileName = filePath;
            int nameIndex = fileName.LastIndexOf('\\');
            if (nameIndex >= 0)
            {
                fileName = fileName.Substring(nameIndex + 1);
            }

            if (removeExtension)
            {
                int lastIndex = fileName.LastIndexOf('.');
                if (lastIndex >= 0)
                {
                    fileName = fileName.Substring(0, lastIndex);
                }
            }

            return fileName;
        }



    }

    /// <summary>
    /// Helpers for values that may be null or DBNull, returning a default instead of converting.
    /// </summary>
    public sealed class Null
    {
        /// <summary>
        /// Convert.ToBoolean accepts booleans, numbers (non-zero is true) and the strings True or
        /// False in any letter case.
        /// </summary>
        public static bool ToBool(object val, bool defVal)
        {
            if (IsNull(val))
            {
                return defVal;
            }
            return Convert.ToBoolean(val);
        }

        /// <summary>
        /// Null or DBNull gives 0; anything else goes through Convert.ToInt32.
        /// </summary>
        public static int ToInt(object val)
        {
            if (IsNull(val))
            {
                return 0;
            }
            return Convert.ToInt32(val);
        }

        /// <summary>
        /// DBNull.Value is the single instance for database nulls, so a reference comparison
        /// catches it.
        /// </summary>
        public static bool IsNull(object val)
        {
            if (val == null)
            {
                return true;
            }
            if (val == DBNull.Value)
            {
                return true;
            }
            return false;
        }

        public static DateTime ToDateTime(object val, DateTime defaultValue)
        {
            if (IsNull(val))
            {
                return defaultValue;
            }
            // A direct unboxing cast: val must hold a DateTime, otherwise InvalidCastException is
            // thrown.
            return (DateTime)val;
        }

        public static string ToString(object val, string defaultValue)
        {
            if (IsNull(val))
            {
                return defaultValue;
            }
            return val.ToString();
        }
    }
}
