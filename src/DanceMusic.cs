/*
 * Plays the dance song and the sound effects requested by dance events, loading clips through the
 * shared AssetManager and unloading them when they are no longer used. Awake registers the
 * StartDance and PlaySound handlers and publishes the song's data. Start mutes the background
 * music and raises the shared preloading counter, which OnMusicLoadFinish lowers once the song
 * clip is assigned. Sound effects play on two sources: index 1 takes a request when it is free,
 * and index 2 takes requests while index 1 is busy. Each source is cleared and unloaded by a
 * coroutine after it stops playing. OnDestroy releases the clips and restores background music at
 * the saved volume.
 */
using UnityEngine;
using System.Collections;
using MyJSON;

public class DanceMusic : MonoBehaviour {
	private MusicData _musicData = new MusicData();
	/// <summary>
	/// Needs at least three entries: index 0 plays the music, 1 the first sound effect and 2 the
	/// extra effect.
	/// </summary>
	public AudioSource[] audioSources;
	public string[] extraFields;
	public GameObject[] extraItems;

	private AudioSource _musicSource {
		get { return audioSources[0]; }
	}
	private AudioSource _soundEffectSource { 
		get { return audioSources[1]; }
	}
	private AudioSource _soundEffectSourceExtra { 
		get { return audioSources[2]; }
	}
	private bool _bgLoop {
		get { return _musicData.bgLoop; }
		set { _musicData.bgLoop = value; }
	}
	private string _musicName {
		get { return _musicData.musicName; }
		set { _musicData.musicName = value; }
	}
	private string _soundName {
		get { return _musicData.soundName; }
		set { _musicData.soundName = value; }
	}
	private string _soundExtraName {
		get { return _musicData.soundExtraName; }
		set { _musicData.soundExtraName = value; }
	}
	private bool _isLoadSound {
		get { return _musicData.isLoadSound; }
		set { _musicData.isLoadSound = value; }
	}

	private class MusicData {
		public bool bgLoop;
		public string bgMusicName;
		public string musicName;
		public string soundName;
		public string soundExtraName;
		public bool isLoadSound;
	}

