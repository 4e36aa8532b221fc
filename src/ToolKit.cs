/*
 * Collects static helpers for a Unity project: list index and emptiness checks,
 * dictionary-of-lists upkeep, sorted insertion with binary search, float quantization and bit
 * packing for compact serialized values, readable dumps of collections, type lookup by name
 * through reflection, enum parsing, array filling, hash combining and TimeSpan formatting. Some
 * helpers keep static state that is shared across calls: two reusable StringBuilders, a type
 * lookup cache and an enum name/value cache. The pack and unpack methods are built on the
 * float/byte scale methods, and the unpack reverses the pack over the same 0..31 range.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public static class ToolKit
{
    /// <summary>
    /// Every read clears and returns the same shared builder, so a caller must finish with the text
    /// before anything else reads this property again.
    /// </summary>
    public static StringBuilder TemporaryStringBuilder => _TemporaryStringBuilder.Clear();

    private static readonly StringBuilder _TemporaryStringBuilder = new StringBuilder();


    /// <summary>
    /// Maps "assemblyName:className" to the list of matching types, so each lookup scans the loaded
    /// assemblies only once; ordinal comparison makes the keys case-sensitive.
    /// </summary>
    private static Dictionary<string, List<Type>> typeCache =
        new Dictionary<string, List<Type>>(StringComparer.Ordinal);


    /// <summary>
    /// Return true if the int value is in range 0, count.
    /// </summary>
    public static bool IsInRange(int index, int count)
    {
        // For example, index 3 with count 3 gives false and index 0 with count 0 gives false, so
        // an empty range never contains any index.
        return index >= 0 && index < count;
    }

    /// <summary>
    /// Return true if the int value is in range of this list collection
    /// </summary>
    public static bool IsInRange<T>(this IList<T> list, int index)
    {
        // A null list counts as out of range rather than throwing; the index check comes first, so
        // a negative index returns false before the list is touched.
        return index >= 0 && list != null && index < list.Count;
    }


    /// <summary>
    ///  Add A List to a Dictionary (will construct them if not exist already)
    /// </summary>
    public static void AddToList<TEnum, T>(this IDictionary<TEnum, List<T>> dic, TEnum key, T value)
    {
        List<T> list;
        // The first value for a key creates its list and stores it, and later values for that key
        // append to the same list.
        if (!dic.TryGetValue(key, out list))
            dic[key] = list = new List<T>();
        list.Add(value);
    }

    /// <summary>
    ///  Remove value from a List value on a Dictionary
    /// </summary>
    public static bool RemoveFromList<TEnum, T>(this IDictionary<TEnum, List<T>> dic, TEnum key, T value)
    {
        List<T> list;
        // Returns false both when the key is absent and when the value is not in its list; a list
        // emptied by removals stays in the dictionary.
        if (!dic.TryGetValue(key, out list))
            return false;
        return list.Remove(value);
    }

    /// <summary>
    /// Get an element at this idx, will return null or default if out of range. Use this only if you really must
    /// really don't want the try geting element methods and try catch the exceotion
    /// </summary>
    public static T GetAt<T>(this IList<T> list, int index)
    {
        // Returns default(T) for a null list or any index outside 0..Count-1, so for value types a
        // miss cannot be told apart from a stored default value.
        if (list != null && list.IsInRange(index))
        {
            return list[index];
        }

        return default(T);
    }

    /// <summary>
    /// lets check for empty
    /// </summary>
    public static bool IsEmpty<T>(this IList<T> list)
    {
        return list == null || list.Count == 0;
    }

    /// <summary>
    ///  Sorted add (List only)
    ///  Add an element to an already sorted list, will move the other elements in the collection preserving the sorted order
    /// </summary>
    public static int AddSorted<T>(this List<T> self, T item) where T : struct, IComparable<T>
    {
        // The empty, append-at-end and insert-at-front cases skip the search; an item equal to the
        // last element goes after it, so equal items keep their insertion order at the tail.
        if (self.Count == 0)
        {
            self.Add(item);
            return self.Count - 1;
        }

        if (self[self.Count - 1].CompareTo(item) <= 0)
        {
            self.Add(item);
            return self.Count - 1;
        }

        if (self[0].CompareTo(item) >= 0)
        {
            self.Insert(0, item);
            return 0;
        }

        // For a List<T> this call binds to List<T>.BinarySearch, since instance methods win over
        // extension methods; a miss returns the complement of the insertion point, e.g. for
        // [1,3,5] and item 4 it returns ~2, and flipping it back inserts at index 2 to give
        // [1,3,4,5].
        var index = self.BinarySearch(item);
        if (index < 0)
            index = ~index;
        self.Insert(index, item);
        return index;
    }


    /// <summary>
    ///   Binary search contains - List only
    ///  Does a binary search for a specified value then return true if the query is contained
    /// </summary>
    public static bool BinaryContains<T>(this List<T> self, T item) where T : struct, IComparable<T>
    {
        // Assumes the list is already sorted ascending; on an unsorted list the result carries no
        // meaning.
        return self.BinarySearch(item) >= 0;
    }


    public static int BinarySearch<T>(this List<T> self, T value) where T : struct, IComparable<T>
    {
        var len = self.Count;
        var left = 0;
        var right = len - 1;
        while (left <= right)
        {
            // Takes the midpoint as left plus half the gap, so left + right is never summed and
            // cannot overflow.
            var check = left + ((right - left) >> 1);
            var comparison = self[check].CompareTo(value);
            if (comparison == 0) return check;
            if (comparison < 0)
                left = check + 1;
            else
                right = check - 1;
        }

        // A miss returns the complement of the insertion point; searching [2,4,6] for 5 ends with
        // left at 2 and returns ~2, which is -3.
        return ~left;
    }

    /// <summary>
    ///   Retrieve a native value as network (bytes) value for sending via RPC or Serialized data,
    ///   You should use a scale that equals to some power of ten. to keep it simple
    /// </summary>
    public static short FloatToShortSimple(float value, float precision)
    {
        // Multiplies and truncates toward zero, so value * precision must fit in a short; for
        // example 1.234 with precision 100 gives 123.
        return (short) (value * precision);
    }

    /// <summary>
    ///  Scale back network value (bytes) into native value - you should use a scale that equals
    ///  to some power of ten. to keep it simple
    /// </summary>
    public static float ShortToFloatSimple(short value, float precision)
    {
        // Decoding also multiplies, so precision here must be the reciprocal of the encode factor:
        // 123 with 0.01 gives 1.23.
        return value * precision;
    }

    public static ushort FloatToUShortSimple(float value, float precision)
    {
        // Truncates toward zero; value * precision must lie in 0..65535.
        return (ushort) (value * precision);
    }

    public static float UShortToFloatSimple(ushort value, float precision)
    {
        // Multiplies like the encoder, so pass the reciprocal of the factor used by
        // FloatToUShortSimple.
        return value * precision;
    }

    /// <summary>
    ///   Scaling code from original position, with limited precision as declared by precision value,
    ///   Please read about congruent positions
    /// </summary>
    //  Positional Transform helper methods
    public static ushort ScaleFloatToUShort(float value, float minValue, float maxValue, ushort minTarget,
        ushort maxTarget)
    {
        // Scale and shift the value to [minTarget, maxTarget]
        int intDeltaValue = maxTarget - minTarget;
        // Needs maxValue different from minValue; for value 5 in [0,10] mapped to [0,1000], 5/10 *
        // 1000 gives 500, and fractions are truncated.
        float deltaValue = maxValue - minValue;
        float valueShifted = value - minValue;
        return (ushort) (minTarget + (ushort) ((valueShifted / deltaValue) * intDeltaValue));
    }


    public static byte ScaleFloatToByte(float value, float minValue, float maxValue, byte minTarget, byte maxTarget)
    {
        // Scale and shift the value to [minTarget, maxTarget]
        int intDeltaValue = maxTarget - minTarget;
        // Same mapping as the ushort version; value should lie in [minValue, maxValue] so the
        // result stays within [minTarget, maxTarget].
        float deltaValue = maxValue - minValue;
        float valueShifted = value - minValue;
        return (byte) (minTarget + (byte) ((valueShifted / deltaValue) * intDeltaValue));
    }

    public static float ScaleUShortToFloat(ushort value, ushort minValue, ushort maxValue, float minTarget,
        float maxTarget)
    {
        // Get scale for network value [minValue, maxValue]
        float deltaValueTarget = maxTarget - minTarget;
        // The difference is cast to ushort, so maxValue must be at least minValue and value at
        // least minValue; for value 500 in [0,1000] mapped to [0,10] the result is 5.
        ushort deltaValue = (ushort) (maxValue - minValue);
        ushort valueShifted = (ushort) (value - minValue);
        return minTarget + (valueShifted / (float) deltaValue) * deltaValueTarget;
    }

    public static float ScaleByteToFloat(byte value, byte minValue, byte maxValue, float minTarget, float maxTarget)
    {
        // Get scale for network value [minValue, maxValue]
        float deltaValueTarget = maxTarget - minTarget;
        // Reverses ScaleFloatToByte; for value 31 in [0,31] the result is maxTarget, and each step
        // between bytes is (maxTarget - minTarget) / (maxValue - minValue).
        byte deltaValue = (byte) (maxValue - minValue);
        byte valueShifted = (byte) (value - minValue);
        return minTarget + (valueShifted / (float) deltaValue) * deltaValueTarget;
    }


    /// <summary>
    /// Quantizes each float to 5 bits (0..31), so inputs must lie in [minValue, maxValue] or a
    /// value above 31 would spill into its neighbour's bits.
    /// </summary>
    public static ushort PackThreeFloatsIntoUShort(float x, float y, float z, float minValue, float maxValue)
    {
        // Scale down the floats to byte values
        // Store those bytes in one ushort
        byte x1 = ScaleFloatToByte(x, minValue, maxValue, 0, 31);
        byte y1 = ScaleFloatToByte(y, minValue, maxValue, 0, 31);
        byte z1 = ScaleFloatToByte(z, minValue, maxValue, 0, 31);

        // Packs x into bits 0-4, y into bits 5-9 and z into bits 10-14, leaving bit 15 clear;
        // three values at maxValue give 31 each and pack to 0x7FFF.
        return (ushort) ((z1 << 10) | (y1 << 5) | x1);
    }

    public static float Abs(float a)
    {
        // A NaN input fails the comparison and is returned as is, and -0 is also returned
        // unchanged.
        if (a < 0)
            return -a;
        return a;
    }

    public static float Max(float a, float b)
    {
        // When either argument is NaN the comparison is false and b is returned.
        if (a > b)
            return a;
        return b;
    }


    public static float Min(float a, float b)
    {
        // When either argument is NaN the comparison is false and b is returned.
        if (a < b)
            return a;
        return b;
    }

    /// <summary>
    ///     This is how we unpack it;
    ///     5 bits of precision is used to preserve 32 slots.
    /// </summary>
    public static void UnpackUShortIntoThreeFloats(ushort combined, float minTarget, float maxTarget, out float x, out float y,
        out float z)
    {
        // 0x1F = 0..31
        var x1 = (byte) (combined & 31);
        var y1 = (byte) ((combined >> 5) & 31);
        // z takes every bit from 10 upward, which yields 0..31 for values built by
        // PackThreeFloatsIntoUShort since their bit 15 is clear.
        var z1 = (byte) (combined >> 10);

        // Each axis comes back on a grid of 32 points, with a step of (maxTarget - minTarget) /
        // 31, so unpacking recovers the packed floats only to that step.
        x = ScaleByteToFloat(x1, 0, 31, minTarget, maxTarget);
        y = ScaleByteToFloat(y1, 0, 31, minTarget, maxTarget);
        z = ScaleByteToFloat(z1, 0, 31, minTarget, maxTarget);
    }

    public static string ToReadableString<TKey, TValue>(this Dictionary<TKey, TValue> dict)
    {
        StringBuilder sb = new StringBuilder();
        foreach (var kvp in dict)
        {
            // Each pair becomes "[Key: k - Value: v]" with no separator between pairs; a null key
            // or value shows as empty text, and an empty dictionary gives an empty string.
            sb.Append("[Key: " + kvp.Key + " - Value: " + kvp.Value + "]");
        }

        return sb.ToString();
    }

    public static string ToReadableString(this List<string> list)
    {
        StringBuilder sb = new StringBuilder();
        foreach (var element in list)
        {
            // Writes each element as "[Element: e]" in list order; a null element shows as empty
            // text.
            sb.Append("[Element: " + element + "]");
        }

        return sb.ToString();
    }

    public static string ToReadableString(this HashSet<string> set)
    {
        StringBuilder sb = new StringBuilder();
        foreach (var element in set)
        {
            // Elements come out in the set's enumeration order, which is not sorted.
            sb.Append("[" + element + "]");
        }

        return sb.ToString();
    }

    public static string ToReadableString(this HashSet<string> set, string valuePrefix)
    {
        StringBuilder sb = new StringBuilder();
        foreach (var element in set)
        {
            // With prefix "id" an element "a" is written as "[id: a]".
            sb.Append("[" + valuePrefix + ": " + element + "]");
        }

        return sb.ToString();
    }

    public static List<Type> GetTypeByName(string className, string assemblyName = null)
    {
        // A null or empty name returns null, while a name with no match returns an empty list.
        if (String.IsNullOrEmpty(className))
            return null;

        List<Type> returnedTypes;
        // Cached per class name and assembly filter, empty results as well, so a name and filter
        // pair is scanned for only once.
        string cacheKey = assemblyName + ":" + className;
        // The cached list object itself is returned, so a caller that changes it changes what
        // later lookups get.
        if (typeCache.TryGetValue(cacheKey, out returnedTypes))
            return returnedTypes;

        returnedTypes = new List<Type>();

        var assemblies = AppDomain.CurrentDomain.GetAssemblies();
        for (int i = 0, count = assemblies.Length; i < count; ++i)
        {
            var assembly = assemblies[i];

            // The filter is a substring test on the assembly's full name, so "Core" matches any
            // assembly whose full name contains it.
            if (assemblyName == null || assembly.FullName.IndexOf(assemblyName) != -1)
            {
                var types = assembly.GetTypes();
                for (int j = 0, jCount = types.Length; j < jCount; ++j)
                {
                    var type = types[j];
                    // Matches the simple type name only, so types with the same name in different
                    // namespaces or assemblies all end up in the result.
                    if (type.Name == className)
                        returnedTypes.Add(type);
                }
            }
        }

        typeCache[cacheKey] = returnedTypes;

        return returnedTypes;
    }

    /// <summary>
    /// Fills the whole array with elem.
    /// </summary>
    public static void Memset<T>(T[] array, T elem)
    {
        int length = array.Length;
        if (length == 0)
        {
            return;
        }

        // Seeds index 0, then each pass doubles the filled prefix by copying it onto itself; for
        // length 5 the copies fill 2, then 4, then the last copy moves the remaining 1 element.
        array[0] = elem;
        int elementsToCopy = 1;

        for (; elementsToCopy <= length / 2; elementsToCopy *= 2)
        {
            // Source and destination do not overlap here, because the copy always goes right after
            // the already filled part.
            Array.Copy(array, 0, array, elementsToCopy, elementsToCopy);
        }

        Array.Copy(array, 0, array, elementsToCopy, length - elementsToCopy);
    }

    public static int GetHashCodeInternal(int key1, int key2)
    {
        // Unchecked lets the multiplications and shifts wrap instead of throwing in a checked
        // build; swapping key1 and key2 generally gives a different hash.
        unchecked
        {
            var hash = 2119410281;
            hash = -1521134295 * hash + key1;
            hash += (hash << 10);
            hash ^= (hash >> 6);
            hash = -1521134295 * hash + key2;
            hash += (hash << 10);
            hash ^= (hash >> 6);
            return hash;
        }
    }


    public enum ProportionScale
    {
        Horizontal,
        Vertical,
        Automatic,
    }

    /// <summary>
    /// Caches the names and values of each enum type on first use so that later parses skip
    /// reflection.
    /// </summary>
    private static Dictionary<Type, Tuple<string[], Array>> enumDic = new Dictionary<Type, Tuple<string[], Array>>();

    public static bool TryParseEnum<T>(ref T result, string key) where T : struct, IConvertible
    {
        Type type = typeof(T);
        // A non-enum T returns false and leaves result untouched, as does every other failure
        // path.
        if (!type.IsEnum)
        {
            return false;
        }

        if (string.IsNullOrEmpty(key))
        {
            return false;
        }

        Tuple<string[], Array> pair;
        if (!enumDic.TryGetValue(type, out pair))
        {
            // The names and values arrays line up by index, and the values array holds elements of
            // the enum type, which lets the later cast to T[] succeed.
            pair = new Tuple<string[], Array>(System.Enum.GetNames(type), System.Enum.GetValues(type));
            enumDic.Add(type, pair);
        }

        for (int i = 0, count = pair.Item1.Length; i < count; ++i)
        {
            // Comparison ignores case, so "vertical" matches Vertical; numeric strings such as "1"
            // never match because only names are compared.
            if (String.Compare(key, pair.Item1[i], true) == 0)
            {
                result = ((T[]) (pair.Item2))[i];
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// This method is faster than Mathf.Clamp01.
    /// </summary>
    public static void Clamp01(ref float value)
    {
        // NaN passes both tests and is left unchanged.
        if (value < 0.0f)
            value = 0.0f;
        else if (value > 1.0f)
            value = 1.0f;
    }

    #region Time

    /// <summary>
    /// Shared by the formatting methods below, each of which clears it and reuses it on every call.
    /// </summary>
    private static StringBuilder sBuilder = new StringBuilder(32);

    private static string seconds = "s";
    private static string minutes = "m";
    private static string hours = "h";
    private static string days = "d";
    private static string daysLong = "days";
    private static string hoursLong = "hours";
    private static string minutesLong = "minutes";
    private static string secondsLong = "seconds";


    public static void TimeLeftToString(TimeSpan timeLeft, ref StringBuilder sb)
    {
        // Appends to the caller's builder without clearing it first.
        if (timeLeft.Days > 0)
        {
            sb.AppendNumber(timeLeft.Days).Append(days);
        }

        // Hours are written whenever days are nonzero, even when hours are zero.
        if (timeLeft.Hours > 0 || timeLeft.Days > 0)
        {
            sb.AppendNumber(timeLeft.Hours).Append(hours);
        }

        // Minutes are written only when minutes or hours are nonzero, so 1 day 0 hours 0 minutes 5
        // seconds gives day, hour and second parts with no minute part.
        if (timeLeft.Minutes > 0 || timeLeft.Hours > 0)
        {
            sb.AppendNumber(timeLeft.Minutes).Append(minutes);
        }

        sb.AppendNumber(timeLeft.Seconds).Append(seconds);
    }

    public static void TimeLeftToStringNoSeconds(TimeSpan timeLeft, ref StringBuilder sb)
    {
        if (timeLeft.Days > 0)
        {
            // Day and hour parts are followed by a space; a span under one minute appends nothing
            // at all.
            sb.AppendNumber(timeLeft.Days).Append(days + " ");
        }

        if (timeLeft.Hours > 0 || timeLeft.Days > 0)
        {
            sb.AppendNumber(timeLeft.Hours).Append(hours + " ");
        }

        if (timeLeft.Minutes > 0 || timeLeft.Hours > 0)
        {
            sb.AppendNumber(timeLeft.Minutes).Append(minutes);
        }
    }
    
    public static string GetIdfa()
    {
        return "asdf";
    }

    public static string GetTimeAsString(TimeSpan timeLeft)
    {
        if (sBuilder != null)
        {
            sBuilder.Length = 0;

            // Shows at most the two largest nonzero units, e.g. days then hours, or hours then
            // minutes.
            if (timeLeft.Days > 0)
            {
                sBuilder.AppendNumber(timeLeft.Days).Append(days);

                if (timeLeft.Hours > 0)
                {
                    sBuilder.AppendNumber(timeLeft.Hours).Append(hours);
                }
            }
            else if (timeLeft.Hours > 0)
            {
                sBuilder.AppendNumber(timeLeft.Hours).Append(hours);

                if (timeLeft.Minutes > 0)
                {
                    sBuilder.AppendNumber(timeLeft.Minutes).Append(minutes);
                }
            }
            else if (timeLeft.Minutes > 0)
            {
                // Below ten minutes the seconds are added, so 3m 7s shows both units while 12m 7s
                // shows minutes only.
                if (timeLeft.Minutes < 10)
                {
                    sBuilder.AppendNumber(timeLeft.Minutes).Append(minutes);
                    sBuilder.AppendNumber(timeLeft.Seconds).Append(seconds);
                }
                else
                {
                    sBuilder.AppendNumber(timeLeft.Minutes).Append(minutes);
                }
            }
            else if (timeLeft.Seconds > 0)
            {
                sBuilder.AppendNumber(timeLeft.Seconds).Append(seconds);
            }
            else
            {
                // Reached for zero, for spans under one second and for negative spans, since all
                // of their components fail the > 0 tests.
                sBuilder.Append(0 + seconds);
            }

            return sBuilder.ToString();
        }

        return string.Empty;
    }

    public static string GetTimeAsTimerString(TimeSpan timeLeft)
    {
        if (sBuilder != null)
        {
            sBuilder.Length = 0;


            // Zero-pads minutes and seconds to two digits each; hours and days are left out, so a
            // span of 1h 5m gives the same text as one of 5m.
            if (timeLeft.Minutes < 10)
            {
                sBuilder.Append('0');
            }

            sBuilder.AppendNumber(timeLeft.Minutes).Append(':');

            if (timeLeft.Seconds < 10)
            {
                sBuilder.Append('0');
            }

            sBuilder.AppendNumber(timeLeft.Seconds);

            return sBuilder.ToString();
        }

        return string.Empty;
    }

    public static string GetTimeAsShortString(TimeSpan timeLeft, bool bDaysAsHours = false)
    {
        sBuilder.Length = 0;

        // Shows only the single largest unit; with bDaysAsHours a span of 2 days 3 hours becomes
        // 51 hours and the minutes are dropped.
        if (timeLeft.Days > 0 && !bDaysAsHours)
        {
            sBuilder.AppendNumber(timeLeft.Days).Append(days);
        }
        else if (timeLeft.Days > 0 && bDaysAsHours)
        {
            sBuilder.AppendNumber(timeLeft.Days * 24 + timeLeft.Hours).Append(hours);
        }
        else if (timeLeft.Hours > 0)
        {
            sBuilder.AppendNumber(timeLeft.Hours).Append(hours);
        }
        else if (timeLeft.Minutes > 0)
        {
            sBuilder.AppendNumber(timeLeft.Minutes).Append(minutes);
        }
        else
        {
            sBuilder.AppendNumber(timeLeft.Seconds).Append(seconds);
        }

        return sBuilder.ToString();
    }

    public static string GetTimeAsShortStringLongNames(TimeSpan timeLeft, bool bDaysAsHours = false)
    {
        sBuilder.Length = 0;

        // Same choice of unit as GetTimeAsShortString, but with the full unit words.
        if (timeLeft.Days > 0 && !bDaysAsHours)
        {
            sBuilder.AppendNumber(timeLeft.Days).Append(daysLong);
        }
        else if (timeLeft.Days > 0 && bDaysAsHours)
        {
            sBuilder.AppendNumber(timeLeft.Days * 24 + timeLeft.Hours).Append(hoursLong);
        }
        else if (timeLeft.Hours > 0)
        {
            sBuilder.AppendNumber(timeLeft.Hours).Append(hoursLong);
        }
        else if (timeLeft.Minutes > 0)
        {
            sBuilder.AppendNumber(timeLeft.Minutes).Append(minutesLong);
        }
        else
        {
            sBuilder.AppendNumber(timeLeft.Seconds).Append(secondsLong);
        }

        return sBuilder.ToString();
    }

    /// <summary>
    /// Never show seconds, just minutes and hours
    /// </summary>
    public static string GetTimeAsStringHoursMinutesOnly(TimeSpan timeLeft)
    {
        if (sBuilder != null)
        {
            sBuilder.Length = 0;

            if (timeLeft.Days > 0)
            {
                // Days are folded into hours with no rounding, so 1 day 2 hours gives 26.
                sBuilder.Append((timeLeft.Days * 24 + timeLeft.Hours).ToString());
                sBuilder.Append(hours);
            }
            else if (timeLeft.Hours > 0)
            {
                // Adds one to the hour component whatever the minutes are, so both 2h 0m and 2h
                // 59m give 3.
                sBuilder.Append((timeLeft.Hours + 1).ToString());
                sBuilder.Append(hours);
            }
            else if (timeLeft.Minutes > 0)
            {
                sBuilder.Append((timeLeft.Minutes + 1).ToString());
                sBuilder.Append(minutes);
            }
            else if (timeLeft.Seconds > 0)
            {
                // Any span shorter than a minute but with seconds left shows as 1 minute.
                sBuilder.Append(1);
                sBuilder.Append(minutes);
            }
            else
            {
                // Zero, sub-second and negative spans give an empty string.
                return String.Empty;
            }

            return sBuilder.ToString();
        }

        return String.Empty;
    }

    #endregion

    public static bool ConsistsOfWhiteSpace(string s)
    {
        // Only the space character counts; a tab or newline returns false, and an empty string
        // returns true.
        for (int i = 0; i < s.Length; i++)
            if (s[i] != ' ')
                return false;
        return true;
    }
}
