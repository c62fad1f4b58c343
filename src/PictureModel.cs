/*
 * Lazily creates one shared PictureModel. The first singlen call runs Init, which builds a
 * per-user folder path from persistentDataPath, picCut and the fourth dot-separated part of
 * Msg.address, e.g. picCut7/ for w.x.y.7, and creates the folder if absent.
 */
using System;
using System.IO;
using UnityEngine;

public class PictureModel
{
    private static PictureModel m_PictureModel;

    public byte[] imageStreaming;
    public static Texture2D m_imageDirectory=null;
    public static string selfIconPath;
	public static string selfIconPathNoName;
    public static int UserIndex;
	
    public static string DEFINE_FILENAME = "define.txt";
	
	public static PictureModel singlen()
	{
		if (m_PictureModel == null)
		{
			m_PictureModel = new PictureModel();
			Init();
		}

		return m_PictureModel;
	}


	public static void  Init()
	{
		// Split throws IndexOutOfRangeException when the address has fewer than four parts.
		selfIconPathNoName = Application.persistentDataPath + "/picCut" + Msg.address.Split(new char[] { '.' })[3] + "/";

		if (!Directory.Exists(selfIconPathNoName))
        {
			Directory.CreateDirectory(selfIconPathNoName);
       }

	}
}
