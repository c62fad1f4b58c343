/*
 * Drives the approach to a clicked community NPC. OnNPCClick stores the target role and an
 * optional task id, stops other community clicks, and asks for a walk toward the NPC with
 * FinishCloseToNPC as the arrival callback. On arrival, an NPC with no move points gets a camera
 * close-up at once. A moving NPC first gets an operation request with value 0, and the
 * acknowledgement event, handled in NPCOperEnd, chooses between the close-up and the previous
 * camera. Every step reads the shared m_targetRoleBase and m_TaskId, so a new click replaces the
 * target partway through.
 */
using UnityEngine;
using System;

/// <summary>
/// 社区，NPC
/// </summary>
public class CommunityNPCControl : BaseViewControl<CommunityNPCView>
{
    /// <summary>
    /// Target of the current approach. Each click sets it, and every later step reads it, including
    /// the arrival callback and the acknowledgement handler.
    /// </summary>
    RoleActionBase m_targetRoleBase;
    int m_TaskId; 	//NPC上绑定的任务id，如果是0代表无任务

    #region override method
    protected override void OnInit()
    {

    }
    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.COMMUNITYNPC_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.COMMUNITYNPC_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.COMMUNITYNPC_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.COMMUNITYNPC_ONCOMMUNITYNPC_CLICK, OnNPCClick);
        AddSingleViewEvent(GameEvent.COMMUNITYNPC_CANCELTRACKNPC, EndNPCOperation);
        AddSingleViewEvent(GameEvent.COMMUNITYNPC_NPCOPERACK, NPCOperEnd);
    }
    protected override void OnCreateView(params object[] objs)
    {

    }
    protected override void OnInitView(params object[] objs)
    {
        if (null != acn)
        {

        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("CommunityNPC View Missing!");
        }
    }

    private void OnNPCClick(params object[] objs)
    {
        m_targetRoleBase = (RoleActionBase)objs[0];
        // The task id is optional. A click event that carries only the role leaves m_TaskId at 0,
        // and CloseUpNPC then shows the task list instead of a task detail.
        m_TaskId = objs.Length > 1 ? (int)objs[1] : 0;
        if (m_targetRoleBase.transform == null)
            return;

        //点击到了NPC
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_STOP_CLICK);
        // The arguments are, in order: the NPC transform, 2.0f, the callback to run on arrival,
        // and the NPC stop distance from the global manager.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_CHECK_DISTANCE_AND_FIND, m_targetRoleBase.transform, 2.0f, new System.Action(FinishCloseToNPC), Singleton<CommunityGlobalManager>.instance.NPCStopDistance);

    }
    private void FinishCloseToNPC()
    {
        // A count of 0 means the NPC's movePoint is "0", so the close-up happens directly, without
        // an operation request.
        if (Singleton<CommunityNPCModel>.instance.GetMovePosCount(m_targetRoleBase.M_Uid) == 0)
        {
            CloseUpNPC();
        }
        else
        {
            var data = DataShortcut.M_InterActiveCommunityData;
            // Sends operation 0 for this NPC. The reply comes back as COMMUNITYNPC_NPCOPERACK and
            // is handled by NPCOperEnd, which then decides the camera.
            InterActiveCommunityMsg.OnNewSceneNPCOperReq(data.M_ServerId, data.M_SceneId, data.M_Uid, m_targetRoleBase.M_Uid, 0);
        }
    }

    private void EndNPCOperation(params object[] objs)
    {
        // With no target yet, or with a static NPC that was never sent operation 0, only the
        // previous camera is restored. Otherwise operation 1 is sent, and the camera change waits
        // for the acknowledgement.
        if (this.m_targetRoleBase == null || Singleton<CommunityNPCModel>.instance.GetMovePosCount(m_targetRoleBase.M_Uid) == 0)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKLASTCAMERA);
            return;
        }
        var data = DataShortcut.M_InterActiveCommunityData;
        InterActiveCommunityMsg.OnNewSceneNPCOperReq(data.M_ServerId, data.M_SceneId, data.M_Uid, m_targetRoleBase.M_Uid, 1);

    }
    private void NPCOperEnd(params object[] objs)
    {
        uint id = (uint)objs[0];
        byte bState = (byte)objs[1];
        // Acknowledgements for any other NPC are ignored, so a reply that arrives after a
        // different NPC was clicked does not move the camera. m_targetRoleBase must already be set
        // when this runs.
        if (id != this.m_targetRoleBase.M_Uid)
            return;
        // State 0 triggers the close-up; any other state restores the previous camera.
        if (bState == 0)
        {
            CloseUpNPC();
        }
        else
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKLASTCAMERA);
        }


    }
    private void CloseUpNPC()
    {
        // A role with a rider gets the riding close-up offset; otherwise the normal close-up
        // offset is used. Both cases share the same rotation.
        Vector3 offset = m_targetRoleBase.GetHasRider() ? Singleton<CommunityGlobalManager>.instance.M_CameraControllerCloseUpRideOffect : Singleton<CommunityGlobalManager>.instance.M_CameraControllerCloseUPOffect;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SETCAMERA,
            CameraMode.CloseUp,
            m_targetRoleBase.transform,
            offset,
            Singleton<CommunityGlobalManager>.instance.M_CameraControllerCloseUpRotation);

        // With no bound task, the NPC's task list is opened, keyed by the NPC uid. With a bound
        // task, that task's detail is opened, keyed by the task id.
        if (m_TaskId == 0)
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMMUNITYNPC_ONFINISHCLOSETONPC, EInterActiveShowTaskType.TaskList, m_targetRoleBase.M_Uid);
        else
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMMUNITYNPC_ONFINISHCLOSETONPC, EInterActiveShowTaskType.TaskDetail, m_TaskId);

    }
    protected override void OnUpdate()
    {

    }
    public override void Reset()
    {

    }
    #endregion
}
