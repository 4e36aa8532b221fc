/*
 * Plain unit tests, with no scene, for ToolKit helpers. They cover sorted insertion and binary
 * search, float packing into short, ushort and byte, and time-span formatting. They also cover the
 * StringBuilder number and trim extensions, enum parsing, Memset, NaturalComparer ordering and
 * type lookup by name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Xunit;

public class ToolTests
{
    [Fact]
    public void SortedAddAndBinarySearch()
    {
        List<int> list = new List<int> { 1, 3, 5 };
        // AddSorted returns the index it inserted at. In {1,3,5}, 4 goes in at 2, 0 at 0 and 9 at
        // the end, at 5. A duplicate 3 is still inserted.
        Assert.Equal(2, list.AddSorted(4));
        Assert.Equal(0, list.AddSorted(0));
        Assert.Equal(5, list.AddSorted(9));
        list.AddSorted(3);
        Assert.Equal(new[] { 0, 1, 3, 3, 4, 5, 9 }, list);
        Assert.True(list.BinaryContains(4));
        Assert.False(list.BinaryContains(2));
        Assert.Equal(5, ToolKit.BinarySearch(list, 5));
        // A miss returns the bitwise complement of the insertion point. In {0,1,3,3,4,5,9}, 2
        // would go at index 2 and 10 past the end at 7.
        Assert.Equal(~2, ToolKit.BinarySearch(list, 2));
        Assert.Equal(~7, ToolKit.BinarySearch(list, 10));
    }

    [Fact]
    public void PackAndUnpackTruncateToTheirSteps()
    {
        // Scaling truncates toward zero: 1.239 x 100 = 123.9 becomes 123, and -123.9 becomes -123.
        Assert.Equal(123, ToolKit.FloatToShortSimple(1.239f, 100));
        Assert.Equal(-123, ToolKit.FloatToShortSimple(-1.239f, 100));
        Assert.Equal(1.23f, ToolKit.ShortToFloatSimple(123, 0.01f), 4);
        Assert.Equal(500, ToolKit.ScaleFloatToUShort(5, 0, 10, 0, 1000));
        Assert.Equal(15, ToolKit.ScaleFloatToByte(0.5f, 0, 1, 0, 31));
        // The first value lands in bits 0-4, the second in bits 5-9 and the third in bits 10-14,
        // each scaled to 0..31. So (3, 1, 2) over 0..31 gives 2<<10 | 1<<5 | 3 = 2083. Over 0..1,
        // the input (1, 0, 0.5) gives 15<<10 | 31, because 15.5 truncates to 15.
        Assert.Equal(2083, ToolKit.PackThreeFloatsIntoUShort(3, 1, 2, 0, 31));
        ushort packed = ToolKit.PackThreeFloatsIntoUShort(1, 0, 0.5f, 0, 1);
        Assert.Equal(15 << 10 | 31, packed);
        ToolKit.UnpackUShortIntoThreeFloats(packed, 0, 1, out float x, out float y, out float z);
        Assert.Equal(1f, x, 4);
        Assert.Equal(0f, y, 4);
        // Unpacking returns step values, so the packed 0.5 comes back as 15/31.
        Assert.Equal(15f / 31, z, 4);
    }

    [Fact]
    public void TimeStrings()
    {
        Assert.Equal("3m5s", ToolKit.GetTimeAsString(new TimeSpan(0, 3, 5)));
        Assert.Equal("12m", ToolKit.GetTimeAsString(new TimeSpan(0, 12, 5)));
        Assert.Equal("2h30m", ToolKit.GetTimeAsString(new TimeSpan(2, 30, 9)));
        Assert.Equal("1d2h", ToolKit.GetTimeAsString(new TimeSpan(1, 2, 3, 4)));
        Assert.Equal("0s", ToolKit.GetTimeAsString(TimeSpan.Zero));
        Assert.Equal("02:03", ToolKit.GetTimeAsTimerString(new TimeSpan(1, 2, 3)));
        // With the flag set, 1 day 5 hours is shown as 29h. Without it, the same span is shown as
        // 1d.
        Assert.Equal("29h", ToolKit.GetTimeAsShortString(new TimeSpan(1, 5, 0, 0), true));
        Assert.Equal("1d", ToolKit.GetTimeAsShortString(new TimeSpan(1, 5, 0, 0)));
        Assert.Equal("5minutes", ToolKit.GetTimeAsShortStringLongNames(new TimeSpan(0, 5, 59)));
        // This format rounds up: 2h10m shows as 3h, 30 s shows as 1m, and zero gives an empty
        // string.
        Assert.Equal("3h", ToolKit.GetTimeAsStringHoursMinutesOnly(new TimeSpan(2, 10, 0)));
        Assert.Equal("1m", ToolKit.GetTimeAsStringHoursMinutesOnly(new TimeSpan(0, 0, 30)));
        Assert.Equal("", ToolKit.GetTimeAsStringHoursMinutesOnly(TimeSpan.Zero));
        StringBuilder sb = new StringBuilder();
        ToolKit.TimeLeftToString(new TimeSpan(2, 0, 7), ref sb);
        Assert.Equal("2h0m7s", sb.ToString());
    }

    [Fact]
    public void AppendNumberAndTrim()
    {
        StringBuilder sb = new StringBuilder("x");
        // For int, the first flag adds a leading plus and the second adds thousands separators.
        // int.MinValue, whose negation overflows int, still prints in full. For the unsigned
        // overload, the single true flag groups the digits.
        sb.AppendNumber(1234567, true, true).Append(' ').AppendNumber(-1000, false, true).Append(' ').AppendNumber(0, true)
            .Append(' ').AppendNumber(int.MinValue).Append(' ').AppendNumber(4000000000u, true).Append(' ').AppendNumber(999, false, true);
        Assert.Equal("x+1,234,567 -1,000 +0 -2147483648 4,000,000,000 999", sb.ToString());
        Assert.Equal("a b", new StringBuilder(" \t a b \n").Trim().ToString());
        Assert.Equal(" a", new StringBuilder(" a  ").TrimEnd().ToString());
        Assert.Equal("", new StringBuilder("   ").Trim().ToString());
    }

    [Fact]
    public void TryParseEnumMemsetAndNaturalOrder()
    {
        ToolKit.ProportionScale scale = ToolKit.ProportionScale.Horizontal;
        // Parsing ignores case, so "vertical" matches Vertical. Unknown or empty text returns
        // false and leaves the value unchanged. A non-enum int is refused.
        Assert.True(ToolKit.TryParseEnum(ref scale, "vertical"));
        Assert.Equal(ToolKit.ProportionScale.Vertical, scale);
        Assert.False(ToolKit.TryParseEnum(ref scale, "Diagonal"));
        Assert.False(ToolKit.TryParseEnum(ref scale, ""));
        Assert.Equal(ToolKit.ProportionScale.Vertical, scale);
        int number = 4;
        Assert.False(ToolKit.TryParseEnum(ref number, "4"));

        int[] ten = new int[10];
        int[] one = new int[1];
        // The three cases are a ten-element array, a one-element array and an empty array, which
        // must not throw.
        ToolKit.Memset(ten, 7);
        ToolKit.Memset(one, 7);
        ToolKit.Memset(new int[0], 7);
        Assert.Equal(new[] { 7, 7, 7, 7, 7, 7, 7, 7, 7, 7 }, ten);
        Assert.Equal(new[] { 7 }, one);

        List<string> files = new List<string> { "file10", "file2", "file1b", "file1" };
        files.Sort(new NaturalComparer());
        Assert.Equal(new[] { "file1", "file1b", "file2", "file10" }, files);
        // Spaces are ignored, so "file 2" equals "file2". The comparer sorts "a1" before "a" and
        // null before any string.
        Assert.Equal(0, NaturalComparer.instance.Compare("file 2", "file2"));
        Assert.True(NaturalComparer.instance.Compare("a1", "a") < 0);
        Assert.True(NaturalComparer.instance.Compare(null, "a") < 0);
        Assert.True(NaturalComparer.instance.Compare("a", null) > 0);

        // Limiting the lookup to a nonexistent assembly name finds nothing. Without that limit,
        // exactly one type matches.
        Assert.Empty(ToolKit.GetTypeByName("NaturalComparer", "NoSuchAssembly"));
        Assert.Single(ToolKit.GetTypeByName("NaturalComparer"));
    }
}
