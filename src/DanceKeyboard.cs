/*
 * Turns presses on the dance keyboard into dance events, and shows, hides, relayers or enables
 * keys on request. Each press is sent as JSON holding the key's index in keys, and presses on the
 * first four keys also raise the anti-plug keyboard event. Handlers are added in Awake and removed
 * in OnDestroy. keys needs at least five entries, since 0 to 3 are the note directions and 4 holds
 * the beat collider. extraItems[0] is hidden while the chat board shows.
 */
using MyJSON;
using UnityEngine;

public class DanceKeyboard : MonoBehaviour
{
    public GameObject[] keys;
    public string[] extraFields;
    public GameObject[] extraItems;

    class KeyboardData
    {
        //不用做什么，就是个数据类型样板
    }
    KeyboardData _keyboardData = new KeyboardData();
    private void Awake()
    {
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.SwitchKeyboard,
            SwitchKeyboard);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.ChatBoardShow,
            OnChatBoardShow);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.BeatCanClick,
            OnBeatCanClick);
    }
    private void OnDestroy()
    {
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.SwitchKeyboard,
            SwitchKeyboard);
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.ChatBoardShow,
            OnChatBoardShow);
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.BeatCanClick,
            OnBeatCanClick);
    }

    void OnNoteClick(GameObject key)
    {
        OnKeyDown(key, DanceEvent.NoteClick);
    }
    /// <summary>
    /// The direction methods press fixed keys: UP 0, LEFT 1, DOWN 2, OK 3.
    /// </summary>
    void OnNoteClickUP()
    {
        OnKeyDown(keys[0], DanceEvent.NoteClick);
    }
    void OnNoteClickLEFT()
    {
        OnKeyDown(keys[1], DanceEvent.NoteClick);
    }
    void OnNoteClickDOWN()
    {
        OnKeyDown(keys[2], DanceEvent.NoteClick);
    }
    void OnNoteClickOK()
    {
        OnKeyDown(keys[3], DanceEvent.NoteClick);
    }
    protected virtual void OnSpaceClick(GameObject key)
    {
        OnKeyDown(key, DanceEvent.SpaceClick);
    }
    void OnKeyDown(GameObject key, DanceEvent danceEvent)
    {
        MyJSON.JsonData data = new JsonData();
        // A key missing from keys gives -1, which is still sent but skips the anti-plug event.
        int keyDownIndex = System.Array.IndexOf(keys, key);
        data["key_down"] = keyDownIndex;
        if (keyDownIndex >= 0 && keyDownIndex <= 3)
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ANTIPLUG_KEYBOARD, keyDownIndex);
        // The pressed GameObject travels as the second event argument.
        EventControl<DanceControl, int>.instance.TriggerEvent(danceEvent, data.ToJson(), key);
    }

    void SwitchKeyboard(object[] args)
    {
        string data = (string)args[0];
        MyJSON.JsonData json = MyJSON.JsonMapper.ToObject(data);
        bool show = json["show"].ToBoolean();
        // layer is optional and false when absent. When true, the keys keep their active state and
        // the whole object moves between the "2D" and "TransparentFX" layers; otherwise each key
        // is shown or hidden.
        bool layer = json.ContainsKey("layer") ? json["layer"].ToBoolean() : false;

        if (layer)
        {
            ChangeLayerTo(show ? "2D" : "TransparentFX");
        }
        else
        {
            foreach (var key in keys)
                key.SetActive(show);
        }
        
    }

    void OnBeatCanClick(object[] args)
    {
        string data = (string)args[0];
        MyJSON.JsonData json = MyJSON.JsonMapper.ToObject(data);
        // keys[4] must carry a BoxCollider; canBeat turns it on or off.
        keys[4].GetComponent<BoxCollider>().enabled = json["canBeat"].ToBoolean();
    }

    void OnChatBoardShow(object[] args)
    {
        bool show = (bool)args[0];
        // args[0] is a bool here, not JSON.
        extraItems[0].SetActive(!show);
    }
    void ChangeLayerTo(string layerName)
    {
        // Only this object's own layer is compared, so children are left alone when it already
        // matches. GetComponentsInChildren skips inactive children by default.
        if (gameObject.layer != LayerMask.NameToLayer(layerName))
        {
            foreach (var trans in GetComponentsInChildren<Transform>())
            {
                trans.gameObject.layer = LayerMask.NameToLayer(layerName);
            }
        }
    }
}