	void Awake () {
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StartDance, PlayMusic);
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.PlaySound, PlaySoundEffect);

		// The room's song id selects every value below, so each one describes the same song.
		int songID = DataShortcut.M_RoomData.M_SongTitle;
		EventControl<DanceControl, int>.instance.SetDanceData("songTitle", Singleton<MusicInfoManager>.instance.GetSongTitleByID(songID));
		EventControl<DanceControl, int>.instance.SetDanceData("songBPM", Singleton<MusicInfoManager>.instance.GetSongBPMByID(songID));
		EventControl<DanceControl, int>.instance.SetDanceData("songStartTime", Singleton<MusicInfoManager>.instance.GetSongStartTimeByID(songID));
		EventControl<DanceControl, int>.instance.SetDanceData("songEndTime", Singleton<MusicInfoManager>.instance.GetSongEndTimeByID(songID));
		EventControl<DanceControl, int>.instance.SetDanceData("songNotes", Singleton<MusicInfoManager>.instance.GetSongNotesByID(songID));
		EventControl<DanceControl, int>.instance.SetDanceData("songDifficulty", Singleton<MusicInfoManager>.instance.GetSongDiffByID(songID));
	}

	void Start () {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_STOP_CLICK);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_SET_VOLUME, 0);

		// Counts this load as pending until OnMusicLoadFinish lowers it again.
		EventControl<DanceControl, int>.instance.preloading++;
		_musicName = DataShortcut.M_RoomData.M_SongTitle.ToString();
		// The AssetManager singleton is shared with sound effect loads, so the folder is set just
		// before each LoadAsset.
		Singleton<AssetManager<AudioClip>>.instance.folder = "Music";
		Singleton<AssetManager<AudioClip>>.instance.LoadAsset(this, _musicName, OnMusicLoadFinish);
		_musicSource.loop = ModelLocator.getInstance.byIsNewPlayerRoom;
	}

	void OnDestroy () {
		DestroyAudioClip(_musicSource, _musicName, OnMusicLoadFinish);
		DestroyAudioClip(_soundEffectSource, _soundName, OnSoundEffectLoadFinish);

		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_PLAY_CLICK, 0);
		// The stored setting is divided by 100 to get the AudioSource range; a setting of 80
		// becomes 0.8.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_SET_VOLUME, DataShortcut.M_GetGameSettingData.GetBGVolume() / 100f);
	}

	void DestroyAudioClip (AudioSource audioSource, string clipName, AssetManager<AudioClip>.OnLoadFinish onAudioClipLoadFinish) {
		// An empty name means this clip was never requested, so there is nothing to stop or
		// unload.
		if (string.IsNullOrEmpty(clipName)) return;
		if (audioSource != null) {
			if (audioSource.isPlaying) {
				audioSource.Stop();
			}
			audioSource.clip = null;
		}
		// Passes the same callback that was given to LoadAsset for this clip.
		Singleton<AssetManager<AudioClip>>.instance.Unload(clipName, onAudioClipLoadFinish);
	}

	void PlayMusic (object[] args) {
		_musicSource.Play();
	}

	void PlaySoundEffect (object[] args) {
		// args[0] must be a JSON string with a "soundName" field.
		string jsonStr = (string)args[0];
		JsonData json = JsonMapper.ToObject(jsonStr);
		// _isLoadSound stays true from the first request until the primary effect stops playing,
		// so requests in that window go to the extra source.
		if (_isLoadSound) {
			_soundExtraName = json["soundName"].ToString();
			Singleton<AssetManager<AudioClip>>.instance.folder = "SoundEffect";
			Singleton<AssetManager<AudioClip>>.instance.LoadAsset(this, _soundExtraName, OnSoundEffectLoadFinishExtra);
		} else {
			_isLoadSound = true;
			_soundName = json["soundName"].ToString ();
			Singleton<AssetManager<AudioClip>>.instance.folder = "SoundEffect";
			Singleton<AssetManager<AudioClip>>.instance.LoadAsset(this, _soundName, OnSoundEffectLoadFinish);
		}
	}

	void OnMusicLoadFinish (AudioClip asset, object[] args) {
		_musicSource.clip = asset;
		EventControl<DanceControl, int>.instance.preloading--;
	}

	void OnSoundEffectLoadFinish (AudioClip asset, object[] args) {
		_soundEffectSource.clip = asset;
		_soundEffectSource.Play();
		StartCoroutine(UnloadWhenPlayFinish());
	}

	IEnumerator UnloadWhenPlayFinish () {
		while (_soundEffectSource.isPlaying) {
			// Yielding a non-special object waits one frame before isPlaying is checked again.
			yield return 1;
		}
		_soundEffectSource.clip = null;
		Singleton<AssetManager<AudioClip>>.instance.Unload(_soundName, OnSoundEffectLoadFinish);
		// Frees the primary source for the next PlaySoundEffect request.
		_isLoadSound = false;
	}

	void OnSoundEffectLoadFinishExtra (AudioClip asset, object[] args) {
		_soundEffectSourceExtra.clip = asset;
		_soundEffectSourceExtra.Play();
		StartCoroutine(UnloadWhenPlayFinishExtra());
	}
	
	/// <summary>
	/// Unlike the primary path, this does not change _isLoadSound, so the next request still goes
	/// to the extra source while the primary effect plays.
	/// </summary>
	IEnumerator UnloadWhenPlayFinishExtra () {
		while (_soundEffectSourceExtra.isPlaying) {
			yield return 1;
		}
		_soundEffectSourceExtra.clip = null;
		Singleton<AssetManager<AudioClip>>.instance.Unload(_soundExtraName, OnSoundEffectLoadFinishExtra);
	}
}
