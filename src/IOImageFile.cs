/*
 * Singleton with file helpers: reading a file's bytes, writing bytes into the icon folder, and
 * loading an image file into a Texture2D.
 */
using System.IO;
using UnityEngine;


public class IOImageFile : Singleton<IOImageFile>
{
	//将文件转换为字符数组
	public static byte[] getImage2BtyeWithPath( string dataPath)
	{
		// The file read is targetPhoto.jpg in the persistent data folder.
		dataPath = Application.persistentDataPath + "/targetPhoto.jpg";
		
		FileStream fs = new FileStream(dataPath, FileMode.Open);     
        //获取文件长度   
        long n = fs.Length;
        byte[] stream = new byte[n];   
        fs.Read(stream, 0, System.Convert.ToInt32(n));//读取文件流   
        fs.Close();   
		return stream;
	}
	 
	public string savePictureByteToFile(byte[] picByte ,string filename)
	{ 
		string path = VersionConfig.GetIconPath(string.Empty) + filename;
		// FileMode.Create overwrites any existing file of that name; the full path is returned.
		FileStream filestream = new FileStream(path, FileMode.Create); 
		filestream.Write(picByte,0,picByte.Length);
		filestream.Close();
		return path;
	}	 
	
	//测试代码  读取picture Byte
	public Texture2D showPictureWithFile(string filePath)
	{
		// A missing file returns null instead of throwing.
		if(!File.Exists(filePath))
		{
			return null;
		}
		// LoadImage below resizes the 4x4 placeholder to the decoded image's size.
		FileStream fs = new FileStream(filePath, FileMode.Open); 
          //获取文件长度   
          long n = fs.Length;
          byte[] stream = new byte[n];   
          fs.Read(stream, 0, System.Convert.ToInt32(n));//读取文件流   
          fs.Close();  
          //新建一个Texture2D对象 
          Texture2D image = new Texture2D(4,4);
          //把Texture2D对象以流数据加载 
          image.LoadImage(stream);
		 
		return image;
	}
}
