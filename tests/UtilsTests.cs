/*
 * Checks the static helpers in Misc and Conv, one area per test, by asserting concrete input and
 * output pairs. The areas are value mapping and wrapping, text lines, backslash paths, numbered
 * files, tick times, compression, byte search, a 64-character readable encoding, culture-aware
 * numbers, hex, dates, booleans, DBNull and enums. The temp file and the current culture are
 * shared state, so the tests that change them undo that in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Unity.JalvoDor.Utils;
using UnityEngine;
using Xunit;

public class UtilsTests
{
    [Fact]
    public void ValueRulesMapClampAndWrap()
    {
        // 5 is halfway from 0 to 10 and maps halfway from 100 to 200. 20 is past the input range
        // and stops at 200 instead of reaching 300.
        Assert.Equal(150f, Misc.MapValue(5, 0, 10, 100, 200));
        Assert.Equal(200f, Misc.MapValue(20, 0, 10, 100, 200));
        Assert.Equal(0f, (-0.5f).Clamp());
        // Wrapping into a period of 3 maps 6 to 3 rather than 0, and maps -1 up to 2.
        Assert.Equal(3f, Misc.PhaseValue(6f, 3f));
        Assert.Equal(2f, Misc.PhaseValue(-1f, 3f));
        Assert.Equal(2, Misc.PhaseValue(-1, 3));
        Assert.Equal(32, Misc.SizeForResolution(37.6f));
        Assert.Equal(-8, Misc.SizeForResolution(-13f));
        // Five decimal places absorb float rounding between 3 × PI14 and PI34.
        Assert.Equal(3 * Conv.PI14, Conv.PI34, 5);
    }

    [Fact]
    public void ValueRulesLimitTensionAndInterpolate()
    {
        Assert.Equal(10, Misc.LimitValue(12, 0, 10));
        Assert.Equal(-1f, Misc.LimitValue(-3f, -1f, 1f));
        Assert.Equal(1f, Misc.Clamp(1.5f));
        // 10 moves one tenth closer to 0, giving 9, while 0.005 comes back unchanged.
        Assert.Equal(9f, Misc.TensionValue(10, 0, 0.1f));
        Assert.Equal(0.005f, Misc.TensionValue(0.005f, 0, 0.1f));
        float[] values = { 0, 10, 20, 40, 80 };
        // Five values give four intervals, so 0.6 is position 2.4, and 20 + 0.4 × (40 − 20) = 28.
        // An input of 1 returns the last element.
        Assert.Equal(28f, Misc.InterpolateFromArray(0.6f, ref values), 4);
        Assert.Equal(80f, Misc.InterpolateFromArray(1f, ref values));
        Vector3[] points = { Vector3.zero, new Vector3(2, 4, 8) };
        Assert.Equal(new Vector3(1, 2, 4), Misc.InterpolateFromVectorArray(0.5f, ref points));
    }

    [Fact]
    public void TextIsCountedAndCutIntoLines()
    {
        string text = "a\r\nb\r\nc";
        // Three lines give 2, so line breaks are counted, not lines.
        Assert.Equal(2, Misc.CountLines(ref text));
        // Each 3-character piece, including the short last one, ends with "\r\n". A width of 0
        // gives an empty string.
        Assert.Equal("abc\r\ndef\r\ng\r\n", Misc.PutLongStringToLines("abcdefg", 3));
        Assert.Equal(string.Empty, Misc.PutLongStringToLines("abc", 0));
    }

    [Fact]
    public void PathsAreSplitAtBackslashes()
    {
        const string path = "C:\\Shots\\Goal.PNG";
        // The split is at the last backslash. The extension is dropped by default and comes back
        // lowercased without its dot.
        Assert.Equal("C:\\Shots", Misc.GetPath(path));
        Assert.Equal("Goal.PNG", Misc.GetFileName(path));
        Assert.Equal("Goal", Misc.GetFileNameFromPath(path));
        Assert.Equal("Goal.PNG", Misc.GetFileNameFromPath(path, false));
        Assert.Equal("png", Misc.GetExtensionFromPath(path));
        Assert.Equal("C:\\Shots\\Goal", Misc.RemoveFileExtension(path));
        // A leading dot is not treated as the start of an extension.
        Assert.Equal(".config", Misc.RemoveFileExtension(".config"));
    }

    [Fact]
    public void FindFreeNumberedFileTakesTheFirstNumberNotYetUsed()
    {
        // On Linux "folder\005" is one file name in the temp folder.
        string folder = Path.Combine(Path.GetTempPath(), "UtilsTests" + Guid.NewGuid().ToString("N"));
        File.WriteAllText(folder + "\\005", string.Empty);
        try
        {
            // Starting at 5 finds 005 taken and returns 006. 7 is free and is used as is. A name
            // without a number comes back unchanged.
            Assert.Equal(folder + "\\006", Misc.FindFreeNumberedFile("000", folder + "\\5"));
            Assert.Equal(folder + "\\007", Misc.FindFreeNumberedFile("000", folder + "\\7"));
            Assert.Equal(folder + "\\shot", Misc.FindFreeNumberedFile("000", folder + "\\shot"));
        }
        finally
        {
            // Deleting in finally removes the file even when an assertion fails.
            File.Delete(folder + "\\005");
        }
    }

    [Fact]
    public void TimeStringsFromTicks()
    {
        // 1 hour, 1 minute and 1.5 seconds at 10,000,000 ticks per second.
        long ticks = (3600 + 60 + 1) * 10000000L + 5000000;
        Assert.Equal("01:01:01.500", Misc.GetTimeString(ticks));
        // With "000" the hour folds into the minutes, giving 61.
        Assert.Equal("61:01.500", Misc.GetTimeString(ticks, "000"));
    }

    [Fact]
    public void DataCompressesAndDecompressesBack()
    {
        byte[] data = Encoding.ASCII.GetBytes("polo polo polo polo polo polo polo polo");
        byte[] packed = Misc.DataComp(data);
        // Repetitive input must shrink. The string round trips cover a short text and 5000
        // characters.
        Assert.True(packed.Length < data.Length);
        Assert.Equal(data, Misc.DataDecomp(packed));
        Assert.Equal("Gol! Gol! Gol! 20:07", Misc.StringDecomp(Misc.StringComp("Gol! Gol! Gol! 20:07")));
        string goals = string.Concat(Enumerable.Repeat("Gol! ", 1000));
        Assert.Equal(goals, Misc.StringDecomp(Misc.StringComp(goals)));
    }

    [Fact]
    public void FindDataIndexFindsASequenceFromAStart()
    {
        var data = new List<byte> { 1, 2, 3, 1, 2, 3 };
        byte[] find = { 2, 3 };
        // The search from 2 skips the match at 1 and finds the one at 4. A missing sequence gives
        // -1.
        Assert.Equal(1, Misc.FindDataIndex(ref data, ref find, 0));
        Assert.Equal(4, Misc.FindDataIndex(ref data, ref find, 2));
        byte[] missing = { 3, 4 };
        Assert.Equal(-1, Misc.FindDataIndex(ref data, ref missing, 0));
    }

    [Fact]
    public void ReadableCharactersBothWaysAndFromBytes()
    {
        // 0–9 become digits, 10–35 A–Z, 36 and 37 # and $, and 38–63 a–z. The loop checks all 64
        // values both ways.
        Assert.Equal("09AZ#$az", string.Concat(new byte[] { 0, 9, 10, 35, 36, 37, 38, 63 }.Select(Misc.GetReadableCharByValue)));
        for (byte v = 0; v < 64; v++)
            Assert.Equal(v, Misc.GetValueFromReadableChar(Misc.GetReadableCharByValue(v)));
        // "Man" is 010011 010110 000101 101110: 19, 22, 5 and 46.
        Assert.Equal("JM5i", Misc.ConvertByteArrayToReadableString(Encoding.ASCII.GetBytes("Man")));
        // 0xFF is 111111 11 and the last group is padded to 110000: 63 and 48.
        Assert.Equal("zk", Misc.ConvertByteArrayToReadableString(new byte[] { 0xFF }));
    }

    [Fact]
    public void ConvNumbersFollowTheCurrentCulture()
    {
        CultureInfo saved = CultureInfo.CurrentCulture;
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        // A comma decimal separator shows that input with "." is still read and that output
        // follows the culture.
        CultureInfo.CurrentCulture = comma;
        try
        {
            Assert.Equal("1,5", Misc.GetCurCultureNumberString("1.5"));
            Assert.Equal(1.5f, Conv.StringToSigle("1.5"));
            // "1.2.3" reads as 1.2, and 1.26 rounded to one place is written "1,3". "4.2" gives 0
            // instead of truncating to 4. "x" falls back to 7. -5 is padded to three digits after
            // the sign.
            Assert.Equal(1.2f, Conv.StringToSigle("1.2.3"));
            Assert.Equal(2.5f, Conv.StringToFloatNull("2.5"));
            Assert.Equal("1,3", Conv.SingleDBNullToString(1.26f, 1));
            Assert.Equal(42, Conv.StringToInt("42"));
            Assert.Equal(0, Conv.StringToInt("4.2"));
            Assert.Equal(7, Conv.TryStringToInt("x", 7));
            Assert.Equal("-005", Conv.IntToString(-5, 3));
        }
        finally
        {
            CultureInfo.CurrentCulture = saved;
        }
    }

    [Fact]
    public void ConvHexBothWays()
    {
        // Case does not matter, the odd trailing digit is dropped, and output is uppercase.
        Assert.Equal(new byte[] { 0x0A, 0xFF }, Conv.HexStringToByteArray("0aFFc"));
        Assert.Equal(15, Conv.HexStringToByte("F"));
        Assert.Equal("0AFF3C", Conv.ByteArrayToHexString(new byte[] { 0x0A, 0xFF, 0x3C }));
    }

    [Fact]
    public void ConvDatesAndBooleans()
    {
        var when = new DateTime(2024, 3, 5, 14, 7, 9);
        // The last flag chooses between the dashed and the compact form. A day-first dotted date
        // parses to null.
        Assert.Equal("2024-03-05 14:07:09", Conv.DateTimeDBNullToPXPDateString(when, true, false));
        Assert.Equal("20240305 140709", Conv.DateTimeDBNullToPXPDateString(when, true, true));
        Assert.Equal(when, Conv.PXPDateStrToDateTime("2024-03-05 14:07:09"));
        Assert.Null(Conv.PXPDateStrToDateTimeNull("05.03.2024"));
        // Spaces and case are ignored, "yes" is true when the second argument is true, and 2 is
        // not true.
        Assert.True(Conv.BoolFromString(" TRUE "));
        Assert.True(Conv.BoolFromString("yes", true));
        Assert.False(Conv.BoolFromInt(2));
        Assert.Equal(1, Conv.IntFromBool(true));
    }

    [Fact]
    public void ConvHandlesDBNullAndEnums()
    {
        // DBNull becomes "NULL" here and an empty string in the two calls below. A blank number
        // becomes DBNull.Value.
        Assert.Equal("NULL", Conv.NullStringToString(DBNull.Value));
        Assert.Equal(string.Empty, Conv.DateTimeDBNullToPXPDateString(DBNull.Value));
        Assert.Equal(string.Empty, Conv.IntDBNullToString(DBNull.Value));
        Assert.Equal(string.Empty, Conv.DBNullString(null));
        Assert.Equal(DBNull.Value, Conv.StringToIntNull(" "));
        Assert.Equal(12, Conv.StringToIntNull("12"));
        Assert.Equal(0, Null.ToInt(DBNull.Value));
        // Enum names match without regard to case, and an unknown name gives 0, which is Sunday.
        Assert.Equal(DayOfWeek.Friday, Conv.StringToEnum(typeof(DayOfWeek), "FRIDAY"));
        Assert.Equal(DayOfWeek.Sunday, Conv.StringToEnum(typeof(DayOfWeek), "someday"));
    }
}
