using System;
using System.Collections.Generic;

/// <summary>
/// 回放: plays a recorded super-team show. PLAYBACK_CALL names the recording on the character
/// server; it is a run of server frames ([int length][body], length counting its own 4 bytes) that
/// are handed to ClientSocket one per update, as if the server sent them, while the show scene
/// runs. PLAYBACK_CLOSE stops the rest.
/// </summary>
public class PlaybackControl : BaseControl
{
    private Queue<byte[]> m_Frames = new Queue<byte[]>();
    private bool m_Loading;

    public PlaybackControl()
    {
    }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCustomerEvent(GameEvent.PLAYBACK_CALL, OnPlaybackCall);
        AddCustomerEvent(GameEvent.PLAYBACK_CLOSE, OnPlaybackClose);
    }

    public override void Reset()
    {
        m_Frames.Clear();
        m_Loading = false;
        SetActive(false);
    }

    protected override void OnUpdate()
    {
        if (m_Frames.Count == 0)
        {
            SetActive(false);
            return;
        }
        byte[] frame = m_Frames.Dequeue();
        int length = BitConverter.ToInt32(frame, 0);
        byte[] body = new byte[frame.Length - 4];
        Array.Copy(frame, 4, body, 0, body.Length);
        Singleton<ClientSocket>.instance.ReceiveMessage(length, body);
    }

    private void OnPlaybackCall(params object[] objs)
    {
        if (m_Loading || m_Frames.Count > 0)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUAGE_PLAYBACK_DUPLICATE], "Notice");
            return;
        }
        string playbackFile = (string)objs[0];
        string url = Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).charaddress + "/" + playbackFile;
        m_Loading = true;
        WebRequestUtil.RequestFile(url, OnPlaybackLoaded);
    }

    private void OnPlaybackLoaded(HTTPTaskBase task)
    {
        if (!m_Loading)
        {
            return;
        }
        m_Loading = false;
        List<byte[]> frames = task.ResponseCode == 200 ? SplitFrames(task.Data) : null;
        if (frames == null || frames.Count == 0)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANUGAGE_PLAYBACK_ERROR], "Notice");
            return;
        }
        foreach (byte[] frame in frames)
        {
            m_Frames.Enqueue(frame);
        }
        SetActive(true);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateSuperTeamShow);
    }

    private void OnPlaybackClose(params object[] objs)
    {
        Reset();
    }

    /// <summary>
    /// The frames of a recording, or null when a frame's length runs past the data.
    /// </summary>
    public static List<byte[]> SplitFrames(byte[] data)
    {
        if (data == null)
        {
            return null;
        }
        List<byte[]> frames = new List<byte[]>();
        int pos = 0;
        while (pos + 4 <= data.Length)
        {
            int length = BitConverter.ToInt32(data, pos);
            if (length < Message.HeadSize || pos + length > data.Length)
            {
                return null;
            }
            byte[] frame = new byte[length];
            Array.Copy(data, pos, frame, 0, length);
            frames.Add(frame);
            pos += length;
        }
        return pos == data.Length ? frames : null;
    }
}
