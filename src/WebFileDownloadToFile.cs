/*
 * Downloads one file over HTTP in several byte-range parts, writing each part in place into a
 * preallocated local file, and keeps a JSON sidecar file (the download path plus ".dcf") that
 * records each part's range, write position and running sum and XOR check codes so an interrupted
 * download can resume. Begin sends a HEAD request, falling back to the backup URL, to learn the
 * file length. _BeginDownload then builds or reloads the sidecar, creates one WebFileDownloadTask
 * per part and starts them all. Each task streams received bytes into its region and reports
 * progress, and the owner saves the sidecar at most every half second. Once every task is
 * finished, the owner compares each part's check codes with the expected ones from Init and
 * restarts failing parts before raising the finish callback. Callers run Init (or DownloadFile)
 * before Begin, and call CheckTimeout periodically to refresh speed and cancel stalled work.
 */
using System;
using System.Collections.Generic;
using MyJSON;
using UnityEngine;
public class WebFileDownloadToFile
{
	/// <summary>
	/// One byte-range worker: it writes bytes CurrentPos..EndPos of URL into DownloadFilePath at
	/// the matching offset, folds every received byte into CheckCode and XORCheckCode, and reports
	/// through OnProgressChangeCallback and OnFinishCallback.
	/// </summary>
	private class WebFileDownloadTask
	{
		/// <summary>
		/// LAYZ_DONE marks a part whose CurrentPos had already reached EndPos, so nothing was
		/// requested. FAIL_URL marks a Start with no URL. Both leave IsDone true, just as DONE and
		/// FAIL do.
		/// </summary>
		public enum FINISH_STATE
		{
			NONE,
			WORKING,
			FAIL,
			DONE,
			LAYZ_DONE,
			FAIL_URL
		}

		public delegate void OnDownloadTaskFinishCallback(WebFileDownloadTask task);

		public delegate void OnDownloadProgressChangeCallback();

		private System.IO.FileStream _fs;

		private HTTPTaskBase _taskObj;

		/// <summary>
		/// Static counter shared by all tasks; it gives each instance a distinct _currentId, which
		/// appears only in the failure log.
		/// </summary>
		private static int _id;

		private int _currentId;

		public WebFileDownloadToFile.WebFileDownloadTask.FINISH_STATE FinishState { get; protected set; }

		public WebFileDownloadToFile.WebFileDownloadTask.OnDownloadProgressChangeCallback OnProgressChangeCallback { get; set; }

		public WebFileDownloadToFile.WebFileDownloadTask.OnDownloadTaskFinishCallback OnFinishCallback { get; set; }

		public float DownloadSpeed { get; protected set; }

		/// <summary>
		/// A value of -1 means speed sampling has not begun; the first CalcDownloadSpeed call only
		/// records the time.
		/// </summary>
		private float _lastCheckSpeedTime = -1f;

		public uint CheckCode { get; set; }

		public byte XORCheckCode { get; set; }

		public int DownloadedBytesInOneSecond { get; protected set; }

		public int TotalDownloadedBytes { get; protected set; }

		public string DownloadFilePath { get; set; }

		/// <summary>
		/// Absolute file offset just after the last flushed write, and -1 before Start.
		/// _UpdateConfigData stores it as the part's currentPos, so a resumed part continues from
		/// the next unwritten byte.
		/// </summary>
		public long DownloadPosition { get; protected set; }

		public bool HasError { get; protected set; }

		public string ErrorMsg { get; protected set; }

		public bool IsDone { get; protected set; }

		public float Progress { get; protected set; }

		/// <summary>
		/// StartPos and EndPos bound the part inclusively, and CurrentPos is the next byte to
		/// fetch; all three stay -1 until the owner assigns them.
		/// </summary>
		public int StartPos { get; set; }

		public int EndPos { get; set; }

		public int CurrentPos { get; set; }

		public string URL { get; set; }

		public int RestartTimes { get; protected set; }

		public WebFileDownloadTask()
		{
			this._currentId = WebFileDownloadToFile.WebFileDownloadTask._id;
			WebFileDownloadToFile.WebFileDownloadTask._id++;
			this.RestartTimes = 0;
			this.StartPos = -1;
			this.EndPos = -1;
			this.CurrentPos = -1;
			this.IsDone = false;
			this.DownloadPosition = -1L;
		}

