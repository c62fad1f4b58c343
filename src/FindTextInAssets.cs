/*
 * On start, collects every file under searchPath, descending into each subdirectory. It keeps the
 * files whose text after the last dot equals extension, opens each one, and logs those with a line
 * containing keyWord. Each recursive call returns its subtree's files already filtered, and the
 * parent appends them to its own list before filtering again.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System;

public class FindTextInAssets:MonoBehaviour
{
	public string searchPath;
	public string extension;
	public string keyWord;
	public GameObject obj;

	void Start()
	{
		List<string> files = FindText(keyWord,extension,searchPath);

		for (int i = 0; i < files.Count; i++)
		{
			Debug.Log(files[i]);
		}
	}

	void Update()
	{

	}

    /// <summary>
    /// 寻找含有指定关键字的文件
    /// </summary>
    /// <param name="keyWord">指定关键字</param>
    /// <param name="extension">后缀名</param>
    /// <param name="path">搜寻目录</param>
	private List<string> FindText(string keyWord,string extension,string path)
	{
		string[] filesInAssets = GetAllFilesInPath(searchPath,extension);

		List<string> keyWordFile = new List<string>();

		for (int i = 0; i < filesInAssets.Length; i++)
		{
			if(ContainsKeyWord(filesInAssets[i],keyWord))
			{
				keyWordFile.Add(filesInAssets[i]);
			}
		}
		return keyWordFile;
	}

    /// <summary>
    /// 告知指定路径下所有文件的路径
    /// </summary>
    /// <param name="path">指定文件目录</param>
    /// <param name="extension">后缀名</param>
	private string[] GetAllFilesInPath(string path,string extension = null)
	{
		// GetFiles lists only this directory's own files; the loop below adds the deeper levels
		// through recursion.
		string[] files = Directory.GetFiles(path);
		string[] directories = Directory.GetDirectories(path);
		for (int i = 0; i < directories.Length; i++)
		{
			string[] children = GetAllFilesInPath(directories[i],extension);
			// Each merge allocates a new array of both lengths, so a directory with many
			// subdirectories copies its growing list once per child.
			files = MergerArray(files,children);
		}
		return ExtensionFilter(files,extension);
	}

	private T[] MergerArray<T>(T[] arrayA,T[] arrayB)
	{
		T[] array = new T[arrayA.Length + arrayB.Length];
		arrayA.CopyTo(array,0);
		arrayB.CopyTo(array,arrayA.Length);
		return array;
	}

    /// <summary>
    /// 按照指定的后缀名来过滤
    /// </summary>
    private string[] ExtensionFilter(string[] files,string extension)
	{
		if(string.IsNullOrEmpty(extension))
		{
			return files;
		}
		List<string> filteredFiles = new List<string>();
		for (int i = 0; i < files.Length; i++)
		{
			// Compares the text after the last dot with extension, case-sensitively and without
			// the dot, so "a/b.txt" matches "txt". A name with no dot gets LastIndexOf -1, so the
			// whole path is compared.
			if(files[i].Substring(files[i].LastIndexOf('.') + 1,files[i].Length - files[i].LastIndexOf('.') -1).Equals(extension))
			{
				filteredFiles.Add(files[i]);
			}
		}
		string[] filesFilter = new string[filteredFiles.Count];
		for (int i = 0; i < filteredFiles.Count; i++)
		{
			filesFilter[i] = filteredFiles[i];
		}
		return filesFilter;
	}
    /// <summary>
    /// 搜索指定文件里是否含有指定的字符串
    /// </summary>
	private bool ContainsKeyWord(string file,string keyWord)
	{
		// An empty keyword matches no file.
		if(string.IsNullOrEmpty(file) || string.IsNullOrEmpty(keyWord))
		{
			return false;
		}
		// Reads one line at a time and returns at the first hit; the using block closes the reader
		// on that early return too. A keyword split across a line break is not found.
		using (StreamReader streamReader = File.OpenText(file))
		{
			string line;
			while((line = streamReader.ReadLine()) != null)
			{
				if(line.Contains(keyWord))
				{
					return true;
				}
			}
		}
		return false;
	}

	private string PathOfObj(GameObject obj)
	{
		if(obj.transform.parent == null)
		{
			return obj.name;
		}
		// Joins names from the scene root down with backslashes, for example Root\Panel\Button.
		return PathOfObj(obj.transform.parent.gameObject) + @"\" + obj.name;
	}
}
