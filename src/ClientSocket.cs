using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// The connection to the game server: requests go out as Message frames, and replies are read on
/// a background thread and queued until GameMainControl takes them, one a frame, through message.
/// Connecting raises GameEvent.SOCKET_CONNECT_SUCESS.
/// </summary>
public class ClientSocket : Singleton<ClientSocket>
{
    /// <summary>
    /// While true GameMainControl takes no message; they wait in the queue.
    /// </summary>
    public bool still;

    /// <summary>
    /// Set while the player is in another app (store, photo picker) and the connection is kept.
    /// </summary>
    public bool background;

    /// <summary>
    /// Set while a dance is running.
    /// </summary>
    public bool waitingClose;

    private TcpClient m_Client;
    private Stream m_Stream;
    private bool m_Connected;
    private readonly object m_Lock = new object();
    private readonly Queue<Message> m_Received = new Queue<Message>();
    // Replies that requests listed in ProtocolModel wait for, as GameMainControl.AddWaiting keeps them.
    private readonly HashSet<int> m_Waiting = new HashSet<int>();

    /// <summary>
    /// Connects to the server that Msg names (ServerManager sets it from the server list); an
    /// open connection is closed first.
    /// </summary>
    public void Connect(string address, int port)
    {
        Close();
        TcpClient client = new TcpClient();
        try
        {
            client.Connect(address, port);
        }
        catch (Exception e)
        {
            Singleton<LogManager>.instance.DebugLogError("Connect " + address + ":" + port + " failed: " + e.Message);
            client.Close();
            return;
        }
        lock (m_Lock)
        {
            m_Client = client;
            m_Stream = client.GetStream();
            m_Connected = true;
        }
        Thread thread = new Thread(Receive);
        thread.IsBackground = true;
        thread.Start(m_Stream);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCKET_CONNECT_SUCESS);
    }

    public bool IsConnected()
    {
        return m_Connected;
    }

    /// <summary>
    /// The oldest received message, or null when none is waiting.
    /// </summary>
    public Message message
    {
        get
        {
            lock (m_Lock)
            {
                if (m_Received.Count == 0)
                {
                    return null;
                }
                Message msg = m_Received.Dequeue();
                m_Waiting.Remove(msg.protocol);
                return msg;
            }
        }
    }

    public void SendMessage(int major, int minor, params object[] args)
    {
        byte[] frame = Message.ToFrame(major, minor, args);
        lock (m_Lock)
        {
            if (!m_Connected)
            {
                Singleton<LogManager>.instance.DebugLogWarning("Not connected, dropped " + major + "," + minor);
                return;
            }
            try
            {
                m_Stream.Write(frame, 0, frame.Length);
                m_Stream.Flush();
            }
            catch (Exception e)
            {
                Singleton<LogManager>.instance.DebugLogError("Send " + major + "," + minor + " failed: " + e.Message);
                m_Connected = false;
                return;
            }
            if (Singleton<ProtocolModel>.instance.ContainsKey(major + minor))
            {
                m_Waiting.Add(major + minor + 1);
            }
        }
    }

    /// <summary>
    /// Queues a message as if the server had sent it: the frame's length and the bytes after it
    /// (Playback replays recorded frames this way).
    /// </summary>
    public void ReceiveMessage(int length, byte[] data)
    {
        lock (m_Lock)
        {
            m_Received.Enqueue(new Message(length, data));
        }
    }

    /// <summary>
    /// Shows the waiting panel while a reply is awaited, hides it otherwise.
    /// </summary>
    public void SwitchWaiting(GameObject panel)
    {
        bool waiting;
        lock (m_Lock)
        {
            waiting = m_Waiting.Count > 0;
        }
        if (panel.activeSelf != waiting)
        {
            panel.SetActive(waiting);
        }
    }

    private void Close()
    {
        lock (m_Lock)
        {
            if (m_Client != null)
            {
                m_Client.Close();
                m_Client = null;
                m_Stream = null;
            }
            m_Connected = false;
            m_Received.Clear();
            m_Waiting.Clear();
        }
    }

    private void Receive(object state)
    {
        Stream stream = (Stream)state;
        try
        {
            Message msg;
            while ((msg = Message.ReadFrame(stream)) != null)
            {
                lock (m_Lock)
                {
                    m_Received.Enqueue(msg);
                }
            }
        }
        catch (Exception e)
        {
            Singleton<LogManager>.instance.DebugLogError("Receive failed: " + e.Message);
        }
        lock (m_Lock)
        {
            if (m_Stream == stream)
            {
                m_Connected = false;
            }
        }
    }
}
