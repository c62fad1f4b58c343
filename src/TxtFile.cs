using System.IO;
using System.Collections;

public class TxtFile
{
	
	/// <summary>
	/// 创建文件
	/// </summary>
	/// <param name="txtFile">文件路径</param>
	/// <param name="info">写入的内容</param>
	public static void CreateFile(string txtFile, string info)
	{
		//文件流信息
		StreamWriter sw;
		// The file is appended to when it already exists, so each call adds one line and never
		// overwrites.
		FileInfo t = new FileInfo(txtFile);
		if(!t.Exists)
		{
			//如果此文件不存在则创建
			sw = t.CreateText();
		}
		else
		{
		//如果此文件存在则打开
			sw = t.AppendText();
		}
		//以行的形式写入信息
		sw.WriteLine(info);
		//关闭流
		sw.Close();
		//销毁流
		sw.Dispose();
	}
	
	
	public static void DeleteFile(string fileTxt)
	{
		
 	   File.Delete(fileTxt);
	}
	
	/// <summary>
	/// 读取文件
	/// </summary>
	/// <param name="fileTxt">文件路径</param>
	public static ArrayList LoadFile(string fileTxt)
	{
		//使用流的形式读取
		FileInfo txt = new FileInfo(fileTxt);
		// Returns null, not an empty list, when the file is missing, so callers must check for
		// null.
		if(!txt.Exists)
		{
			return null;
		}

		StreamReader sr = null;
		sr = File.OpenText(fileTxt);
		string line;
		ArrayList arrlist = new ArrayList();
		while ((line = sr.ReadLine()) != null)
		{
			//一行一行的读取
			//将每一行的内容存入数组链表容器中
			arrlist.Add(line);
			
		}
		//关闭流
		sr.Close();
		//销毁流
		sr.Dispose();
		//将数组链表容器返回
		return arrlist;
}
}
