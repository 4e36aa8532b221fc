/*
 * Orders strings naturally, comparing digit runs as numbers and other runs as text, and caches
 * each string's split parts so repeated comparisons skip re-splitting.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class NaturalComparer: Comparer<string>, IDisposable {
  /// <summary>
  /// Points at the most recently constructed comparer until it is disposed.
  /// </summary>
  public static NaturalComparer instance;

  Dictionary<string, string[]> table;
  Regex re;

  public NaturalComparer() {
    instance = this;
    table = new Dictionary<string, string[]>(StringComparer.Ordinal);
    // The capturing group keeps digit runs in the split result, so "item10" gives "item", "10",
    // "".
    re = new Regex(@"([0-9]+)");
  }
  
  public void Dispose() {
    instance = null;  
    table.Clear();
    // Compare cannot run after Dispose because the cache is released here.
    table = null;
  }
  
  public override int Compare(string x, string y) {
    if (x == y) return 0; // handles case where both are null
    if (x == null) return -1; // null sorts first
    if (y == null) return 1;

    string[] xParts;
    string[] yParts;

    if (!table.TryGetValue(x, out xParts)) {
      xParts = re.Split(x.Replace(" ", ""));
      table.Add(x, xParts);
    }

    if (!table.TryGetValue(y, out yParts)) {
      yParts = re.Split(y.Replace(" ", ""));
      table.Add(y, yParts);
    }

    int iterations = Math.Min(xParts.Length, yParts.Length);

    for (int i = 0; i < iterations; i++) {
      if (xParts[i] != yParts[i]) {
        return PartCompare(xParts[i], yParts[i]);
      }
    }

    if (yParts.Length > xParts.Length) return 1;
    if (xParts.Length > yParts.Length) return -1;

    return 0;
  }

  private static int PartCompare(string left, string right) {
    int x, y;
    // Runs that are not digits, or too long for Int32, fall back to string comparison.
    if (!Int32.TryParse(left, out x)) return left.CompareTo(right);
    if (!Int32.TryParse(right, out y)) return left.CompareTo(right);
    return x.CompareTo(y);
  }
}