		public void Start()
		{
			// Counts bytes already present from an earlier run, so the owner's Progress includes
			// them: StartPos 1000 and CurrentPos 1500 start the count at 500.
			this.TotalDownloadedBytes = this.CurrentPos - this.StartPos;
			// Incremented on every Start, including the first one, so _RestartTask's limit of 2
			// permits a single retry per part.
			this.RestartTimes++;
			if (string.IsNullOrEmpty(this.URL))
			{
				this.IsDone = true;
				this.FinishState = WebFileDownloadToFile.WebFileDownloadTask.FINISH_STATE.FAIL_URL;
				if (this.OnFinishCallback != null)
				{
					this.OnFinishCallback(this);
				}
				return;
			}
			// A request is made only while bytes remain; a resumed part whose stored currentPos is
			// past its range takes the else branch and finishes at once.
			if (this.CurrentPos < this.EndPos)
			{
				this.IsDone = false;
				this.FinishState = WebFileDownloadToFile.WebFileDownloadTask.FINISH_STATE.WORKING;
				// FileMode.Open needs the file to exist already, so _CreateNewDownloadPart creates
				// and sizes it first. FileShare.ReadWrite lets the other parts open their own
				// streams on the same file at the same time.
				this._fs = new System.IO.FileStream(this.DownloadFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
				this._fs.Seek((long)this.CurrentPos, System.IO.SeekOrigin.Begin);
				this.DownloadPosition = this._fs.Position;
				// Data arrives in _OnGetData and completion in _OnFinish; the request covers
				// CurrentPos through EndPos.
				this._taskObj = WebRequestUtil.RequestFile(this.URL, new HTTPTaskBase.OnDataReceivedDelegate(this._OnGetData), new HTTPTaskBase.OnFinishDelegate(this._OnFinish), this.CurrentPos, this.EndPos, 3, 3.40282347E+38f);
			}
			else
			{
				Singleton<LogManager>.instance.DebugLogError("Layz done");
				this.FinishState = WebFileDownloadToFile.WebFileDownloadTask.FINISH_STATE.LAYZ_DONE;
				this.IsDone = true;
				if (this.OnFinishCallback != null)
				{
					this.OnFinishCallback(this);
				}
			}
		}

		/// <summary>
		/// Acts only on a request still in flight and marks it FAIL, so the owner's completion pass
		/// treats the part as failed and may restart it. It does not raise OnFinishCallback;
		/// CheckTimeout calls the owner's handler itself.
		/// </summary>
		public void Cancel()
		{
			if (this._taskObj != null && !this.IsDone)
			{
				this._taskObj.Cancel();
				this._taskObj = null;
				this.FinishState = WebFileDownloadToFile.WebFileDownloadTask.FINISH_STATE.FAIL;
				this.HasError = true;
				this.IsDone = true;
			}
		}

		private void _OnFinish(HTTPTaskBase task)
		{
			this.IsDone = true;
			long responseCode = task.ResponseCode;
			// Any status other than 200 or 206 counts as a failure. The stream is closed in both
			// cases before the owner is notified.
			if (responseCode != 200L && responseCode != 206L)
			{
				this.ErrorMsg = task.ErrorString;
				Singleton<LogManager>.instance.DebugLogError(string.Format("taskid: {0}, respone code: {1}, task state: {2}", this._currentId, responseCode, task.TaskState));
				this.FinishState = WebFileDownloadToFile.WebFileDownloadTask.FINISH_STATE.FAIL;
			}
			else
			{
				this.FinishState = WebFileDownloadToFile.WebFileDownloadTask.FINISH_STATE.DONE;
			}
			this._fs.Close();
			this._fs = null;
			if (this.OnFinishCallback != null)
			{
				this.OnFinishCallback(this);
			}
		}

		/// <summary>
		/// Averages the bytes counted since the last sample over the elapsed seconds, once more
		/// than a second has passed: 300000 bytes over 1.5 s gives 200000 bytes per second.
		/// CheckTimeout also calls this, so with no new data the next sample reports 0.
		/// </summary>
		public void CalcDownloadSpeed()
		{
			if (this._lastCheckSpeedTime < 0f)
			{
				this.DownloadedBytesInOneSecond = 0;
				this._lastCheckSpeedTime = Time.time;
				this.DownloadSpeed = 0f;
				return;
			}
			float time = Time.time;
			if ((double)(time - this._lastCheckSpeedTime) > 1.0)
			{
				this.DownloadSpeed = (float)this.DownloadedBytesInOneSecond / (time - this._lastCheckSpeedTime);
				this._lastCheckSpeedTime = time;
				this.DownloadedBytesInOneSecond = 0;
			}
		}

		private void _OnGetData(byte[] data, int dataLength, float progress)
		{
			if (this._fs != null)
			{
				// The flush pushes the chunk to disk before DownloadPosition advances, so a
				// sidecar saved afterwards never points past bytes that were not written.
				this._fs.Write(data, 0, dataLength);
				this._fs.Flush();
				this.DownloadPosition = this._fs.Position;
			}
			this._UpdateCheckCode(data, dataLength);
			this.Progress = progress;
			this.TotalDownloadedBytes += dataLength;
			// The speed sample is taken before this chunk is added, so the chunk counts toward the
			// next window.
			this.CalcDownloadSpeed();
			this.DownloadedBytesInOneSecond += dataLength;
			if (this.OnProgressChangeCallback != null)
			{
				this.OnProgressChangeCallback();
			}
		}

		/// <summary>
		/// Continues from the codes set before Start: zero for a fresh part, or the saved values
		/// for a resumed part. The final codes therefore cover the whole range.
		/// </summary>
		private void _UpdateCheckCode(byte[] buf, int length)
		{
			uint checkCode = this.CheckCode;
			byte xorCheckCode = this.XORCheckCode;
			WebFileDownloadToFile._GetCheckCode(buf, length, ref checkCode);
			WebFileDownloadToFile._GetXORCheckCode(buf, length, ref xorCheckCode);
			this.CheckCode = checkCode;
			this.XORCheckCode = xorCheckCode;
		}
	}

	public delegate void OnFinishCallback();

