/*
 * Sends and parses the activity messages under major ID 4500: list, claim and reward-flag
 * requests, each answered by an Ack handler. The list reply rebuilds ActivityData from scratch and
 * raises refresh events. A successful claim updates the local task state, re-requests the reward
 * flag, sends GameCommonMessage.XG_GET_NOW_MB_REQ and notifies the window.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class ActivityMessage
{
    private const int m_Major = 4500;

    public ActivityMessage()
    {
    }

    public static void OnActivityGetListReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(m_Major, 0);
    }

    public static void OnActivityGetListAck(Message msg)
    {
        ActivityData activityData = DataShortcut.M_ActivityData;
        // Fields are read in wire order: a byte activity count; then, per activity, an int ID and
        // a byte task count; then, per task, an int ID, a byte overdue, an int progress and a byte
        // state.
        msg.Clear();
        byte activityCount = 0;
        msg.Pop<byte>(ref activityCount);
        // Clears the previous activities before rebuilding, so activities absent from the reply
        // disappear.
        activityData.ClearData();

        for (int i = 0; i < activityCount; i++)
        {
            int actID = 0;
            byte taskCount = 0;
            msg.Pop<int>(ref actID).Pop<byte>(ref taskCount);
            activityData.AddActivityData(actID);

            for (int j = 0; j < taskCount; j++)
            {
                int taskID = 0;
                byte overdue = 0;
                int progress = 0;
                byte state = 0;
                msg.Pop<int>(ref taskID).Pop<byte>(ref overdue).Pop<int>(ref progress).Pop<byte>(ref state);
                activityData.AddTaskData(actID, taskID, progress, overdue, state);
            }

            // Runs after all of the activity's tasks are stored, since it reads their states.
            activityData.SetPleaseReceive(actID);
        }

        // Sorts with no pinned activity; the window sorts again with its own pin in OnGetListAck.
        activityData.InfoSort();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_REFRESH_NEW_FLAG);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_GET_LIST_ACK);
    }

    public static void OnActivityGetRewardReq(int activityID, int activityTaskID)
    {
        Singleton<ClientSocket>.instance.SendMessage(m_Major, 2, activityID, activityTaskID);
    }

    public static void OnActivityGetRewardAck(Message msg)
    {
        msg.Clear();
        int actID = 0;
        int taskID = 0;
        byte result = 0;
        msg.Pop<int>(ref actID).Pop<int>(ref taskID).Pop<byte>(ref result);

        // A non-zero result leaves the local state untouched and raises no event.
        if (result == 0)
        {
            DataShortcut.M_ActivityData.UpdateRewardData(actID, taskID);
            OnActivityHavaRewardReq();
            GameCommonMessage.XG_GET_NOW_MB_REQ();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_GET_REWARD_ACK, actID, taskID);
        }
    }

    public static void OnActivityHavaRewardReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(m_Major, 4);
    }

    public static void OnActivityHavaRewardAck(Message msg)
    {
        msg.Clear();
        byte hasReward = 0;
        msg.Pop<byte>(ref hasReward);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_HAVE_REWARD_ACK, hasReward);
    }
}
