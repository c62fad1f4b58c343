/*
 * Measures frame rate over windows longer than fpsMeasuringDelta seconds and, after every ten
 * windows, raises INTERACTIVECREATEFACTORY_FPS_CHECK with their average.
 */
using UnityEngine;

public class FPSCheck : MonoBehaviour {

	public float fpsMeasuringDelta = 0.5f;

	private float timePassed;
	private int m_FrameCount;
	private float m_FPS;
	private string str = string.Empty;

	private float _averageFps = 0;
    private float _checkCnt = 10;
	
	private MasterActionController mySelf;

	// Use this for initialization
	void Start () 
	{
		timePassed = 0f;
	}

	void Update()
	{
        m_FrameCount++;
        timePassed += Time.deltaTime;

        if (timePassed > fpsMeasuringDelta)
        {
			 
			m_FPS = m_FrameCount / timePassed;
			 
            timePassed = 0f;
            m_FrameCount = 0;
			
            _checkCnt --;
			 
			_averageFps += m_FPS;
			
			// _checkCnt is set back to 10 before the division, so the sum of ten readings is
			// divided by ten: readings totaling 550 report 55.
			if(_checkCnt== 0)
			{
				_checkCnt = 10;
				 
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_FPS_CHECK, _averageFps/_checkCnt);
				_averageFps = 0;
			}
		}
	}
}
