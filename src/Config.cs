/*
 * Holds fixed settings as readonly fields on a singleton: the reference UI layout resolution, save
 * file paths built under Unity's persistent data folder, archive and asset bundle suffixes, and
 * several file names.
 */
using UnityEngine;

public class Config : Singleton<Config> {

    public readonly Vector2 layoutUIRelativeResolution = new Vector2(800, 480);
	public readonly string clubDanceSaveFile = Application.persistentDataPath + "/club.sav";
	public readonly string gameTxt = Application.persistentDataPath + "/gameTxt.sav";
    public readonly string suffixZip = ".zip";
    public readonly string suffixUnity = ".unity3d";

    public readonly string fileInfo = "fileInfo.txt";
    public readonly string statePreload = "StatePreLoad";

    public readonly string photoTempFile = "targetPhoto.jpg";
}
