using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// One message of the game server's wire, as one frame:
/// [int length][ushort major][ushort minor][fields], where length counts the whole frame, its own
/// 4 bytes included (as Playback's recordings keep it), and each field is written by BytesWriter:
/// numbers in BitConverter's byte order (little-endian here), a string as an int byte count and
/// its UTF-8 bytes. The protocol number that GameMessageControl switches on is major + minor.
/// Push appends fields; Pop reads them in order from the first field, and Clear rewinds to it.
/// </summary>
public class Message
{
    /// <summary>
    /// Bytes before the first field: length, major and minor.
    /// </summary>
    public const int HeadSize = 8;

    private List<byte> m_Bytes = new List<byte>();
    private byte[] m_Buffer;
    private int m_ReadPos = HeadSize;

    public Message() : this(0, 0)
    {
    }

    public Message(int major, int minor)
    {
        BytesWriter.Init(m_Bytes).Write(0).Write((ushort)major).Write((ushort)minor);
    }

    /// <summary>
    /// A received frame: its length and the bytes after the length.
    /// </summary>
    internal Message(int length, byte[] body)
    {
        m_Bytes.AddRange(BitConverter.GetBytes(length));
        m_Bytes.AddRange(body);
    }

    public int major
    {
        get { return BitConverter.ToUInt16(buffer, 4); }
    }

    public int minor
    {
        get { return BitConverter.ToUInt16(buffer, 6); }
    }

    public int protocol
    {
        get { return major + minor; }
    }

    /// <summary>
    /// The whole frame, its length set.
    /// </summary>
    public byte[] message
    {
        get
        {
            PushEnd();
            return buffer;
        }
    }

    private byte[] buffer
    {
        get
        {
            if (m_Buffer == null)
            {
                m_Buffer = m_Bytes.ToArray();
            }
            return m_Buffer;
        }
    }

    public Message Push(object value)
    {
        BytesWriter.Init(m_Bytes).Write(value);
        m_Buffer = null;
        return this;
    }

    /// <summary>
    /// Sets the frame's length to what has been pushed.
    /// </summary>
    public Message PushEnd()
    {
        byte[] length = BitConverter.GetBytes(m_Bytes.Count);
        for (int i = 0; i < 4; ++i)
        {
            m_Bytes[i] = length[i];
        }
        m_Buffer = null;
        return this;
    }

    /// <summary>
    /// Rewinds reading to the first field.
    /// </summary>
    public void Clear()
    {
        m_ReadPos = HeadSize;
    }

    /// <summary>
    /// Reads the next field as T; with T object the type is that of the value passed in, a null
    /// value being read as a string.
    /// </summary>
    public Message Pop<T>(ref T value)
    {
        Type type = typeof(T);
        if (type == typeof(object))
        {
            type = value == null ? typeof(string) : value.GetType();
        }
        value = (T)Read(type);
        return this;
    }

    public Message Pop(out byte value) { value = 0; return Pop(ref value); }
    public Message Pop(out sbyte value) { value = 0; return Pop(ref value); }
    public Message Pop(out bool value) { value = false; return Pop(ref value); }
    public Message Pop(out short value) { value = 0; return Pop(ref value); }
    public Message Pop(out ushort value) { value = 0; return Pop(ref value); }
    public Message Pop(out int value) { value = 0; return Pop(ref value); }
    public Message Pop(out uint value) { value = 0; return Pop(ref value); }
    public Message Pop(out long value) { value = 0; return Pop(ref value); }
    public Message Pop(out ulong value) { value = 0; return Pop(ref value); }
    public Message Pop(out float value) { value = 0; return Pop(ref value); }
    public Message Pop(out double value) { value = 0; return Pop(ref value); }
    public Message Pop(out string value) { value = null; return Pop(ref value); }

    private object Read(Type type)
    {
        byte[] data = buffer;
        if (type.IsEnum)
        {
            return Enum.ToObject(type, Read(Enum.GetUnderlyingType(type)));
        }
        if (type == typeof(string)) return BytesReader.ReadString(data, ref m_ReadPos);
        if (type == typeof(int)) return BytesReader.ReadInt32(data, ref m_ReadPos);
        if (type == typeof(uint)) return BytesReader.ReadUInt32(data, ref m_ReadPos);
        if (type == typeof(short)) return BytesReader.ReadInt16(data, ref m_ReadPos);
        if (type == typeof(ushort)) return BytesReader.ReadUInt16(data, ref m_ReadPos);
        if (type == typeof(byte)) return BytesReader.ReadUInt8(data, ref m_ReadPos);
        if (type == typeof(sbyte)) return BytesReader.ReadInt8(data, ref m_ReadPos);
        if (type == typeof(float)) return BytesReader.ReadFloat(data, ref m_ReadPos);
        object value;
        int size;
        if (type == typeof(bool)) { value = BitConverter.ToBoolean(data, m_ReadPos); size = 1; }
        else if (type == typeof(long)) { value = BitConverter.ToInt64(data, m_ReadPos); size = 8; }
        else if (type == typeof(ulong)) { value = BitConverter.ToUInt64(data, m_ReadPos); size = 8; }
        else if (type == typeof(double)) { value = BitConverter.ToDouble(data, m_ReadPos); size = 8; }
        else throw new ArgumentException("Message cannot read " + type.Name);
        m_ReadPos += size;
        return value;
    }

    /// <summary>
    /// The frame of one message with these fields.
    /// </summary>
    public static byte[] ToFrame(int major, int minor, params object[] fields)
    {
        Message msg = new Message(major, minor);
        if (fields != null)
        {
            foreach (object field in fields)
            {
                msg.Push(field);
            }
        }
        return msg.message;
    }

    /// <summary>
    /// Reads one frame from the stream; null when the stream ends before a frame starts.
    /// </summary>
    public static Message ReadFrame(Stream stream)
    {
        byte[] head = new byte[4];
        if (!ReadFully(stream, head, 0, 4, true))
        {
            return null;
        }
        int length = BitConverter.ToInt32(head, 0);
        if (length < HeadSize)
        {
            throw new IOException("Bad frame length " + length);
        }
        byte[] body = new byte[length - 4];
        ReadFully(stream, body, 0, body.Length, false);
        return new Message(length, body);
    }

    private static bool ReadFully(Stream stream, byte[] data, int offset, int count, bool mayEnd)
    {
        int read = 0;
        while (read < count)
        {
            int n = stream.Read(data, offset + read, count - read);
            if (n <= 0)
            {
                if (mayEnd && read == 0)
                {
                    return false;
                }
                throw new EndOfStreamException("The frame ends early");
            }
            read += n;
        }
        return true;
    }
}
