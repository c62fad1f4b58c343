/*
 * Drives the minimap view from game events. OnInitView caches the local role's
 * MasterActionController, which the click-to-path handler and the route-drawing coroutine both
 * read. Opening the minimap shows the view's line renderer, hides the sea wave and, when operation
 * is allowed, starts a coroutine that redraws the remaining route every 0.2 seconds. Reset stops
 * that coroutine, restores the sea wave and disables camera movement.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class MiniMapControl : BaseViewControl<MiniMapView> 
{
    /// <summary>
    /// Set in OnInitView only when the view exists; OnMapFindPath and LinePath use it without a
    /// check, so OnInitView must run before them.
    /// </summary>
    MasterActionController actionCtrl;
    /// <summary>
    /// Kept so that reopening the minimap or calling Reset can stop the running LinePath before
    /// another one starts.
    /// </summary>
    Coroutine linePathRoutine;

	public MiniMapControl()
	{

	}

	protected override void OnInit()
	{
		
	}

	protected override void AddEvent()
	{
        AddCreateViewEvent(GameEvent.MINIMAP_VIEW_CREATE);
		AddOpenViewEvent(GameEvent.MINIMAP_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.MINIMAP_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.MINIMAP_CLOSE, CloseView);
        AddSingleViewEvent(GameEvent.MINIMAP_IS_OPEN_INVITE_POPUP_VIEW, SetIsOpenInviteView);
        AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_MAP_FINDPATH, OnMapFindPath);
        AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_MINIMAP_OPEN, LinePathIfHasPathWhenMiniMapOpened);
        AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_STOP_CLICK, SetLinerenderFalse);
	}

	protected override void OnCreateView(params object[] objs)
	{
		
	}

	protected override void OnInitView(params object[] objs)
	{
		if (acn != null)
        {
            actionCtrl = DataShortcut.M_InterActiveCommunityData.M_MyRoleActionBase.transform.GetComponent<MasterActionController>();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("MiniMap View Missing!");
        }
	}

	protected override void OnUpdate()
	{
		
	}

	public override void Reset()
	{
        if (linePathRoutine != null)
        {
            acn.StopCoroutine(linePathRoutine);
            linePathRoutine = null;
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_SETTING_CAN_MOVE_CAMERA, new object[] { false });
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_SET_SEA_WAVE_ACTIVE, new object[] { true });
	}

    void CloseView(params object[] objs)
    {
        acn.Close();
    }

    void SetIsOpenInviteView(params object[] objs)
    {
        bool isShow = (bool)objs[0];
        acn.SetIsPopupInviteView(isShow);
    }

    void OnMapFindPath(params object[] objs)
    {
        if (DataShortcut.M_InterActiveCommunityData.M_IsCanOperate == false)
        {
            return;
        }
        LineRenderer lineRender = (LineRenderer)objs[0];
        float lineHeight = (float)objs[1];
        Vector3 pathTarget = (Vector3)objs[2];
        actionCtrl.StartPath(pathTarget, false, null);
    }

    void LinePathIfHasPathWhenMiniMapOpened(params object[] objs)
    {
        // The line is shown and the sea wave hidden even when operation is disallowed; only the
        // route drawing is skipped.
        acn.lineRender.gameObject.SetActive(true);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_SET_SEA_WAVE_ACTIVE, new object[] { false });
        if (DataShortcut.M_InterActiveCommunityData.M_IsCanOperate == false)
        {
            return;
        }
        if (linePathRoutine != null)
        {
            acn.StopCoroutine(linePathRoutine);
        }
        linePathRoutine = acn.StartCoroutine(LinePath(acn.lineRender, acn.lineHeight));
    }

    IEnumerator LinePath(LineRenderer lineRender,float lineHeight)
    {
        while (true)
        {
            if (lineRender != null && actionCtrl.path != null)
            {
                var _path = actionCtrl.path.vectorPath;
                // Once the controller's current waypoint has reached the end of the path there is
                // nothing left to draw, so the coroutine ends for good.
                if (_path.Count <= actionCtrl.currentWaypoint)
                {
                    yield break;
                }
                // Vertex 0 is the actor and the rest are the waypoints not yet reached: with 5
                // path points and currentWaypoint 2 the count is 4, drawn as the actor, then
                // path[2], path[3] and path[4].
                lineRender.SetVertexCount(_path.Count - actionCtrl.currentWaypoint + 1);
                for (int i = 0; i < _path.Count - actionCtrl.currentWaypoint + 1; i++)
                {
                    if (i == 0)
                    {
                        lineRender.SetPosition(0, new Vector3(actionCtrl.transform.position.x, lineHeight, actionCtrl.transform.position.z));
                    }
                    else
                    {
                        // Index i maps to path[i + currentWaypoint - 1], and every vertex takes
                        // lineHeight as its y so the route lies flat.
                        Vector3 pathPos = new Vector3(_path[i + actionCtrl.currentWaypoint - 1].x, lineHeight, _path[i + actionCtrl.currentWaypoint - 1].z);
                        lineRender.SetPosition(i, pathPos);
                    }
                }
            }
            // If the renderer or the path is missing, the loop just waits and retries, so a path
            // that appears later still gets drawn.
            yield return new WaitForSeconds(0.2f);
        }
    }

    void SetLinerenderFalse(params object[] objs)
    {
        // Only a single boolean argument is honoured, and visibility is set to that value; any
        // other argument count leaves the line unchanged.
        if (objs.Length == 1)
        {
            acn.lineRender.gameObject.SetActive((bool)objs[0]);
        }
    }
}
