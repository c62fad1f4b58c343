/*
 * Replays a recorded message stream into ClientSocket as if it came from the network. Play(url)
 * fetches the recording through WebRequestUtil and, on a 200 with data, parses it with
 * Play(Stream). Records with zero delay are delivered at once, and the others become one-shot
 * Timers callbacks kept in m_TimerCallbacks. Close cancels those pending callbacks and clears
 * m_Playing, which also makes a late download result be ignored.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Utility
{
    public class Playback
    {
        public Action OnError;
        public Action OnPlayingStart;

        bool 			m_Playing;
		List<TimerCallback> m_TimerCallbacks = new List<TimerCallback>();

        public Playback()
        {
     
        }

        public bool Play(string url)
        {
            // Refuses a second start while a recording is loading or playing.
            if (m_Playing)
            {
                return false;
            }
            m_Playing = true;
            WebRequestUtil.RequestFile(url, OnRequestFinish, 1, -1f, null);
            return true;
        }

        void OnRequestFinish(HTTPTaskBase task)
        {
            if (m_Playing)
            {
                if (task.ResponseCode == 200&& task.Data != null)
                {
                    MemoryStream mStream = new MemoryStream(task.Data);
                    Play(mStream);
                    mStream.Close();
                    OnPlayingStartCallback();
                }
                else
                {
                    m_Playing = false;
                    OnErrorCallback();
                }
            }
        }

        public void Play(Stream stream)
        {
            using (BinaryReader r = new BinaryReader(stream))
            {
                // A truncated final record raises EndOfStreamException, which ends parsing quietly
                // and keeps what was already delivered or scheduled.
                try 
                {
                    // Each record is a 32-bit delay in milliseconds, a 32-bit length, then length
                    // minus four bytes of payload; e.g. length 12 reads 8 bytes.
                    while (r.BaseStream.Position < r.BaseStream.Length)
                    {
                        int playTime = r.ReadInt32();
                        int length = r.ReadInt32();
                        byte[] data_buf = new byte[length - 4];
                        r.Read(data_buf, 0, data_buf.Length);
                        if (playTime == 0)
                        {
                            Singleton<ClientSocket>.instance.ReceiveMessage(length, data_buf);
                        }
                        else
                        {
                            // A fresh lambda per record gives each one a distinct key in Timers,
                            // so records with equal delays do not replace one another.
                            TimerCallback func = (param) =>
                            {
                                Singleton<ClientSocket>.instance.ReceiveMessage(length, data_buf);
                            };
                            m_TimerCallbacks.Add(func);
                            Timers.inst.Add(playTime * 0.001f, 1, func);
                        }                        
                    }
                }
                catch (System.IO.EndOfStreamException)
                {
                }
                catch (System.Exception err)
                {
                    Close();
                    Singleton<LogManager>.instance.DebugLogException(err);
                    OnErrorCallback();
                }
            }

        }

        public void Close()
        {
			if (m_Playing) {
				foreach (var obj in m_TimerCallbacks)
				{
					Timers.inst.Remove(obj);
				}
                m_TimerCallbacks.Clear();
				m_Playing = false;
			}
        }

        void OnPlayingStartCallback()
        {
            if (OnPlayingStart != null)
                OnPlayingStart();
        }

        void OnErrorCallback()
        {
            if (OnError != null)
                OnError();
        }
    }
}
