// Stand-in for Small Basic's Primitive: text read as a number or as key=value; pairs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Microsoft.SmallBasic.Library
{
  public struct Primitive
  {
    string _text;

    public Primitive this[Primitive index]
    {
      get => GetArrayValue(this, index);
      set => this = SetArrayValue(value, this, index);
    }

    internal double Number => IsNumber(this, out var number) ? number : 0;

    public override string ToString() => _text ?? "";

    static bool IsNumber(Primitive value, out double number) =>
      double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number);

    static int Compare(Primitive a, Primitive b) =>
      IsNumber(a, out var x) && IsNumber(b, out var y) ? x.CompareTo(y) : string.CompareOrdinal(a, b);

    static bool Is(string key, Primitive index) => string.Equals(key, index, StringComparison.OrdinalIgnoreCase);

    internal static List<string[]> Pairs(Primitive array) => array.ToString().Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
      .Select(pair => pair.Split(new[] { '=' }, 2)).Where(pair => pair.Length == 2).ToList();

    public static Primitive GetArrayValue(Primitive array, Primitive index) => Pairs(array).FirstOrDefault(pair => Is(pair[0], index))?[1];

    public static Primitive SetArrayValue(Primitive value, Primitive array, Primitive index)
    {
      var pairs = Pairs(array);
      int at = pairs.FindIndex(pair => Is(pair[0], index));
      var set = new string[] { index, value };
      // An empty value is stored and counted here as a pair, whereas Small Basic removes the
      // entry.
      if (at < 0) pairs.Add(set); else pairs[at] = set;
      // Keys and values are joined without escaping, unlike Small Basic, so one holding ';' no
      // longer reads back as a single pair.
      return string.Concat(pairs.Select(pair => pair[0] + "=" + pair[1] + ";"));
    }

    public static bool ConvertToBoolean(Primitive value) => Is("true", value);

    public static implicit operator Primitive(string text) => new Primitive { _text = text };
    public static implicit operator Primitive(double number) => number.ToString(CultureInfo.InvariantCulture);
    public static implicit operator Primitive(bool value) => value ? "True" : "False";
    public static implicit operator string(Primitive value) => value.ToString();
    public static implicit operator bool(Primitive value) => ConvertToBoolean(value);
    public static explicit operator int(Primitive value) => (int)value.Number;

    public static Primitive operator +(Primitive a, Primitive b) =>
      IsNumber(a, out var x) && IsNumber(b, out var y) ? (Primitive)(x + y) : a.ToString() + b.ToString();
    public static Primitive operator -(Primitive a, Primitive b) => a.Number - b.Number;
    public static Primitive operator *(Primitive a, Primitive b) => a.Number * b.Number;
    public static Primitive operator /(Primitive a, Primitive b) => b.Number == 0 ? 0 : a.Number / b.Number;
    public static Primitive operator ==(Primitive a, Primitive b) => Compare(a, b) == 0;
    public static Primitive operator !=(Primitive a, Primitive b) => Compare(a, b) != 0;
    public static Primitive operator <=(Primitive a, Primitive b) => Compare(a, b) <= 0;
    public static Primitive operator >=(Primitive a, Primitive b) => Compare(a, b) >= 0;
    public static Primitive operator >(Primitive a, Primitive b) => Compare(a, b) > 0;
    public static Primitive operator <(Primitive a, Primitive b) => Compare(a, b) < 0;
  }
}
