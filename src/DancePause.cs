/*
 * Holds the round in pause for the first PauseNum note builds, then lets play run freely. While
 * pauses remain, each BuildNotesDone pauses, hides the progress bar and waits for IsPPoint, which
 * keeps the pause but enables beat clicks; IsPass then lifts the pause, disables clicks and shows
 * progress again. When the count runs out, it unregisters its handlers, enables clicks and sets
 * the song end time.
 */
using LitJson;
using UnityEngine;
public class DancePause : MonoBehaviour
{
    [SerializeField]
    int PauseNum = 2;

    void Awake()
    {
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.IsPass, UpdatePause);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.BuildNotesDone, BuildNoteDone);
    }

    void Start()
    {
        // Beat clicks start disabled until IsPPoint or the final build enables them.
        CanClick(false);
    }

    void BuildNoteDone(params object[] obj)
    {
        if (PauseNum > 0)
        {
            SetPause(true);
            EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SetProgressEnable, false);
            // Registered for each pause and removed by IsPPoint itself after one call.
            EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.IsPPoint, IsPPoint);
        }
        else
        {
            EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.IsPass, UpdatePause);
            EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.BuildNotesDone, BuildNoteDone);
            EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.IsPPoint, IsPPoint);
            CanClick(true);
            // e.g. passTime 95 sets songEndTime to 125.
            EventControl<DanceControl, int>.instance.SetDanceData("songEndTime",
                EventControl<DanceControl, int>.instance.passTime + 30);
        }
        PauseNum--;
    }

    public void IsPPoint(params object[] obj)
    {
        SetPause(true);
        CanClick(true);
        //控制时间轴隐藏
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SetProgressEnable, false);
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.IsPPoint, IsPPoint);
    }

    void CanClick(bool canclick)
    {
        JsonData jd = new JsonData();
        jd["canBeat"] = canclick;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.BeatCanClick, jd.ToJson());
    }
    /// <summary>
    /// Acts only while the hub is paused, so extra IsPass events do nothing.
    /// </summary>
    public void UpdatePause(params object[] obj)
    {
        if (EventControl<DanceControl, int>.instance.IsPause)
        {
            SetPause(false);
            CanClick(false);
            EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SetProgressEnable, true);
        }

    }


    void SetPause(bool isPause)
    {
        EventControl<DanceControl, int>.instance.SetPause(isPause);
    }
}
