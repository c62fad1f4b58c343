/*
 * Keeps one line of text per TxtFileEnum value before _Last, mirrored from the file named by
 * Config's gameTxt. Open must run first: it allocates the array and either loads the file or
 * creates it empty. ReadValue, Write and CopyTo work only on the array, and Save writes it back.
 * DeleteFile() reads IndexTable.txt and deletes each semicolon-separated path listed, relative to
 * the base path.
 */
using System.IO;

public class TxtFileHelper
{
	public enum TxtFileEnum{
		revertDiff = 0,
		_Last,
	}

	private static string[] fileLines;
	private static string indexTable = VersionConfig.GetBasePath() + "Data/" + "IndexTable.txt";
	private static char splitSymble = ';';

		
	public static void Open()
	{
		// _Last counts the enum entries before it, so with one entry the array holds one line.
		fileLines = new string[(int)TxtFileEnum._Last];
		if (!File.Exists (Singleton<Config>.instance.gameTxt)) {
			File.Create (Singleton<Config>.instance.gameTxt).Dispose ();
		} else {
			string[] p = File.ReadAllLines (Singleton<Config>.instance.gameTxt);
			p.CopyTo(fileLines,0);
		}
		
	}
	public static void Save()
	{
		File.WriteAllLines (Singleton<Config>.instance.gameTxt, fileLines);
	}
	public static T ReadValue<T>(TxtFileEnum txtEnum)
	{
		int indx = (int)txtEnum;
		// An index past the array, or an empty line, returns default(T).
		if (fileLines.Length > indx) 
		{
			if(!string.IsNullOrEmpty(fileLines[indx]))
				return (T)System.Convert.ChangeType (fileLines[indx],typeof(T));
		}
		return default(T);
	}
	
	public static string[] CopyTo()
	{
		string[] arr = new string[fileLines.Length];
		fileLines.CopyTo(arr,0);
		return arr;
	}
		
	public static void Write<T>(TxtFileEnum txtEnum,T data)
	{
		int indx = (int)txtEnum;
		// This changes memory only, and nothing reaches disk until Save.
		fileLines [indx] = data.ToString ();
	}
	
	public static void Delete()
	{
		File.Delete(Singleton<Config>.instance.gameTxt);
	}
	
	public static bool DeleteFile() {
		try {
			StreamReader reader = new StreamReader(indexTable);
			string content;
			while ((content = reader.ReadLine()) != null)
			{
				// Empty entries are dropped, so "a;;b" yields two paths.
				string[] datas = content.Split(new char[] { splitSymble }, System.StringSplitOptions.RemoveEmptyEntries);
				foreach( string item in datas)
				{
					DeleteFile(item);
				}
			}
			return true;
		}
		catch(System.Exception ex) {
			Singleton<LogManager>.instance.DebugLog(ex.ToString());
			return false;
		}
	}
	
	public static bool DeleteFile(string path) {
		try {
			string filePath =  VersionConfig.GetBasePath() + path ;
			// A listed path may name a directory, which is deleted with its contents, or a file.
			if( System.IO.Directory.Exists(filePath) ) {
				System.IO.Directory.Delete(filePath ,true);
			}
			
			if( System.IO.File.Exists(filePath) ) {
				System.IO.File.Delete(filePath);
			}
			Singleton<LogManager>.instance.DebugLog("File deleted: " + filePath);
			return true;
		}
		catch(System.Exception ex) {
			Singleton<LogManager>.instance.DebugLog(ex.ToString());
			return false;
		}
	}
	
}
