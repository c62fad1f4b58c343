/*
 * Drives the dance camera's Animation component. It swaps between numbered camera clips, pauses by
 * freezing on a clip's pose, and resumes from the saved time. Whether the camera animates comes
 * from the player's stop-camera setting, which Start reads into _playCamera and OnDestroy writes
 * back. Awake subscribes to the camera swap, switch and dance start events and copies the setting
 * into dance data. A lock request freezes the camera, and until unlock, play requests are only
 * recorded.
 */
using UnityEngine;
using MyJSON;

public class DanceCamera : MonoBehaviour
{
	/// <summary>
	/// Groups the camera state; the private properties below read and write these fields.
	/// </summary>
	private class CameraData
	{
		public bool playCamera;
		public bool lockCamera;
		public bool startCamera;
		public float animationTime;
	}

	public string [] extraFields;
	public GameObject [] extraItems;
	public Vector3 [] cameraPositions;

	private CameraData _cameraData = new CameraData();
	private bool _playCamera { get { return _cameraData.playCamera; } set { _cameraData.playCamera = value; } }
	private bool _lockCamera { get { return _cameraData.lockCamera; } set { _cameraData.lockCamera = value; } }
	private bool _startCamera { get { return _cameraData.startCamera; } set { _cameraData.startCamera = value; } }
	private float _animationTime { get { return _cameraData.animationTime; } set { _cameraData.animationTime = value; } }

	void Awake()
	{
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.CameraSwap,CameraSwapEvent);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.SwitchCamera,SwitchCamera);
		
		EventControl<DanceControl,int>.instance.SetDanceData("camera_flag",(int)DataShortcut.M_GetGameSettingData.M_StopCameraFlag);
    	EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.StartDance,CameraAniPlay);
	}

		void Start()
		{
				// Animation plays when the stored flag equals Close.
				_playCamera = DataShortcut.M_GetGameSettingData.M_StopCameraFlag == (int)GetGameSettingData.StopCameraFlag.Close;
		}

		private void OnDestroy()
		{
				DataShortcut.M_GetGameSettingData.SetStopCameraFlag(_playCamera ? (int)GetGameSettingData.StopCameraFlag.Close : (int)GetGameSettingData.StopCameraFlag.Open);
		}

    private void SwitchCamera(object [] args)
    {
			string jsonString = (string)args[0];
			JsonData jsonData = JsonMapper.ToObject(jsonString);
			if(jsonData.ContainsKey("lock"))
			{
				bool toLock = jsonData["lock"].ToBoolean();
				// Without toCamera, 10 is used, the same value SwitchCamera treats as no explicit
				// target.
				int lockToCamera = jsonData.ContainsKey("toCamera")? jsonData["toCamera"].ToInt() : 10;
				// Locking always freezes. Unlocking resumes only if play is enabled.
				SwitchCamera(!toLock && _playCamera, lockToCamera);
				_lockCamera = toLock;
			}
			else
			{
				bool toPlay = jsonData["play"].ToBoolean();
				// While locked, the requested play state is stored but not applied.
				if(!_lockCamera)
					SwitchCamera(toPlay);
				_playCamera = toPlay;
			}
		}

    private void SwitchCamera(bool play, int lockToCamera = 10)
    {
        if(play)
        {
						if(!GetComponent<Animation>().isPlaying)
						{
		        	// Resumes the current clip from the time saved when it was last paused.
		        	GetComponent<Animation>()[GetComponent<Animation>().clip.name].time = _animationTime;
		        	GetComponent<Animation>().Play();
						}
        }
        else if(_startCamera)
				{
						if(GetComponent<Animation>().isPlaying)
						{
							// The time is saved before freezing so a later resume continues from
							// the same point.
							_animationTime = GetComponent<Animation>()[GetComponent<Animation>().clip.name].time;
			        LockCamera(lockToCamera);
						}
						else if(lockToCamera != 10)
						{
			        LockCamera(lockToCamera);
						}
		    }
    }

    private void CameraSwap(int toCamera)
    {
        SwapCamera(toCamera);
				_startCamera = true;
    }

    private void CameraSwapEvent(object [] args)
    {
        if(_playCamera)
        {
            string jsonString = (string)args[0];
            JsonData jsonObj = JsonMapper.ToObject(jsonString);
            int toCamera = jsonObj["toCamera"].ToInt();
            SwapCamera(toCamera);
        }
    }

    private void SwapCamera(int toCamera)
    {
        // Clip names are zero-padded to three digits, so 7 becomes "Camera_007".
        GetComponent<Animation>().clip = GetComponent<Animation>().GetClip("Camera_" + toCamera.ToString().PadLeft(3,'0'));
        // If a clip is running while play is disabled, the camera freezes instead and the resume
        // time is cleared.
        if(GetComponent<Animation>().isPlaying && !_playCamera)
        {
            LockCamera();
						_animationTime = 0;
        }
        else
            GetComponent<Animation>().Play();
    }

    private void LockCamera(int lockToCamera = 10)
    {
				string animationName = "Camera_" + lockToCamera.ToString().PadLeft(3,'0');
        // Play then Stop rewinds the clip. Enabling it for one Sample poses the camera at the
        // clip's start without it running.
        GetComponent<Animation>().Play(animationName);
        GetComponent<Animation>().Stop();
        GetComponent<Animation>()[animationName].enabled = true;
        GetComponent<Animation>().Sample();
		  GetComponent<Animation>()[animationName].enabled = false;
    }

		void CameraShowIndex(params object[] args)
		{
			if(gameObject.GetComponent<Animation>().isPlaying)
			{
				gameObject.GetComponent<Animation>().Stop();
			}

			int idx = (int)args[0];

			// Stops any animation and always places the camera at the first stored position,
			// turned 180 degrees about Y.
			gameObject.transform.position = cameraPositions[0];

			gameObject.transform.rotation = Quaternion.Euler(new Vector3(0,180,0));
		}

		private void CameraAniPlay(params object[] args)
		{
			// Starts the current default clip when the dance starts.
			gameObject.GetComponent<Animation>().Play();
		}
}
