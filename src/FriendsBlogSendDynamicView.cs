/*
 * A post-composing panel with a photo grid, an upload progress bar, a music-share card, a
 * remind-user list and the base view's m_Input text box. It keeps no post state of its own: clicks
 * become GameEvent triggers on the shared event singleton, and whoever listens calls the public
 * Init, Refresh and Set methods back to update the widgets. Awake and OnDestroy pair the two
 * ItemClicked subscriptions and fire the open and close events, while OnEnable and OnDisable fire
 * the enable and disable events. The music card and the photo grid are shown as alternatives:
 * showing the card disables the grid and plays the tween backward, and hiding it does the reverse.
 */
using System;
using UnityEngine;

public class FriendsBlogSendDynamicView : FriendsBlogSendDynamicBaseView
{
	[SerializeField]
	private UIBaseDataView m_PhotosDataView;

	[SerializeField]
	private GameObject m_ObjUploading;

	[SerializeField]
	private UILabel m_LblUploading;

	[SerializeField]
	private UISlider m_SliderUploading;

	[SerializeField]
	private UILabel m_LabelRemindText;

	[SerializeField]
	private UIBaseDataView m_RemindUserPhotosDataView1;

	[SerializeField]
	private TweenScale m_TweenScale;

	[SerializeField]
	private GameObject m_MusicShare;

	[SerializeField]
	private UIPhoto m_MusicPic;

	[SerializeField]
	private UILabel m_MusicInfo;

	[SerializeField]
	private UILabel m_MusicSinger;

	[SerializeField]
	private UILabel m_MusicScore;

	/// <summary>
	/// SetMusicShare writes entries 0 to 4, so this array needs at least five sprites.
	/// </summary>
	[SerializeField]
	private UIFilledSprite[] m_ScoreSprite;

	[SerializeField]
	private GameObject m_MusicPlay;

	[SerializeField]
	private GameObject m_MusicPause;

	[SerializeField]
	private Popup m_RemindPopup;

	[SerializeField]
	private GameObject m_AddWebLink;

