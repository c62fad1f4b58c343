using System;
using System.Text;

/// <summary>
/// Bytes of one value as BytesWriter writes it and BytesReader and Message read it back: numbers in
/// BitConverter's (the machine's) byte order, an enum as its underlying number, a char array as its
/// UTF-8 bytes, a list as its items one after another (the count goes on the wire before it).
/// </summary>
public static class BinaryDigit
{
    public static byte[] GetBytes(object value)
    {
        if (value is Enum)
        {
            value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
        }
        if (value is byte) return new byte[] { (byte)value };
        if (value is sbyte) return new byte[] { (byte)(sbyte)value };
        if (value is bool) return BitConverter.GetBytes((bool)value);
        if (value is short) return BitConverter.GetBytes((short)value);
        if (value is ushort) return BitConverter.GetBytes((ushort)value);
        if (value is int) return BitConverter.GetBytes((int)value);
        if (value is uint) return BitConverter.GetBytes((uint)value);
        if (value is long) return BitConverter.GetBytes((long)value);
        if (value is ulong) return BitConverter.GetBytes((ulong)value);
        if (value is float) return BitConverter.GetBytes((float)value);
        if (value is double) return BitConverter.GetBytes((double)value);
        if (value is char[]) return Encoding.UTF8.GetBytes((char[])value);
        if (value is byte[]) return (byte[])value;
        if (value is System.Collections.IList)
        {
            System.Collections.Generic.List<byte> items = new System.Collections.Generic.List<byte>();
            foreach (object item in (System.Collections.IList)value) items.AddRange(GetBytes(item));
            return items.ToArray();
        }
        throw new ArgumentException("BinaryDigit cannot write " + (value == null ? "null" : value.GetType().Name));
    }
}
