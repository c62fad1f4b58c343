/*
 * Reads primitive values and length-prefixed UTF-8 strings from a byte array, each reader moving
 * the shared position past the bytes it consumed so calls can be chained over one buffer.
 * readFields uses these readers to fill an object's public fields in order from a list of type
 * codes, one code per field.
 */
using System;
using System.Text;
using System.Reflection;

public class BytesReader
{
    /// <summary>
    /// Instances carry no state; every reader is static.
    /// </summary>
    public BytesReader()
    {
    }

    #region read
    /// <summary>
    /// Multi-byte values go through BitConverter, so the byte order is the running platform's
    /// native one; pos must leave 4 bytes, e.g. pos 10 reads bytes 10 to 13 and returns with pos
    /// 14.
    /// </summary>
    public static int ReadInt32(byte[] buffer, ref int pos)
    {
        var value = BitConverter.ToInt32(buffer, pos);
        pos += 4;

        return value;
    }

    public static uint ReadUInt32(byte[] buffer, ref int pos)
    {
        var value = BitConverter.ToUInt32(buffer, pos);
        pos += 4;

        return value;
    }

    public static short ReadInt16(byte[] buffer, ref int pos)
    {
        var value = BitConverter.ToInt16(buffer, pos);
        pos += 2;

        return value;
    }

    public static ushort ReadUInt16(byte[] buffer, ref int pos)
    {
        var value = BitConverter.ToUInt16(buffer, pos);
        pos += 2;

        return value;
    }

    /// <summary>
    /// Reinterprets the byte as signed, so 0xFF reads as -1.
    /// </summary>
    public static sbyte ReadInt8(byte[] buffer, ref int pos)
    {
        var value = (sbyte)buffer[pos];
        pos += 1;

        return value;
    }

    public static byte ReadUInt8(byte[] buffer, ref int pos)
    {
        var value = buffer[pos];
        pos += 1;

        return value;
    }

    public static string ReadString(byte[] buffer, ref int pos)
    {
        // Layout is a 4-byte length followed by that many UTF-8 bytes; a length of 3 consumes 7
        // bytes in all.
        Int32 length = ReadInt32(buffer, ref pos);
        var value = Encoding.UTF8.GetString(buffer, pos, length);
        pos += length;

        return value;
    }

    public static float ReadFloat(byte[] buffer, ref int pos)
    {
        var value = BitConverter.ToSingle(buffer, pos);
        pos += 4;

        return value;
    }
    #endregion

    /// <summary>
    /// Type codes as they appear in titles, numbered by declaration order from t_string at 0 to
    /// t_float at 7.
    /// </summary>
    protected enum TitleType : byte
    {
        t_string,
        t_int8,
        t_uint8,
        t_int16,
        t_uint16,
        t_int32,
        t_uint32,
        t_float,
    }

    /// <summary>
    /// Pairs titles[i] with the i-th entry of typeof(T).GetFields(), reads a value of that code's
    /// type and converts it to the field's type with Convert.ChangeType before storing it.
    /// titleCount must not exceed the length of titles or of the field list. A code outside the
    /// enum matches no case, so nothing is read and pos does not move for it.
    /// </summary>
    public static bool readFields<T>(T tp, byte[] stream, ref int bufferPos, byte[] titles, int titleCount)
    {
        var fields = typeof(T).GetFields();

        bool hasError = false;
        for (int i = 0; i < titleCount; ++i)
        {
            switch (titles[i])
            {
                case (byte)TitleType.t_string:
                    try
                    {
                        // A failure is logged and reading goes on with the next title; if the read
                        // itself succeeded, pos has already moved past the value.
                        fields[i].SetValue(tp, Convert.ChangeType(BytesReader.ReadString(stream, ref bufferPos), fields[i].FieldType));
                    }
                    catch (Exception e)
                    {
                        Singleton<LogManager>.instance.DebugLogError(e);
                        hasError = true;
                    }
                    break;
                case (byte)TitleType.t_int8:
                    try
                    {
                        fields[i].SetValue(tp, Convert.ChangeType(BytesReader.ReadInt8(stream, ref bufferPos), fields[i].FieldType));
                    }
                    catch (Exception e)
                    {
                        Singleton<LogManager>.instance.DebugLogError(e.ToString());
                        hasError = true;
                    }
                    break;
                case (byte)TitleType.t_uint8:
                    try
                    {
                        fields[i].SetValue(tp, Convert.ChangeType(BytesReader.ReadUInt8(stream, ref bufferPos), fields[i].FieldType));
                    }
                    catch (Exception e)
                    {
                        Singleton<LogManager>.instance.DebugLogError(e);
                        hasError = true;
                    }
                    break;
                case (byte)TitleType.t_int16:
                    try
                    {
                        fields[i].SetValue(tp, Convert.ChangeType(BytesReader.ReadInt16(stream, ref bufferPos), fields[i].FieldType));
                    }
                    catch (Exception e)
                    {
                        Singleton<LogManager>.instance.DebugLogError(e);
                        hasError = true;
                    }
                    break;
                case (byte)TitleType.t_uint16:
                    try
                    {
                        fields[i].SetValue(tp, Convert.ChangeType(BytesReader.ReadUInt16(stream, ref bufferPos), fields[i].FieldType));
                    }
                    catch (Exception e)
                    {
                        Singleton<LogManager>.instance.DebugLogError(e);
                        hasError = true;
                    }
                    break;
                case (byte)TitleType.t_int32:
                    try
                    {
                        fields[i].SetValue(tp, Convert.ChangeType(BytesReader.ReadInt32(stream, ref bufferPos), fields[i].FieldType));
                    }
                    catch (Exception e)
                    {
                        Singleton<LogManager>.instance.DebugLogError(e);
                        hasError = true;
                    }
                    break;
                case (byte)TitleType.t_uint32:
                    try
                    {
                        fields[i].SetValue(tp, Convert.ChangeType(BytesReader.ReadUInt32(stream, ref bufferPos), fields[i].FieldType));
                    }
                    catch (Exception e)
                    {
                        Singleton<LogManager>.instance.DebugLogError(e);
                        hasError = true;
                    }
                    break;
                case (byte)TitleType.t_float:
                    try
                    {
                        fields[i].SetValue(tp, Convert.ChangeType(BytesReader.ReadFloat(stream, ref bufferPos), fields[i].FieldType));
                    }
                    catch (Exception e)
                    {
                        Singleton<LogManager>.instance.DebugLogError(e);
                        hasError = true;
                    }
                    break;

            }

        }
        // Any failure ends in an exception once all titles are processed, so a value that is
        // returned is always true.
        if (hasError)
        {
            throw new Exception("BytesReader Error");
        }

        return !hasError;
    }
}
