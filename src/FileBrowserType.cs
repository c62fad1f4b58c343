/*
 * Names two browse targets: File is 0 and the default value, and Directory is 1.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public enum FileBrowserType
{
	File,
	Directory
}
