/*
 * Tracks which game scene is current and drives the switches between scenes. GotoNextScene is the
 * single entry point. When no load is running it shifts the current state into m_LastState,
 * records the last lobby-type scene and starts loading; during a load it keeps only the newest
 * requested state in m_NextState. The Begin* methods move m_CurLoadingState through its loading
 * phases, and EndLoadScene returns it to IDLE, raises the enter event and replays any queued
 * request one second later. GetPreviousScene and BackToPreviousScene follow a fixed parent map,
 * whereas BackToLastScene returns to whichever scene was actually visited before.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchSceneManager : Singleton<SwitchSceneManager>
{
    /// <summary>
    /// Starts as StateInvalid, so a BackToLastScene before the first switch requests StateInvalid.
    /// </summary>
    private State m_LastState = State.StateInvalid;
	private State m_CurState;
	private SwitchSceneState m_CurLoadingState;

    private Stack<State> m_stackState = new Stack<State>();

    /// <summary>
    /// Only ever holds StateLobby or StateInterActiveCommunity, and starts at the latter.
    /// </summary>
    private State m_LastMainState = State.StateInterActiveCommunity;

    /// <summary>
    /// Fixed child-to-parent scene map, filled lazily on first use by UpdatePreStateDic.
    /// </summary>
    private Dictionary<State, State> _PreStateDic = new Dictionary<State, State>();
    
    // GOING NEXT SCENE 
    private State m_NextState = State.StateInvalid;

    public bool IsFinishLoadAsset()
    {
        return m_CurLoadingState == SwitchSceneState.LoadingSceneAsset || m_CurLoadingState == SwitchSceneState.IDLE;
    }

    void UpdatePreStateDic()
    {
        // The count check keeps the four entries from being added twice, which Dictionary.Add
        // would reject with an exception.
        if (_PreStateDic.Count == 0)
        {
            _PreStateDic.Add(State.StateInterActiveCommunity, State.StateLogin);
            _PreStateDic.Add(State.StateRoom, State.StateLobby);
            _PreStateDic.Add(State.StateLadder, State.StateLadderPanel);
            _PreStateDic.Add(State.StateShop, State.StateInterActiveCommunity);
        }
    }
    public State GetCurState()
    {
        return m_CurState;
    }

    public State GetLastState()
    {
        return m_LastState;
    }
    public State GetLastMainState()
    {
        return m_LastMainState;
    }
    public State GetPreviousScene()
    {
        UpdatePreStateDic();
        // Any state missing from the map falls back to StateInterActiveCommunity; for example
        // StateRoom yields StateLobby, while StateCasino yields StateInterActiveCommunity.
        State previousState = State.StateInterActiveCommunity;
        if (_PreStateDic.ContainsKey(m_CurState))
        {
            previousState = _PreStateDic[m_CurState];
        }
        return previousState;
    }
    // NOTE: GO BACK PREVIOUS NOT LAST 
    public void BackToPreviousScene()
    {       
        UpdatePreStateDic();
        State previousState = State.StateInterActiveCommunity;
        if (_PreStateDic.ContainsKey(m_CurState))
        {
            previousState = _PreStateDic[m_CurState];
        }
        GotoNextScene(previousState);
    }

    public void BackToLastMainScene()
    {
        GotoNextScene(m_LastMainState);
    }
    
	public void BackToLastScene()
	{
        GotoNextScene(m_LastState);
    }

	public void GotoNextScene(State state)
	{
        // Outside IDLE the request is deferred, and a request for the scene already set as current
        // is dropped.
        if (m_CurLoadingState == SwitchSceneState.IDLE)
        {
            m_LastState = m_CurState;
            m_CurState = state;
            // Must run after m_LastState is updated, because it inspects the scene just left;
            // going from Lobby to Room sets m_LastMainState to StateLobby.
            UpdateLastMainState();
            LoadScene();
        } else if (state != m_CurState)
        {
            m_NextState = state;
        }
     }

    void UpdateLastMainState()
    {
        if (m_LastState == State.StateLobby || m_LastState == State.StateInterActiveCommunity) 
        {
            m_LastMainState = m_LastState;
        }        
    }

	public void GotoNextSceneByName(string sceneName)
	{
        State newState = GetStateByName(sceneName);
        // An unknown name is ignored and no scene change happens.
        if (newState != State.StateInvalid)
        {
            GotoNextScene(newState);
        }
	}
    
    public State GetStateByName(string sceneName)
    {
        // Matches the enum member name exactly. This relies on the State values running from 0 to
        // _Last without gaps.
        for (int i=0; i < (int)State._Last; i++)
        {
            State state = (State)i;
            if (state.ToString() == sceneName)
            {
                return state;
            }
        }
        return State.StateInvalid;
    }
	public string GetCurStateName()
	{
        return m_CurState.ToString();        
	}

	private void LoadScene()
	{
        // By now m_CurState already holds the destination, so LeaveScene listeners receive the new
        // state first and the old one second. The callback added here stays attached until
        // EndLoadScene removes it, and the load itself runs as a coroutine hosted on the
        // AssetUpdate behaviour.
        UICamera.rayCastIgnoreCallBack += ShieldUICamera;
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.TriggerEvent(GlobleEvent.LeaveScene, m_CurState, m_LastState);
        SingletonBehaviour<AssetUpdate>.instance.StartCoroutine(Preload.LoadSceneYield());
        SingletonBehaviour<GameMainControl>.instance.GetSoundSystem().UnLoadAllSound();
	}

	/// <summary>
	/// Sets the same phase as BeginLoadPreloadScene.
	/// </summary>
	public void BeginLoadScene()
	{
        m_CurLoadingState = SwitchSceneState.LoadingPreload;
	}

	public void EndLoadScene()
	{
        UICamera.rayCastIgnoreCallBack -= ShieldUICamera;
        // IDLE must be restored before the queued state is replayed, because GotoNextScene only
        // starts a load when idle.
        m_CurLoadingState = SwitchSceneState.IDLE;
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.TriggerEvent(GlobleEvent.EnterScene, m_CurState, m_LastState);
        if (m_NextState != State.StateInvalid)
        {
            // Clearing m_NextState after scheduling gives a pending request exactly one attempt;
            // the coroutine drops it if another load has begun by the time the second has passed.
            SingletonBehaviour<AssetUpdate>.instance.StartCoroutine(DelayGotoNextScene(m_NextState));
            m_NextState = State.StateInvalid;
        }
	}
    System.Collections.IEnumerator DelayGotoNextScene(State nextState)
    {
        yield return new WaitForSeconds(1f);
        if (m_CurLoadingState == SwitchSceneState.IDLE)
        {
            GotoNextScene(nextState);
        }
    }
	public bool IsIdle()
	{
        return m_CurLoadingState == SwitchSceneState.IDLE;
	}

	public bool IsPreloadScene()
	{
		return m_CurLoadingState == SwitchSceneState.LoadingSceneAsset;
	}

	public void BeginLoadPreloadScene()
	{
        m_CurLoadingState = SwitchSceneState.LoadingPreload;
	}

	public void BeginLoadCurSceneAsset()
	{
        m_CurLoadingState = SwitchSceneState.LoadingSceneAsset;
	}

	public void BeginLoadCurScene()
	{
        m_CurLoadingState = SwitchSceneState.LoadingLevel;
	}
    /// <summary>
    /// Answers true for every object it is asked about while attached to
    /// UICamera.rayCastIgnoreCallBack.
    /// </summary>
    bool ShieldUICamera(GameObject obj)
    {
        return true;
    }

    public int GetEnterInterActiveCommunityType()
    {
        // Maps the current scene to a code from 0 to 6; StateMarry and StateWedding share 2, and
        // every unlisted state gives 6.
        switch(m_CurState)
        {
            case State.StateWorldRoom:
                return 0;
            case State.StateShop:
                return 1;
            case State.StateMarry:
            case State.StateWedding:
                return 2;
            case State.StateAchievement:
                return 3;
            case State.StateCasino:
                return 4;
            case State.StateFamily:
                return 5;
            default:
                return 6;
        }
    }
}