	public enum ERROR_CODE
	{
		OK,
		FAIL,
		FAIL_CHECKCODE,
		FAIL_CREATE_FILE
	}

	/// <summary>
	/// Raised once, after all parts are finished and nothing was restarted.
	/// </summary>
	private WebFileDownloadToFile.OnFinishCallback _onFinished;

	private string _downloadFilePath = string.Empty;

	private string _url = string.Empty;

	private string _backupUrl = string.Empty;

	/// <summary>
	/// Serves both as the time of the last sidecar save and as the stall clock. It stays -1 until
	/// the first progress save, and CheckTimeout acts only while it is positive.
	/// </summary>
	private float _lastUpdateConfigTime = -1f;

	private float _timeout = 10f;

	/// <summary>
	/// The remote length in bytes, taken from the HEAD response and used for the size check, for
	/// preallocation and for Progress.
	/// </summary>
	private int _totalFileLength;

	private List<WebFileDownloadToFile.WebFileDownloadTask> _tasks = new List<WebFileDownloadToFile.WebFileDownloadTask>();

	/// <summary>
	/// A JSON array with one object per part, holding startPos, endPos, currentPos, checkCode and
	/// xorCheckCode as strings. Entry i matches _tasks[i] and the expected codes at index i.
	/// </summary>
	private JsonData _confData;

	/// <summary>
	/// Expected per-part codes copied from the taskInfos passed to Init.
	/// </summary>
	private uint[] _checkCode;

	private byte[] _xorCheckCode;

	private WebFileDownloadToFile.WebFileDownloadTaskInfo[] _taskInfo;

	public bool IsDone { get; set; }

	public float Progress { get; private set; }

	public float Speed { get; private set; }

	/// <summary>
	/// The sidecar path is the download path with ".dcf" appended, so "dir/data.bin" uses
	/// "dir/data.bin.dcf".
	/// </summary>
	private string _configFilePath
	{
		get
		{
			return this._downloadFilePath + ".dcf";
		}
		set
		{
		}
	}

	public WebFileDownloadToFile.ERROR_CODE ErrorCode { get; protected set; }

	public WebFileDownloadToFile()
	{
		this.IsDone = false;
		this.Progress = 0f;
		this.Speed = 0f;
		this.ErrorCode = WebFileDownloadToFile.ERROR_CODE.OK;
	}