	protected override void Awake()
	{
		base.Awake();
		// These subscriptions are removed again in OnDestroy, so the two handlers stay paired with
		// the view's lifetime.
		this.m_PhotosDataView.ItemClicked += this.PhotoItemClicked;
		this.m_RemindUserPhotosDataView1.ItemClicked += this.RemindUserPhotoClick;
		// The open event carries this view instance, so listeners can keep a reference and call
		// its public methods.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_VIEW_OPEN, new object[]
		{
			this
		});
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		this.m_PhotosDataView.ItemClicked -= this.PhotoItemClicked;
		this.m_RemindUserPhotosDataView1.ItemClicked -= this.RemindUserPhotoClick;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_VIEW_CLOSE, new object[0]);
	}

	private void OnEnable()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_VIEW_ENABLE, new object[0]);
	}

	private void OnDisable()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_VIEW_DISABLE, new object[0]);
	}

	public override void ClearView()
	{
		base.ClearView();
		// Puts the panel back into photo mode: no selected photo, grid enabled, music card hidden,
		// remind label faded out and remind list disabled.
		this.m_TweenScale.Play(false);
		this.m_PhotosDataView.SelectIndex = -1;
		this.m_PhotosDataView.enabled = true;
		this.m_MusicShare.SetActive(false);
		this.m_LabelRemindText.alpha = 0f;
		this.m_RemindUserPhotosDataView1.enabled = false;
	}

	public void InitPhotosDataView(FriendsBlogPhotoDataCollection dataView)
	{
		this.m_PhotosDataView.DataCollection = dataView;
	}

	private void PhotoItemClicked(int cellIndex, int dataIndex, string message)
	{
		// Only the "AddBtn" message means add; every other message from the grid is sent as a
		// delete for that data index.
		if (message == "AddBtn")
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_ADD_PHOTO_CLICK, new object[]
			{
				dataIndex
			});
		}
		else
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_DELETE_PHOTO_CLICK, new object[]
			{
				dataIndex
			});
		}
	}

	public void OnUploadingOpen(bool open)
	{
		base.SetGameObjectActive(this.m_ObjUploading, open, string.Empty);
	}

	public void RefreshUploading(int curCount, int totalCount)
	{
		// Label and slider show the same ratio, e.g. 3 of 10 gives "3/10" and 0.3; the cast to
		// float keeps the division from truncating to 0.
		this.m_LblUploading.param = curCount + "/" + totalCount;
		this.m_SliderUploading.sliderValue = (float)curCount / (float)totalCount;
	}

	public void InitRemindUserPhotosDataView1(FriendsBlogFriendDataCollection dataCollection)
	{
		this.m_RemindUserPhotosDataView1.DataCollection = dataCollection;
	}

	public void RefreshRemindUserWidget(bool show)
	{
		// Acts only when the state changes, so repeated calls with the same flag leave the label
		// and the list alone.
		if (this.m_LabelRemindText.opaque != show)
		{
			this.m_LabelRemindText.opaque = show;
			this.m_RemindUserPhotosDataView1.enabled = show;
		}
	}

	private void OnCoypClick()
	{
		// Empty text is not copied, and the prompt is shown only after a copy.
		if (!string.IsNullOrEmpty(this.m_Input.text))
		{
			CommonUtil.CopyToClipBoard(this.m_Input.text);
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_COPY], -250f);
		}
	}

	protected override void OnSendDynamicClick()
	{
		// The send event carries this view and the current input text; the post itself is built by
		// the listener.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_SEND_CLICK, new object[]
		{
			this,
			this.m_Input.text
		});
	}

	public void SetMusicShare(string photo, string musicName, string musicSinger, int vote, float score)
	{
		this.m_TweenScale.Play(false);
		this.m_PhotosDataView.enabled = false;
		this.m_MusicShare.SetActive(true);
		// Splits the path at its last slash, e.g. "a/b/c.png" gives directory "a/b/" and name
		// "c.png"; with no slash, LastIndexOf returns -1, so the directory is empty and the name
		// is the whole string.
		int slashIndex = photo.LastIndexOf("/");
		string textureNameEx = photo.Substring(slashIndex + 1);
		string directory = photo.Substring(0, slashIndex + 1);
		this.m_MusicPic.M_DownFilePath = directory;
		this.m_MusicPic.textureNameEx = textureNameEx;
		this.m_MusicInfo.text = musicName;
		this.m_MusicSinger.text = musicSinger;
		this.m_MusicScore.text = vote.ToString();
		// Star i gets score minus i, e.g. score 3.4 gives 3.4, 2.4, 1.4, 0.4 and -0.6, so stars
		// below the whole part get 1 or more, the next one gets the fraction and the rest go
		// negative.
		for (int i = 0; i < 5; i++)
		{
			this.m_ScoreSprite[i].fillAmount = score - (float)i;
		}
	}

	private void OnMusicCloseClick()
	{
		// Restores photo mode locally before telling listeners, which is the reverse of
		// SetMusicShare.
		this.m_TweenScale.Play(true);
		this.m_PhotosDataView.enabled = true;
		this.m_MusicShare.SetActive(false);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_MUSIC_CLOSE_CLICK, new object[0]);
	}

	public void SetDataViewPos(int photoCount)
	{
		// Five or more photos play the tween forward and keep the grid at y 0; fewer drop it to y
		// -68, with x and z left as they are.
		this.m_TweenScale.Play(photoCount >= 5);
		this.m_PhotosDataView.transform.localPosition = new Vector3(this.m_PhotosDataView.transform.localPosition.x, (float)((photoCount < 5) ? -68 : 0), this.m_PhotosDataView.transform.localPosition.z);
	}

	public void RefreshView(string content, bool hasSong)
	{
		this.m_Input.text = content;
		// The hasSong flag picks between the music card and the photo grid, with the same tween
		// direction that ClearView and OnMusicCloseClick use.
		this.m_TweenScale.Play(!hasSong);
		this.m_PhotosDataView.enabled = !hasSong;
		this.m_MusicShare.SetActive(hasSong);
	}

	private void OnPlayMusicClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_PLAY_MUSIC_CLICK, new object[0]);
		// After a play request, the play button is hidden and the pause button shown; pausing does
		// the opposite.
		this.RefreshMusicBtnState(false);
	}

	private void OnPauseMusicClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_PAUSE_MUSIC_CLICK, new object[0]);
		this.RefreshMusicBtnState(true);
	}

	public void RefreshMusicBtnState(bool isPlay)
	{
		// isPlay true shows the play button and hides the pause button.
		this.m_MusicPlay.SetActive(isPlay);
		this.m_MusicPause.SetActive(!isPlay);
	}

	private void RemindUserPhotoClick(int cellIndex, int dataIndex, string msg)
	{
		// Any click in the remind list opens the same popup, whatever the cell or message.
		this.m_RemindPopup.Open();
	}

	public void ChangeAddLinkBtn(bool isShow)
	{
		this.m_AddWebLink.SetActive(isShow);
		if (isShow)
		{
			// Showing the link button raises the input limit to 255; hiding it leaves maxChars
			// unchanged.
			this.m_Input.maxChars = 255;
		}
	}
}
