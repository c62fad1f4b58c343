/*
 * Queues picture downloads keyed by filename and runs at most MaxTaskCount of them at once.
 * DownloadFileNew merges duplicate requests into one task and pushes new tasks on a stack, and
 * CheckNextTask pops and starts one. Each running download borrows a 5 MB buffer from a pool; its
 * response handler saves the bytes, calls the task's callbacks with 0 on success or 1 on failure,
 * frees the buffer and, through TaskEnd, lowers the running count and starts the next task.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PictureChatManager : Singleton<PictureChatManager>, ICollectionSingleton
{
	const int MaxTaskCount = 10;
	int m_CurTaskCount = 0;
	Stack<PictureDownloadTask> m_PictureDownloadTasks = new Stack<PictureDownloadTask>();
	Dictionary<string, PictureDownloadTask> m_DicPictureDownloadTasks = new Dictionary<string, PictureDownloadTask>();

	private List<BufferInfo> m_Buffers = new List<BufferInfo>();

	/// <summary>
	/// Returns the first buffer not in use.
	/// </summary>
	BufferInfo GetBufferInfo()
	{
		if(m_Buffers.Count == 0)
		{
			// The first call creates twenty 5 MB buffers.
			for(int i = 0; i < 20; i++)
			{
				m_Buffers.Add(new BufferInfo() );
			}
		}

		for(int i = 0; i < m_Buffers.Count; i++)
		{
			BufferInfo tmpData = m_Buffers[i];
			if(tmpData.IsValid())
			{
				return tmpData;
			}
		}

		// When every buffer is in use a new one is appended, so the pool only grows.
		BufferInfo newData = new BufferInfo();
		m_Buffers.Add(newData);
		return newData;
	}

	/// <summary>
	/// Drops queued and tracked tasks and zeroes the running count; downloads already in flight
	/// still finish but then skip TaskEnd.
	/// </summary>
	public void ClearTasks()
	{
		m_PictureDownloadTasks.Clear();
		m_DicPictureDownloadTasks.Clear();
		m_CurTaskCount = 0;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	

	public void DownloadFileNew(string filename, Action<int> LoadResult = null ,  string baseUrl = null , string saveUrl = null, bool dontNeedBasePath = false)
	{
		// A filename that is already queued or running gets the extra callback added to its task,
		// so one download serves every caller; callbacks added while it runs are invoked too,
		// since completion reads the delegate from the dictionary.
		if (!m_DicPictureDownloadTasks.ContainsKey(filename))
		{	
			PictureDownloadTask newTask = new PictureDownloadTask(filename, LoadResult, baseUrl, saveUrl, dontNeedBasePath);
			m_DicPictureDownloadTasks.Add(filename , newTask);
			// Stack order means the most recent request starts first.
			m_PictureDownloadTasks.Push ( newTask );
		}
		else
		{
			m_DicPictureDownloadTasks[filename].m_LoadResult += LoadResult;
		}

		CheckNextTask();
	}

	/// <summary>
	/// Starts at most one task per call; each request and each finished download calls it once.
	/// </summary>
	void CheckNextTask()
	{
		if (m_DicPictureDownloadTasks.Count > 0)
		{
			if (m_PictureDownloadTasks.Count > 0)
			{
				if (m_CurTaskCount < MaxTaskCount)
				{
					PictureDownloadTask task = m_PictureDownloadTasks.Pop();

					DownloadFile(
						task.m_FileName,
						task.M_CurUrl ,
						task.m_saveUrl ,
						task.m_LoadResult
					);
				}
			}
		}
	}

	void RemoveTask(string fileName)
	{
		if (m_DicPictureDownloadTasks.ContainsKey(fileName))
		{
			m_DicPictureDownloadTasks.Remove(fileName);
		}
	}

	void TaskEnd(string filename)
	{
		m_CurTaskCount--;
		RemoveTask(filename);
		CheckNextTask();
	}

	static int downloadCount = 0;
	void DownloadFile(string filename, string curUrl ,string saveUrl, Action<int> LoadResult = null)
	{
		// Post-increment makes calls 1, 21, 41 and so on (count 0, 20, 40) unload unused assets
		// and collect garbage before downloading.
		if((downloadCount++) % 20 == 0)		//每次释放20次
		{
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
		m_CurTaskCount++;

		string savePath = VersionConfig.GetIconPath(saveUrl) + filename;		//保存图片到本地
		
		BufferInfo bufferInfo = GetBufferInfo();
		// Stays marked in use until the response handler frees it.
		bufferInfo.SetActive(true);

		Singleton<LogManager>.instance.DebugLog("curUrl:"+curUrl);
		WebRequestUtil.RequestFile(curUrl,
		                           
		                           
		                           (HTTPTaskBase task) =>
		                           {
										byte[] fileBytes = task.Data;
										PictureDownloadTask doneTask;
										Singleton<LogManager>.instance.DebugLog("req curUrl:"+curUrl);
											//下载成功
										if (fileBytes != null)
										{
											WebFileUtil.SaveBytesToFile(fileBytes, savePath, task.RequestContentLength);
										
												if (m_DicPictureDownloadTasks.TryGetValue(filename, out doneTask) && doneTask.m_LoadResult != null )
												{
													// 0 reports success to every merged callback; the
													// failure branch reports 1.
													doneTask.m_LoadResult(0);
													doneTask.m_LoadResult -= LoadResult;
												}
										}
										else
										{
											//下载失败
											if (m_DicPictureDownloadTasks.TryGetValue(filename, out doneTask) && doneTask.m_LoadResult != null)
											{
												doneTask.m_LoadResult(1);
												doneTask.m_LoadResult -= LoadResult;
											}
										}
										bufferInfo.SetActive(false);
										// A task dropped by ClearTasks is no longer counted.
										if (doneTask != null)
										{
											TaskEnd(filename);
										}
		                           },

		                           3
		                           , -1	//可以超时
		                           , bufferInfo.GetBytes()
		                           );
	}

	class PictureDownloadTask
	{
		public string m_FileName;
		public Action<int> m_LoadResult;
		string m_BaseUrl;
		public string m_saveUrl;
		bool m_dontNeedBasePath = false;
		public PictureDownloadTask(string filename , Action<int> LoadResult , string baseUrl, string saveUrl , bool dontNeedBasePath)
		{
			this.m_FileName = filename;
			m_LoadResult = LoadResult;
			m_BaseUrl = baseUrl;
			this.m_saveUrl = saveUrl;
			this.m_dontNeedBasePath = dontNeedBasePath;
		}

		/// <summary>
		/// With dontNeedBasePath set, the base and filename are joined directly; otherwise an empty
		/// base is filled from the current server's charaddress and kept, giving e.g.
		/// &lt;base&gt;/download/image?file=a.png.
		/// </summary>
		public string M_CurUrl
		{
			get{
			
				if(m_dontNeedBasePath)
				{
					return m_BaseUrl + m_FileName;
				}
				if(string.IsNullOrEmpty(m_BaseUrl))
				{
					m_BaseUrl = Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).charaddress;
				}
				return m_BaseUrl + "/download/image?file=" + m_FileName; 
			}
		}
	}

	/// <summary>
	/// A reusable 5 MB byte buffer with an in-use flag; IsValid means it is free to hand out.
	/// </summary>
	private class BufferInfo
	{
		private byte[] m_Bytes;
		private bool m_IsActive;
		public BufferInfo()
		{
			m_Bytes = new byte[1024 * 1024 * 5];
		}
		public byte[] GetBytes()
		{
			return m_Bytes;
		}
		public void SetActive(bool value)
		{
			m_IsActive = value;
		}
		public bool IsValid()
		{
			return !m_IsActive;
		}
		public void Reset()
		{
			m_IsActive = false;
		}
	}
}
