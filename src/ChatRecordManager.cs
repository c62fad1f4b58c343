/*
 * Records microphone voice clips, compresses them, and moves them to and from a file server.
 * Records are kept under increasing integer ids. Each ChatRecord tracks a server file name and a
 * state from None to InProgress and then to Success or Error. The raw compressed bytes and the
 * decoded clip are kept separately in recordDatabase. Upload and download callbacks store the
 * bytes, decode them into an AudioClip, set the clip length, notify DataLoadSuccessed, and call
 * AcceptChanges. Initialize must set the server address before any upload or download.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MoPhoGames.USpeak.Core;

/// <summary>
/// 聊天录音
/// </summary>
public class ChatRecord
{
    public int id;
    public string filename;

    public ChatRecordState chatRecordState;
    /// <summary>
    /// longthSec is the decoded clip length in whole seconds, clamped to 1 to 10 by GenAudioClip.
    /// </summary>
    public int longthSec;

    /// <summary>
    /// A reset returns the record to None, so Download will fetch it again.
    /// </summary>
    public void Reset()
    {
        chatRecordState = ChatRecordState.None;
        longthSec = 0;
    }
}

/// <summary>
/// 聊天录音数据
/// </summary>
public class ChatRecordData
{
    public byte[] data;
    public AudioClip audioClip;
}

/// <summary>
/// 聊天录音管理器
/// </summary>
public class ChatRecordManager : CollectionSingleton<ChatRecordManager, ChatRecord, int>
{
    /// <summary>
    /// 8000 Hz is used for recording and for the mono clip that gets compressed.
    /// </summary>
    private const int _frequency = 8000;

    private int _lengthSec = 0;
    private int _position = 0;
    private AudioClip _recording = null;

    private int _loudness = 0;//音量
    private int _lastPosition = 0;//语音录制的当前位置

    public Action<ChatRecord> DataLoadSuccessed;

    /// <summary>
    /// This is 20 * log10(25000), about 87.96, truncated to 87.
    /// </summary>
    private readonly int maxLoudness = (int)(20f * Mathf.Log10(25000));

    private int maxID = 0;
    private string address = null;
    private Dictionary<int, ChatRecordData> recordDatabase = new Dictionary<int, ChatRecordData>();

    /// <summary>
    /// Each read consumes the samples recorded since the previous read. It returns the previous
    /// value when there are no new samples or when they are all on one side of zero.
    /// </summary>
    public int loudness
    {
        get
        {
            if (!Microphone.IsRecording(null))
            {
                _loudness = 0;
                return 0;
            }
            int currentPos = Microphone.GetPosition(null);
            int deltaPos = currentPos - _lastPosition;
            if (deltaPos < 1)
            {
                return _loudness;
            }

            float[] waveData = new float[deltaPos];
            _recording.GetData(waveData, _lastPosition);

            _lastPosition = currentPos;

            if (Mathf.Max(waveData) < 0 || Mathf.Min(waveData) > 0)
            {
                return _loudness;
            }

            // The level is half the peak-to-peak range. For example, a max of 0.5 and a min of
            // -0.5 give 0.5, then 0.25 * 25000 = 6250, then 20 * log10 gives about 75.9, truncated
            // to 75.
            float levelMax = (Mathf.Max(waveData) - Mathf.Min(waveData)) * 0.5f;
            _loudness = (int)(20f * Mathf.Log10(levelMax * levelMax * 25000));
            return _loudness;
        }
    }

    public float loudnessRatio
    {
        // Negative loudness maps to 0. Otherwise the value is scaled by 0.1 / 87, so a loudness of
        // 75 gives about 0.086.
        get { return loudness < 0 ? 0 : loudness * 0.1f / maxLoudness; }

    }

    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }

    public override void Clear()
    {
        maxID = 0;
        recordDatabase.Clear();
        base.Clear();
    }

    public void Initialize(string address)
    {
        this.address = address;
    }

    /// <summary>
    /// ClearData drops every stored byte array and clip and sets each record back to None. The
    /// records and their file names are kept, so they can be downloaded again.
    /// </summary>
    public void ClearData()
    {
        recordDatabase.Clear();
        foreach (var recordinformation in this._informations.Values)
        {
            recordinformation.Reset();
        }
    }

    public void ClearData(int id)
    {
        recordDatabase.Remove(id);
        this._informations[id].Reset();
    }

    /// <summary>
    /// A call made while the microphone is already recording is ignored.
    /// </summary>
    public void RecordStart(int lengthSec)
    {
        if (Microphone.IsRecording(null))
        {
            return;
        }
        _recording = Microphone.Start(null, false, lengthSec, _frequency);

        _loudness = 0;
        _lengthSec = lengthSec;
        // This presets the full buffer length, for example 10 s * 8000 = 80000 samples. RecordEnd
        // then uses the whole buffer if recording already stopped on its own.
        _position = lengthSec * _frequency;
    }

    /// <summary>
    /// RecordEnd returns the USpeak narrow-band compressed bytes of the samples captured, or null
    /// if nothing was captured.
    /// </summary>
    public byte[] RecordEnd()
    {
        if (Microphone.IsRecording(null))
        {
            _position = Microphone.GetPosition(null);
            Microphone.End(null);
        }

        _loudness = 0;

        if (_position == 0)
        {
            return null;
        }
        float[] waveData = new float[_position];
        _recording.GetData(waveData, 0);
        // Only the captured samples are copied into a new mono clip, so the compressed data has no
        // trailing silence.
        AudioClip newAudioClip = AudioClip.Create("Temp", _position, 1, _frequency, false, false);
        newAudioClip.SetData(waveData, 0);
        // Resetting the position to zero makes a second RecordEnd without a new recording return
        // null.
        _position = 0;

        int lengthBits;
        return USpeakAudioClipCompressor.CompressAudioClip(newAudioClip, out lengthBits, BandMode.Narrow);
    }

    public AudioClip CreateAudioClip(int id)
    {
        return recordDatabase.ContainsKey(id) ? recordDatabase[id].audioClip : null;
    }

    private void AddRecordData(int id, byte[] data)
    {
        if (!recordDatabase.ContainsKey(id))
        {
            ChatRecordData chatRecordData = new ChatRecordData();
            chatRecordData.data = data;
            recordDatabase.Add(id, chatRecordData);
        }
        else
        {
            recordDatabase[id].data = data;
        }
    }

    /// <summary>
    /// 入列
    /// </summary>
    public ChatRecord Enqueue(string filename, ChatRecordState chatRecordState = ChatRecordState.None)
    {
        ChatRecord informationNode = new ChatRecord();
        // Ids start at 1 after a Clear and grow by one for each enqueued record.
        informationNode.id = ++maxID;
        informationNode.filename = filename;
        informationNode.chatRecordState = chatRecordState;
        this.AddInformation(informationNode.id, informationNode);
        return informationNode;
    }

    /// <summary>
    /// 上传
    /// </summary>
    /// <param name="data">数据</param>
    public ChatRecord Upload(byte[] data, Action<string> HandleChatRecordUploadSuccessed)
    {
        // The record is returned at once in the InProgress state with no file name. The server key
        // is filled in only when the upload succeeds.
        ChatRecord chatRecord = Enqueue(string.Empty, ChatRecordState.InProgress);
        int id = chatRecord.id;

        string uploadAddress = address + "/upload/chataudio";

        WebUploadToFileServer.UploadToGallery(uploadAddress, data, (bool isSuccess, string key) =>
        {
            if (isSuccess)
            {
                chatRecord.filename = key;
                UploadSuccess(chatRecord, data, HandleChatRecordUploadSuccessed);
            }
            else
            {
                WebRequestFailure(chatRecord);
            }
            // The clip is decoded only for a successful record. A failed upload just leaves the
            // record in Error and signals the change.
            GenAudioClip(chatRecord);
        });

        return chatRecord;
    }

    /// <summary>
    /// 下载
    /// </summary>
    /// <param name="listener">监听器</param>
    /// <param name="id">id</param>
    public void Download(MonoBehaviour listener, int id)
    {
        ChatRecord chatRecord;
        bool ret = this._informations.TryGetValue(id, out chatRecord);
        // Only records in the None state are fetched. Records already in progress, loaded, or in
        // Error are skipped.
        if (!ret || chatRecord == null || chatRecord.chatRecordState != ChatRecordState.None)
        {
            return;
        }
        chatRecord.chatRecordState = ChatRecordState.InProgress;
        // AcceptChanges is called so listeners see the InProgress state before the request
        // finishes.
        this.AcceptChanges();

        string url = address + "/download/chataudio?file=" + chatRecord.filename;

        WebRequestUtil.RequestFile(url, (obj) =>
        {
            if (obj.ResponseCode == 200 && obj.Data != null)
            {
                DownloadSuccess(chatRecord, obj.Data);
            }
            else
            {
                WebRequestFailure(chatRecord);
            }
            GenAudioClip(chatRecord);
        });
    }

    private void UploadSuccess(ChatRecord chatRecord, byte[] data, Action<string> HandleChatRecordUploadSuccessed)
    {
        if (chatRecord != null)
        {
            this.AddRecordData(chatRecord.id, data);
            chatRecord.chatRecordState = ChatRecordState.Success;
            if (HandleChatRecordUploadSuccessed != null)
            {
                HandleChatRecordUploadSuccessed(chatRecord.filename);
            }
        }
    }

    private void DownloadSuccess(ChatRecord chatRecord, byte[] data)
    {
        if (chatRecord != null)
        {
            this.AddRecordData(chatRecord.id, data);
            chatRecord.chatRecordState = ChatRecordState.Success;
        }
    }

    private void WebRequestFailure(ChatRecord chatRecord)
    {
        if (chatRecord != null)
        {
            chatRecord.chatRecordState = ChatRecordState.Error;
        }
    }

    private void GenAudioClip(ChatRecord chatRecord)
    {
        if (chatRecord != null)
        {
            if (chatRecord.chatRecordState == ChatRecordState.Success && recordDatabase.ContainsKey(chatRecord.id))
            {
                ChatRecordData chatRecordData = recordDatabase[chatRecord.id];

                AudioClip audioClip = USpeakAudioClipCompressor.DecompressAudioClip(chatRecordData.data, 0, 1, false, BandMode.Narrow);
                chatRecordData.audioClip = audioClip;
                // For example, a 0.3 s clip rounds to 0 and becomes 1, and a 12.6 s clip rounds to
                // 13 and becomes 10.
                chatRecord.longthSec = Mathf.Clamp(Mathf.RoundToInt(audioClip.length), 1, 10);

                OnRecordLoadSuccessed(chatRecord);
            }
            // AcceptChanges runs whether or not decoding happened, so listeners also see the Error
            // state.
            this.AcceptChanges();
        }
    }

    private void OnRecordLoadSuccessed(ChatRecord chatRecord)
    {
        if (DataLoadSuccessed != null)
        {
            DataLoadSuccessed(chatRecord);
        }
    }
}
