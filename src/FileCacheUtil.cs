/*
 * Caches remote images as PNG files under the app's persistent data folder, and stores objects as
 * raw binary records by reflecting over their fields. LoadImage checks for a cached file and then
 * runs one of two coroutines on the AssetUpdate singleton: a download that also saves the file, or
 * a local file read. The write methods append each object's supported fields to a file and return
 * the byte offset where each record starts. The read methods need those offsets and an object of
 * the same type to fill.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Reflection;
using System.IO;
using UnityEngine;

public class FileCacheUtil {
	static Dictionary<string, int> diction_hashMapKey;
	static Dictionary<string, int> diction_hashMapKey2;
	/// <summary>
	/// Takes the text after the last '/', so any query string stays in the name, and a URL ending
	/// in '/' yields an empty name.
	/// </summary>
	private static string GetFileNameByUrl (string url) {
		string[] urlArray = url.Split ('/');
		string filename = urlArray[urlArray.Length - 1];
		return filename;
	}

	public static string IMGPATH = Application.persistentDataPath + "/ImageCache";
	public static string BLOG_PATH = Application.persistentDataPath + "/BlogCache";

	/// <summary>
	/// The cache is keyed only by the URL's last segment, so two URLs with the same file name share
	/// one cached file.
	/// </summary>
	public static void LoadImage (string name, string url, UITexture tex) {
		string filename = GetFileNameByUrl (url);
		if (!File.Exists (IMGPATH + "/" + filename)) {
			DownLoadImage (url, filename, tex);
		} else {
			LoadlLocalImage (filename, tex);
		}
	}

	//////////////////////////// Image
	static void DownLoadImage (string url, string saveName, UITexture tex) {
		SingletonBehaviour<AssetUpdate>.instance.StartCoroutine (DownloadImage (url, saveName, delegate (Texture2D image) {
			if (tex && image) {
				tex.mainTexture = image;
			}
		}));
	}

	/// <summary>
	/// The callback gets the texture before it is saved, so the UI updates even if writing the file
	/// then fails. On a load error only a log entry is made and the callback never runs.
	/// </summary>
	static IEnumerator DownloadImage (string url, string saveName, Action<Texture2D> onLoadFinish) {
		WWW www = new WWW (url);
		yield return www;
		if (string.IsNullOrEmpty (www.error)) {
            Texture2D image = www.texture;

			if (onLoadFinish != null)
				onLoadFinish (image);

			if (!Directory.Exists (IMGPATH)) {
				Directory.CreateDirectory (IMGPATH);
			}

			// Whatever format was downloaded, the cached file is written as PNG.
			byte[] pngData = image.EncodeToPNG ();
			File.WriteAllBytes (IMGPATH + "/" + saveName, pngData);
			www.Dispose ();
		} else {
			Singleton<LogManager>.instance.DebugLogError ("Load Error: " + url);
		}
	}

	static void LoadlLocalImage (string name, UITexture tex, string url = null) {
		SingletonBehaviour<AssetUpdate>.instance.StartCoroutine (LoadLocalImage (name, delegate (Texture2D image) {
			if (tex && image) {
				tex.mainTexture = image;
			}
		}));
	}

    /// <summary>
    /// There is no error check here, so the callback gets whatever texture WWW produced.
    /// </summary>
    static IEnumerator LoadLocalImage (string name, Action<Texture2D> onLoadFinish) {
		string filePath = "file:///" + IMGPATH + "/" + name;
		WWW www = new WWW (filePath);
		yield return www;
		onLoadFinish (www.texture);
		www.Dispose ();
	}

	///////////////////////////////// Data
	public static List<long> WriteClasses (string path, List<object> objs) {
		List<long> poses = new List<long> ();
		// Append mode adds the records one after another to the end of the file, and each position
		// is kept for ReadClasses.
		using (FileStream fs = new FileStream (path, FileMode.Append, FileAccess.Write)) {
			for (int i = 0; i < objs.Count; i++) {
				poses.Add (writeClassByBinary (fs, path, objs[i]));
			}
			fs.Close ();
		}
		return poses;
	}

	public static long WriteClass (string path, object obj) {
		long pos = 0;
		using (FileStream fs = new FileStream (path, FileMode.Append, FileAccess.Write)) {
			pos = writeClassByBinary (fs, path, obj);
			fs.Close ();
		}
		return pos;
	}

	/// <summary>
	/// Writes only non-public instance fields of the supported types, in GetFields order. Reading
	/// must use the same type so that fields come back in the same order. For example, an Int32
	/// plus the string "ab" take 4 + 1 + 2 = 7 bytes, so the next record in an empty file starts at
	/// 7.
	/// </summary>
	static long writeClassByBinary (FileStream fs, string path, object obj) {
		BinaryWriter bw = new BinaryWriter (fs);
		long pos = fs.Position;
		Type type = obj.GetType ();
		FieldInfo[] fields = type.GetFields (BindingFlags.NonPublic | BindingFlags.Instance);
		foreach (FieldInfo field in fields) {
			switch (field.FieldType.Name) {
				case "String":
					object text = field.GetValue (obj);
					bw.Write (text == null ? string.Empty : text.ToString ());
					break;
				case "Boolean":
					bw.Write ((Boolean) field.GetValue (obj));
					break;
				case "Int32":
					bw.Write ((Int32) field.GetValue (obj));
					break;
				case "Int64":
					bw.Write ((Int64) field.GetValue (obj));
					break;
				case "Single":
					bw.Write ((float) field.GetValue (obj));
					break;
				// Elements are written with no count ahead of them, so the reader relies on the
				// target array already having the same length.
				case "String[]":
					object value = field.GetValue (obj);
					foreach (var item in (value as System.Collections.IEnumerable)) {
						if (item == null) {
							bw.Write (string.Empty);
						} else {
							bw.Write (item.ToString ());
						}
					}
					break;
				default:
					break;
			}
		}
		bw.Flush ();
		return pos;
	}

	/// <summary>
	/// objs and offsets are read in parallel by index, so offsets needs at least objs.Count
	/// entries.
	/// </summary>
	public static void ReadClasses (string path, ref List<object> objs, List<long> offsets) {
		using (FileStream fs = new FileStream (path, FileMode.Open, FileAccess.Read)) {
			for (int i = 0; i < objs.Count; i++) {
				readClassByBinary (fs, path, objs[i], offsets[i]);
			}
			fs.Close ();
		}
	}

	public static void ReadClass (string path, object obj, long offset = 0) {
		using (FileStream fs = new FileStream (path, FileMode.Open, FileAccess.Read)) {
			readClassByBinary (fs, path, obj, offset);
			fs.Close ();
		}
	}

	static void readClassByBinary (FileStream fs, string path, object obj, long offset) {
		BinaryReader br = new BinaryReader (fs);
		fs.Seek (offset, SeekOrigin.Begin);
		Type type = obj.GetType ();
		FieldInfo[] fields = type.GetFields (BindingFlags.NonPublic | BindingFlags.Instance);
		foreach (FieldInfo field in fields) {
			switch (field.FieldType.Name) {
				case "String":
					field.SetValue (obj, br.ReadString ());
					break;
				case "Int32":
					field.SetValue (obj, br.ReadInt32 ());
					break;
				case "Int64":
					field.SetValue (obj, br.ReadInt64 ());
					break;
				case "Boolean":
					field.SetValue (obj, br.ReadBoolean ());
					break;
				case "Single":
					field.SetValue (obj, br.ReadSingle ());
					break;
				case "String[]":
					string[] strArray = (string[]) field.GetValue (obj);
					for (int i = 0; i < strArray.Length; i++) {
						strArray[i] = br.ReadString ();
					}
					field.SetValue (obj, strArray);
					break;
				default:
					break;
			}
		}
	}

	public static void WriteBytes (string path, byte[] bys) {
		// Create overwrites any existing file instead of appending.
		using (FileStream fs = new FileStream (path, FileMode.Create, FileAccess.Write)) {
			fs.Write (bys, 0, bys.Length);
		}
	}

	public static byte[] ReadBytes (string path) {
		using (FileStream fs = new FileStream (path, FileMode.Open, FileAccess.Read)) {
			byte[] bys = new byte[fs.Length];
			fs.Read (bys, 0, bys.Length);
			return bys;
		}
	}
}
