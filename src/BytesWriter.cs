/*
 * Appends values to a byte list through a chainable Write; Init either wraps the given list
 * itself, so writes show up in the caller's list, or copies an array into a new list.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using System;
/// <summary>
/// 二进制字节的写入。
/// 主要用于拼接包体或者文件的读取
/// </summary>
public class BytesWriter
{
    private List<Byte> bytes;

    private BytesWriter()
    {
    }

    public List<Byte> M_Bytes { get { return bytes; } }

    /// <summary>
    /// 用流数据初始化
    /// </summary>
    public static BytesWriter Init(List<Byte> paramByte)
    {
        BytesWriter writer = new BytesWriter();
        writer.bytes = paramByte;
        return writer;
    }

    /// <summary>
    /// 用流数据初始化
    /// </summary>
    public static BytesWriter Init(Byte[] paramByte)
    {
        return Init(new List<Byte>(paramByte));
    }

    /// <summary>
    /// 放入不限制类型，但是仅限于基本类型，string,int,float等
    /// </summary>
    public BytesWriter Write(object obj)
    {
        // A string gets its byte length, encoded by BinaryDigit, before its UTF-8 bytes; e.g. "ab"
        // writes the encoded 2 and then two bytes.
        if (obj is String)
        {
            Byte[] str = Encoding.UTF8.GetBytes((String)obj);
            this.bytes.AddRange(BinaryDigit.GetBytes(str.Length));
            this.bytes.AddRange(str);
        }
        else
        {
            this.bytes.AddRange(BinaryDigit.GetBytes(obj));
        }

        return this;
    }
}