	/// <summary>
	/// Returns false only for an empty url or path, or for zero taskInfos. If the directory cannot
	/// be created, it still returns true but sets IsDone with FAIL_CREATE_FILE, so callers must
	/// also check ErrorCode.
	/// </summary>
	public bool Init(string url, string backupUrl, string path, WebFileDownloadToFile.WebFileDownloadTaskInfo[] taskInfos, WebFileDownloadToFile.OnFinishCallback onFinished, float timeout)
	{
		bool result;
		if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(path) || taskInfos.Length <= 0)
		{
			result = false;
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("url: " + url);
			Singleton<LogManager>.instance.DebugLogError("backup url: " + backupUrl);
			this._timeout = timeout;
			this._url = url;
			this._backupUrl = backupUrl;
			this._downloadFilePath = path;
			this._onFinished = onFinished;
			this._taskInfo = taskInfos;
			// Expected codes are kept by index; the task for part i must end with exactly these
			// values.
			this._checkCode = new uint[taskInfos.Length];
			this._xorCheckCode = new byte[taskInfos.Length];
			for (int i = 0; i < taskInfos.Length; i++)
			{
				this._checkCode[i] = taskInfos[i].Sum;
				this._xorCheckCode[i] = taskInfos[i].Xor;
			}
			if (!this._makeSureDirectoryExists(path))
			{
				this.IsDone = true;
				this.ErrorCode = WebFileDownloadToFile.ERROR_CODE.FAIL_CREATE_FILE;
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Meant to be called repeatedly. If no progress save happened within _timeout seconds, it
	/// cancels every task and runs the finish handler for each one, which restarts failed parts
	/// that still have a retry left.
	/// </summary>
	public void CheckTimeout()
	{
		for (int i = 0; i < this._tasks.Count; i++)
		{
			this._tasks[i].CalcDownloadSpeed();
		}
		this._CalcDownloadSpeed();
		if (this._lastUpdateConfigTime > 0f)
		{
			if (Time.time - this._lastUpdateConfigTime > this._timeout)
			{
				Singleton<LogManager>.instance.DebugLogError("timeout timeout timeout timeout");
				this._lastUpdateConfigTime = -1f;
				for (int j = 0; j < this._tasks.Count; j++)
				{
					this._tasks[j].Cancel();
					this._OnDownloadTaskFinished(this._tasks[j]);
				}
				// Retries that were started get a new stall window; a finished download stays idle.
				if (!this.IsDone)
				{
					this._lastUpdateConfigTime = Time.time;
				}
			}
		}
	}

	public bool DownloadFile(string url, string backupUrl, string path, WebFileDownloadToFile.WebFileDownloadTaskInfo[] taskInfos, WebFileDownloadToFile.OnFinishCallback onFinished)
	{
		// Uses a fixed 15-second stall timeout.
		bool initialized = this.Init(url, backupUrl, path, taskInfos, onFinished, 15f);
		bool result;
		if (initialized)
		{
			result = this.Begin();
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Returns true at once; the outcome arrives later through IsDone and ErrorCode. The backup URL
	/// is probed only when the primary HEAD fails, and all parts then download from whichever URL
	/// answered.
	/// </summary>
	public bool Begin()
	{
		WebRequestUtil.RequestHead(this._url, delegate(HTTPTaskBase task)
		{
			long responseCode = task.ResponseCode;
			if (responseCode == 200L || responseCode == 206L)
			{
				this._totalFileLength = task.RequestContentLength;
				if (!this._BeginDownload(this._url))
				{
					this.ErrorCode = WebFileDownloadToFile.ERROR_CODE.FAIL;
					this.IsDone = true;
				}
			}
			else if (string.IsNullOrEmpty(this._backupUrl))
			{
				this.ErrorCode = WebFileDownloadToFile.ERROR_CODE.FAIL;
				this.IsDone = true;
			}
			else
			{
				WebRequestUtil.RequestHead(this._backupUrl, delegate(HTTPTaskBase taskBackup)
				{
					long responseCode2 = taskBackup.ResponseCode;
					if (responseCode2 == 200L || responseCode2 == 206L)
					{
						this._totalFileLength = taskBackup.RequestContentLength;
						if (!this._BeginDownload(this._backupUrl))
						{
							this.ErrorCode = WebFileDownloadToFile.ERROR_CODE.FAIL;
							this.IsDone = true;
						}
					}
					else
					{
						this.ErrorCode = WebFileDownloadToFile.ERROR_CODE.FAIL;
						this.IsDone = true;
					}
				}, 3, -1f);
			}
		}, 3, -1f);
		return true;
	}

	/// <summary>
	/// Creates the parent directory of the file path when it is missing; any exception yields
	/// false.
	/// </summary>
	private bool _makeSureDirectoryExists(string path)
	{
		try
		{
			string directoryName = System.IO.Path.GetDirectoryName(path);
			if (!System.IO.Directory.Exists(directoryName))
			{
				System.IO.Directory.CreateDirectory(directoryName);
			}
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Byte sum into a uint, which wraps modulo 2^32 in the default unchecked context. The sum does
	/// not depend on order or chunking: bytes 1, 2 and 3 give 6 whether they come in one call or
	/// two.
	/// </summary>
	private static void _GetCheckCode(byte[] data, int length, ref uint baseCheckCode)
	{
		for (int i = 0; i < length; i++)
		{
			baseCheckCode += (uint)data[i];
		}
	}

	/// <summary>
	/// XOR of all bytes, which also works chunk by chunk: 0x0F then 0xF0 gives 0xFF.
	/// </summary>
	private static void _GetXORCheckCode(byte[] data, int length, ref byte baseXORCheckCode)
	{
		for (int i = 0; i < length; i++)
		{
			baseXORCheckCode ^= data[i];
		}
	}

	/// <summary>
	/// Checks an already present file against the expected codes. When there is no sidecar, it
	/// hashes each taskInfo range of the file as if complete and saves a sidecar. It then compares
	/// the codes stored in the sidecar with the expected ones; when a sidecar already exists, the
	/// file bytes are not rehashed.
	/// </summary>
	public bool CheckFile()
	{
		bool result;
		if (!System.IO.File.Exists(this._downloadFilePath))
		{
			result = false;
		}
		else
		{
			using (System.IO.FileStream fileStream = new System.IO.FileStream(this._downloadFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
			{
				if (fileStream == null)
				{
					Singleton<LogManager>.instance.DebugLogError("无法打开文件");
					result = false;
				}
				else
				{
					if (!System.IO.File.Exists(this._configFilePath) && this._taskInfo != null)
					{
						this._confData = new JsonData();
						for (int i = 0; i < this._taskInfo.Length; i++)
						{
							WebFileDownloadToFile.WebFileDownloadTaskInfo webFileDownloadTaskInfo = this._taskInfo[i];
							JsonData partJson = new JsonData();
							partJson["startPos"] = webFileDownloadTaskInfo.StartPos.ToString();
							partJson["endPos"] = webFileDownloadTaskInfo.EndPos.ToString();
							uint checkCode = 0u;
							byte xorCheckCode = 0;
							// Passes EndPos + 1 because the end argument of
							// _CalculateCheckCodeInfile is exclusive.
							this._CalculateCheckCodeInfile(fileStream, webFileDownloadTaskInfo.StartPos, webFileDownloadTaskInfo.EndPos + 1, ref checkCode, ref xorCheckCode);
							partJson["currentPos"] = (webFileDownloadTaskInfo.EndPos + 1).ToString();
							partJson["checkCode"] = checkCode.ToString();
							partJson["xorCheckCode"] = xorCheckCode.ToString();
							this._confData.Add(partJson);
						}
						this._SaveConfigData();
					}
					string configText = System.IO.File.ReadAllText(this._configFilePath);
					Singleton<LogManager>.instance.DebugLogError(configText);
					this._confData = JsonMapper.ToObject(configText);
					// The sidecar must be an array with one entry per expected part.
					if (!this._confData.IsArray || this._confData.Count != this._checkCode.Length)
					{
						Singleton<LogManager>.instance.DebugLogError("1 json type: " + this._confData.GetJsonType());
						Singleton<LogManager>.instance.DebugLogError("1 count: " + this._confData.Count);
						Singleton<LogManager>.instance.DebugLogError("1 config 读取不正确");
						result = false;
					}
					else
					{
						for (int j = 0; j < this._confData.Count; j++)
						{
							JsonData partJson = this._confData[j];
							if (this._xorCheckCode[j] != partJson["xorCheckCode"].ToByte() || this._checkCode[j] != uint.Parse(partJson["checkCode"].ToString()))
							{
								result = false;
								return result;
							}
						}
						result = true;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Needs the length from HEAD. Resuming requires all of these: the file and sidecar both exist,
	/// the file size equals the remote length, the sidecar parses to an array of the right count,
	/// each part passes the range check, and the bytes already written, startPos up to currentPos,
	/// hash to the stored codes. Otherwise it starts fresh, which deletes and recreates the file.
	/// </summary>
	private bool _CreateDownloadConfigData()
	{
		bool result;
		if (this._totalFileLength <= 0)
		{
			result = false;
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError(string.Format("filename: {0}, dcf name: {1}", this._downloadFilePath, this._configFilePath));
			if (System.IO.File.Exists(this._downloadFilePath) && System.IO.File.Exists(this._configFilePath))
			{
				Singleton<LogManager>.instance.DebugLogError("第一种情况，文件存在,考虑断点续传");
				bool canResume = false;
				System.IO.FileInfo fileInfo = new System.IO.FileInfo(this._downloadFilePath);
				if (fileInfo == null)
				{
					Singleton<LogManager>.instance.DebugLogError("无法获取文件信息");
				}
				else if (fileInfo.Length != (long)this._totalFileLength)
				{
					Singleton<LogManager>.instance.DebugLogError("文件大小不一致，说明文件不对，删除之");
				}
				else
				{
					System.IO.FileStream fileStream = new System.IO.FileStream(this._downloadFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
					if (fileStream == null)
					{
						Singleton<LogManager>.instance.DebugLogError("无法打开文件");
					}
					else
					{
						string configText = System.IO.File.ReadAllText(this._configFilePath);
						Singleton<LogManager>.instance.DebugLogError(configText);
						try
						{
							this._confData = JsonMapper.ToObject(configText);
						}
						catch (Exception)
						{
							fileStream.Close();
							// Sidecar JSON that cannot be parsed goes straight to a fresh start.
							return this._CreateNewDownloadPart();
						}
						if (!this._confData.IsArray || this._confData.Count != this._checkCode.Length)
						{
							Singleton<LogManager>.instance.DebugLogError("json type: " + this._confData.GetJsonType());
							Singleton<LogManager>.instance.DebugLogError("count: " + this._confData.Count);
							Singleton<LogManager>.instance.DebugLogError("config 读取不正确");
						}
						else
						{
							bool partFailed = false;
							try
							{
								for (int i = 0; i < this._confData.Count; i++)
								{
									JsonData partJson = this._confData[i];
									if (!this._CheckConfigPartData(partJson))
									{
										partFailed = true;
										break;
									}
									int startPos = int.Parse(partJson["startPos"].ToString());
									int endPos = int.Parse(partJson["endPos"].ToString());
									int currentPos = int.Parse(partJson["currentPos"].ToString());
									uint checkCode = uint.Parse(partJson["checkCode"].ToString());
									byte xorCheckCode = byte.Parse(partJson["xorCheckCode"].ToString());
									Singleton<LogManager>.instance.DebugLogError(string.Format("start: {0}, end: {1}, current: {2}, code: {3}", new object[]
									{
										startPos,
										endPos,
										currentPos,
										checkCode
									}));
									// Only the written prefix of each part is hashed, and it is
									// compared with the codes stored when that prefix was saved.
									if (!this._CheckCheckCodeInFile(fileStream, startPos, currentPos, checkCode, xorCheckCode))
									{
										Singleton<LogManager>.instance.DebugLogError("check code fail");
										partFailed = true;
										break;
									}
								}
							}
							catch (Exception)
							{
								partFailed = true;
							}
							if (!partFailed)
							{
								canResume = true;
							}
						}
						fileStream.Close();
					}
				}
				if (canResume)
				{
					Singleton<LogManager>.instance.DebugLogError("准备断点续传");
					result = this._CreateContinueDownloadPart();
					return result;
				}
				Singleton<LogManager>.instance.DebugLogError("无法断点续传,准备重新下载");
				result = this._CreateNewDownloadPart();
			}
			else
			{
				Singleton<LogManager>.instance.DebugLogError("准备全新下载");
				result = this._CreateNewDownloadPart();
			}
		}
		return result;
	}

	/// <summary>
	/// Resuming keeps the _confData loaded above; _BeginDownload reads each part's currentPos and
	/// codes from it.
	/// </summary>
	private bool _CreateContinueDownloadPart()
	{
		return this._confData != null;
	}

	/// <summary>
	/// Builds a fresh sidecar with every part at its start and zero codes. The part ranges come
	/// from taskInfos, or from an even split when none are set.
	/// </summary>
	private bool _CreateNewDownloadPart()
	{
		if (this._taskInfo != null)
		{
			this._confData = new JsonData();
			for (int i = 0; i < this._taskInfo.Length; i++)
			{
				JsonData partJson = new JsonData();
				partJson["startPos"] = this._taskInfo[i].StartPos.ToString();
				partJson["endPos"] = this._taskInfo[i].EndPos.ToString();
				partJson["currentPos"] = this._taskInfo[i].StartPos.ToString();
				partJson["checkCode"] = "0";
				partJson["xorCheckCode"] = "0";
				this._confData.Add(partJson);
			}
		}
		else
		{
			// Splits the length into equal parts, rounding up, with the last part clamped: length
			// 10 over 3 parts gives a size of 4 and ranges 0-3, 4-7 and 8-9.
			int partSize = (int)Math.Ceiling((double)((float)this._totalFileLength / (float)this._checkCode.Length));
			int startPos = 0;
			int endPos = 0;
			int nextPos = 0;
			this._confData = new JsonData();
			while (nextPos < this._totalFileLength)
			{
				startPos = nextPos;
				endPos = startPos + partSize - 1;
				if (endPos >= this._totalFileLength)
				{
					endPos = this._totalFileLength - 1;
				}
				JsonData partJson = new JsonData();
				partJson["startPos"] = startPos.ToString();
				partJson["endPos"] = endPos.ToString();
				partJson["currentPos"] = startPos.ToString();
				partJson["checkCode"] = "0";
				partJson["xorCheckCode"] = "0";
				this._confData.Add(partJson);
				nextPos += endPos - startPos + 1;
			}
		}
		// The old file is deleted and recreated at full length, so each task can open it with
		// FileMode.Open and seek to its own offset. The sidecar is saved only after that succeeds.
		System.IO.File.Delete(this._downloadFilePath);
		bool result;
		try
		{
			System.IO.FileStream fileStream = new System.IO.FileStream(this._downloadFilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
			fileStream.SetLength((long)this._totalFileLength);
			fileStream.Close();
			this._SaveConfigData();
		}
		catch (Exception)
		{
			result = false;
			return result;
		}
		result = true;
		return result;
	}

	/// <summary>
	/// All five fields are parsed, so a missing or non-numeric field throws. The range rule is
	/// startPos &lt; endPos and startPos &lt;= currentPos &lt;= endPos + 1, where endPos + 1 means
	/// the part is complete. Under this rule a one-byte part fails.
	/// </summary>
	private bool _CheckConfigPartData(JsonData part)
	{
		int startPos = int.Parse(part["startPos"].ToString());
		int endPos = int.Parse(part["endPos"].ToString());
		int currentPos = int.Parse(part["currentPos"].ToString());
		uint checkCode = uint.Parse(part["checkCode"].ToString());
		byte xorCheckCode = byte.Parse(part["xorCheckCode"].ToString());
		return startPos < endPos && startPos <= currentPos && currentPos <= endPos + 1;
	}

	/// <summary>
	/// The entry count must match the number of expected parts, and every entry must pass the range
	/// check.
	/// </summary>
	private bool _CheckConfigData()
	{
		bool result;
		if (this._confData == null)
		{
			result = false;
		}
		else if (this._confData.Count != this._checkCode.Length)
		{
			result = false;
		}
		else
		{
			for (int i = 0; i < this._confData.Count; i++)
			{
				if (!this._CheckConfigPartData(this._confData[i]))
				{
					result = false;
					return result;
				}
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Refuses to write a sidecar that fails _CheckConfigData, so such a state never replaces the
	/// file on disk. A write error is logged and gives false.
	/// </summary>
	private bool _SaveConfigData()
	{
		bool result;
		if (!this._CheckConfigData())
		{
			result = false;
		}
		else
		{
			try
			{
				System.IO.File.WriteAllText(this._configFilePath, this._confData.ToJson());
			}
			catch (Exception ex)
			{
				Singleton<LogManager>.instance.DebugLogError(ex.Message);
				result = false;
				return result;
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Creates one task per sidecar entry, in order, so task i, sidecar entry i and expected code i
	/// share an index. The tasks start only after all of them exist.
	/// </summary>
	private bool _BeginDownload(string url)
	{
		bool result;
		if (!this._CreateDownloadConfigData())
		{
			result = false;
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("begin download");
			for (int i = 0; i < this._confData.Count; i++)
			{
				JsonData partJson = this._confData[i];
				int iStartPos = int.Parse(partJson["startPos"].ToString());
				int iEndPos = int.Parse(partJson["endPos"].ToString());
				int iCurrentPos = int.Parse(partJson["currentPos"].ToString());
				uint iCheckCode = uint.Parse(partJson["checkCode"].ToString());
				byte iXORCheckCode = byte.Parse(partJson["xorCheckCode"].ToString());
				this._PrepareDownloadPart(url, iStartPos, iEndPos, iCurrentPos, iCheckCode, iXORCheckCode);
			}
			this._StartAllTask();
			result = true;
		}
		return result;
	}

	private void _StartAllTask()
	{
		for (int i = 0; i < this._tasks.Count; i++)
		{
			this._tasks[i].Start();
		}
	}

	private WebFileDownloadToFile.WebFileDownloadTask _PrepareDownloadPart(string url, int startPos, int endPos, int currentPos, uint checkCode, byte xorCheckCode)
	{
		WebFileDownloadToFile.WebFileDownloadTask webFileDownloadTask = new WebFileDownloadToFile.WebFileDownloadTask();
		webFileDownloadTask.URL = url;
		webFileDownloadTask.StartPos = startPos;
		webFileDownloadTask.CurrentPos = currentPos;
		webFileDownloadTask.EndPos = endPos;
		webFileDownloadTask.DownloadFilePath = this._downloadFilePath;
		webFileDownloadTask.CheckCode = checkCode;
		webFileDownloadTask.XORCheckCode = xorCheckCode;
		webFileDownloadTask.OnFinishCallback = new WebFileDownloadToFile.WebFileDownloadTask.OnDownloadTaskFinishCallback(this._OnDownloadTaskFinished);
		webFileDownloadTask.OnProgressChangeCallback = new WebFileDownloadToFile.WebFileDownloadTask.OnDownloadProgressChangeCallback(this._OnProgressChanged);
		this._tasks.Add(webFileDownloadTask);
		return webFileDownloadTask;
	}

	/// <summary>
	/// Hashes the range from start up to end (exclusive) in reads of at most 4096 bytes, adding
	/// into the codes passed in. It stops early at end of file. For start 0 and end 10000 it reads
	/// 4096, 4096 and then 1808 bytes.
	/// </summary>
	private void _CalculateCheckCodeInfile(System.IO.FileStream fs, int start, int end, ref uint code, ref byte xorCode)
	{
		int remaining = end - start;
		if (remaining > 0)
		{
			byte[] buffer = new byte[4096];
			fs.Seek((long)start, System.IO.SeekOrigin.Begin);
			do
			{
				int readSize = (remaining < 4096) ? remaining : 4096;
				int count = fs.Read(buffer, 0, readSize);
				if (count <= 0)
				{
					break;
				}
				WebFileDownloadToFile._GetCheckCode(buffer, count, ref code);
				WebFileDownloadToFile._GetXORCheckCode(buffer, count, ref xorCode);
				remaining -= count;
			}
			while (remaining > 0);
		}
	}

	/// <summary>
	/// Both codes start from zero, so the result covers only this range.
	/// </summary>
	private bool _CheckCheckCodeInFile(System.IO.FileStream fs, int start, int end, uint checkCode, byte xorCheckCode)
	{
		uint fileCheckCode = 0u;
		byte fileXorCheckCode = 0;
		this._CalculateCheckCodeInfile(fs, start, end, ref fileCheckCode, ref fileXorCheckCode);
		return fileCheckCode == checkCode && xorCheckCode == fileXorCheckCode;
	}

	/// <summary>
	/// Only a finished task with RestartTimes below 2 is retried. Its sidecar entry is reset to
	/// startPos with zero codes and saved, and the task switches to the backup URL when one exists
	/// before starting again.
	/// </summary>
	private bool _RestartTask(int taskIndex)
	{
		bool result;
		if (taskIndex < 0 || taskIndex >= this._tasks.Count || taskIndex >= this._confData.Count)
		{
			result = false;
		}
		else
		{
			WebFileDownloadToFile.WebFileDownloadTask webFileDownloadTask = this._tasks[taskIndex];
			if (!webFileDownloadTask.IsDone || webFileDownloadTask.RestartTimes >= 2)
			{
				Singleton<LogManager>.instance.DebugLogError("单线程重试次数超过2次, 放弃");
				result = false;
			}
			else
			{
				Singleton<LogManager>.instance.DebugLogError("单线程尝试重下");
				JsonData partJson = this._confData[taskIndex];
				int startPos = int.Parse(partJson["startPos"].ToString());
				partJson["currentPos"] = startPos.ToString();
				partJson["checkCode"] = "0";
				partJson["xorCheckCode"] = "0";
				webFileDownloadTask.URL = (string.IsNullOrEmpty(this._backupUrl) ? this._url : this._backupUrl);
				webFileDownloadTask.CurrentPos = startPos;
				webFileDownloadTask.DownloadFilePath = this._downloadFilePath;
				webFileDownloadTask.CheckCode = 0u;
				webFileDownloadTask.XORCheckCode = 0;
				webFileDownloadTask.OnFinishCallback = new WebFileDownloadToFile.WebFileDownloadTask.OnDownloadTaskFinishCallback(this._OnDownloadTaskFinished);
				webFileDownloadTask.OnProgressChangeCallback = new WebFileDownloadToFile.WebFileDownloadTask.OnDownloadProgressChangeCallback(this._OnProgressChanged);
				this._UpdateConfigData();
				if (!this._SaveConfigData())
				{
					Singleton<LogManager>.instance.DebugLogError("下载配置文件验证失败，无法保存配置文件3");
				}
				webFileDownloadTask.Start();
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Runs after each task finishes and on timeout. The first pass restarts, when allowed, any
	/// finished part whose codes differ from the expected ones. Once every part is finished, it
	/// retries the first part not in DONE or LAYZ_DONE, saves the sidecar and checks the codes
	/// again. If nothing was restarted, it raises _onFinished and sets IsDone. ErrorCode is reset
	/// to OK on each call, so it reflects only the latest pass.
	/// </summary>
	private void _OnDownloadTaskFinished(WebFileDownloadToFile.WebFileDownloadTask task)
	{
		bool allDone = true;
		this.ErrorCode = WebFileDownloadToFile.ERROR_CODE.OK;
		for (int i = 0; i < this._tasks.Count; i++)
		{
			if (!this._tasks[i].IsDone)
			{
				allDone = false;
			}
			else if (this._checkCode[i] != this._tasks[i].CheckCode || this._xorCheckCode[i] != this._tasks[i].XORCheckCode)
			{
				Singleton<LogManager>.instance.DebugLogError(string.Format("FinishState: {0}, ErrorMsg: {1}", this._tasks[i].FinishState, this._tasks[i].ErrorMsg));
				Singleton<LogManager>.instance.DebugLogError("验证码验证失败，下载文件出错！");
				this.ErrorCode = WebFileDownloadToFile.ERROR_CODE.FAIL_CHECKCODE;
				if (this._RestartTask(i))
				{
					// A restarted part is running again, so the download is not complete yet.
					allDone = false;
				}
			}
		}
		if (allDone)
		{
			bool restarted = false;
			for (int j = 0; j < this._tasks.Count; j++)
			{
				if (this._tasks[j].FinishState != WebFileDownloadToFile.WebFileDownloadTask.FINISH_STATE.DONE && this._tasks[j].FinishState != WebFileDownloadToFile.WebFileDownloadTask.FINISH_STATE.LAYZ_DONE)
				{
					this.ErrorCode = WebFileDownloadToFile.ERROR_CODE.FAIL;
					Singleton<LogManager>.instance.DebugLogError("FinishState: " + this._tasks[j].FinishState);
					restarted = (restarted || this._RestartTask(j));
					break;
				}
			}
			this._UpdateConfigData();
			if (!this._SaveConfigData())
			{
				Singleton<LogManager>.instance.DebugLogError("下载配置文件验证失败，无法保存配置文件");
			}
			for (int k = 0; k < this._tasks.Count; k++)
			{
				if (this._checkCode[k] != this._tasks[k].CheckCode || this._xorCheckCode[k] != this._tasks[k].XORCheckCode)
				{
					Singleton<LogManager>.instance.DebugLogError("验证码验证失败，下载文件出错！");
					this.ErrorCode = WebFileDownloadToFile.ERROR_CODE.FAIL_CHECKCODE;
					// Because || short-circuits, once one part has been restarted in this pass,
					// later mismatching parts only set the error code and are not restarted here.
					restarted = (restarted || this._RestartTask(k));
				}
			}
			if (!restarted)
			{
				if (this._onFinished != null)
				{
					this._onFinished();
				}
				this.IsDone = true;
			}
		}
	}

	/// <summary>
	/// Copies progress only from DONE or WORKING tasks. Failed, cancelled and LAYZ_DONE parts keep
	/// their stored values, so a resume re-verifies them from the last good save.
	/// </summary>
	private void _UpdateConfigData()
	{
		for (int i = 0; i < this._confData.Count; i++)
		{
			if (this._tasks[i].FinishState == WebFileDownloadToFile.WebFileDownloadTask.FINISH_STATE.DONE || this._tasks[i].FinishState == WebFileDownloadToFile.WebFileDownloadTask.FINISH_STATE.WORKING)
			{
				JsonData partJson = this._confData[i];
				partJson["currentPos"] = this._tasks[i].DownloadPosition.ToString();
				partJson["checkCode"] = this._tasks[i].CheckCode.ToString();
				partJson["xorCheckCode"] = this._tasks[i].XORCheckCode.ToString();
			}
		}
	}

	/// <summary>
	/// Saves the sidecar at most once every 0.5 s. The first call always saves, because the stored
	/// time starts at -1. Each save also moves the stall clock that CheckTimeout reads, so steady
	/// data keeps the timeout from firing.
	/// </summary>
	private void _OnProgressChanged()
	{
		float time = Time.time;
		if (time - this._lastUpdateConfigTime > 0.5f)
		{
			this._lastUpdateConfigTime = time;
			this._UpdateConfigData();
			if (!this._SaveConfigData())
			{
				Singleton<LogManager>.instance.DebugLogError("下载配置文件验证失败，无法保存配置文件2");
			}
		}
		this._CalcDownloadSpeed();
	}

	/// <summary>
	/// Speed is the sum of the task speeds. Progress is the share of total bytes held, including
	/// resumed bytes, and is 0 while the length is unknown.
	/// </summary>
	private void _CalcDownloadSpeed()
	{
		int downloadedBytes = 0;
		float speed = 0f;
		for (int i = 0; i < this._tasks.Count; i++)
		{
			WebFileDownloadToFile.WebFileDownloadTask webFileDownloadTask = this._tasks[i];
			speed += webFileDownloadTask.DownloadSpeed;
			downloadedBytes += webFileDownloadTask.TotalDownloadedBytes;
		}
		this.Speed = speed;
		if (this._totalFileLength == 0)
		{
			this.Progress = 0f;
		}
		else
		{
			this.Progress = (float)downloadedBytes / (float)this._totalFileLength;
		}
	}

	/// <summary>
	/// One expected part: an inclusive byte range with its expected byte sum and XOR.
	/// </summary>
	public class WebFileDownloadTaskInfo
	{
		public int StartPos;

		public int EndPos;

		public uint Sum;

		public byte Xor;
	}
}
