/*
 * Lets the player drag a hand tile upward to play it, shown through a floating copy tile. Press
 * and drag events carry the pressed MjPai and the movement of each event. Once upward movement
 * passes 10, the copy is placed on the tile and shown, and Update keeps it under the pointer. A
 * release after more than 100 of upward movement raises the out-card event. Only the
 * change-material event builds the copy, so it must fire before any release, game over or drag
 * past the threshold.
 */
using UnityEngine;

public class MahjongTool : MonoBehaviour 
{
    public GameObject mjPaiPrefab;
    private bool m_isPress;
    private Vector2 m_dragVec;
    private MjPai m_CreatePai;
    private MjPai pai;
    
    //拖动
    private bool m_isShow;
    /// <summary>
    /// Screen position of the copy when the drag begins; its z keeps the copy at the same camera
    /// depth while it follows the pointer.
    /// </summary>
    private Vector3 _vec3TargetScreenSpace = new Vector3();
    private Vector3 _vec3TargetWorldSpace = new Vector3();
    private Transform _trans;
    private Vector3 _vec3MouseScreenSpace = new Vector3();
    
    
    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.MAHJONGTOOL_PAI_PRESS, OnPaiPress);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.MAHJONGTOOL_PAI_DRAG, OnPaiDrag);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.MAHJONGTOOL_PAI_CHANGEMATERIL, OnChangeMaterial);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.MAHJONG_GAMEOVER_DELAY, OnGameOver);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.MAHJONGTOOL_PAI_PRESS, OnPaiPress);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.MAHJONGTOOL_PAI_DRAG, OnPaiDrag);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.MAHJONGTOOL_PAI_CHANGEMATERIL, OnChangeMaterial);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.MAHJONG_GAMEOVER_DELAY, OnGameOver);
    }

    void OnGameOver(params object[] objs)
    {
        m_CreatePai.HidePai(false);
        m_isShow = false;
    }

    /*
     * 更换牌的皮肤
     */
    void OnChangeMaterial(params object[] objs)
    {
        // Created once and reused: the copy has no collider, sits on the Player layer and is
        // turned 90 degrees about y. Each call swaps its material and leaves it in the
        // HidePai(false) state, the same state used whenever no drag is showing.
        if(m_CreatePai == null)
        {
            GameObject obj = GameObject.Instantiate(mjPaiPrefab);
            m_CreatePai = obj.GetComponent<MjPai>();
            m_CreatePai.SetBoxCollider(false);
            m_CreatePai.SetLayer("Player");
            m_CreatePai.Rotate(new Vector3(0,90,0));
        }
        m_CreatePai.ChangeMaterial((Material)objs[0]);
        m_CreatePai.HidePai(false);
    }

    void Update()
    {
        // Follows the pointer only while pressed, shown and holding the left button, converting at
        // the depth stored when the drag began.
        if(m_isPress && m_isShow && Input.GetMouseButton(0))
        {
            _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x,Input.mousePosition.y,_vec3TargetScreenSpace.z);
            _vec3TargetWorldSpace = Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace);
            _trans.position = _vec3TargetWorldSpace;
        }
    }

    /*
     * 事件处理
     */
    private void OnPaiPress(params object[] objs)
    {
        // objs[0] is the pressed state, and on press objs[1] is the tile. On release, a drag that
        // showed the copy and moved more than 100 up sends the tile with true. Example: drags of
        // 40 and 70 total 110, so the tile is played. Every release then clears the movement and
        // hides the copy.
        m_isPress = (bool)objs[0];
        if(m_isPress)
        {
            pai = (MjPai)objs[1];
        }
        else
        {
            if(m_isShow && pai!= null && m_dragVec.y > 100)
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_OUTCARD_CLICK,pai,true);
            }

            m_dragVec = Vector2.zero;
            m_CreatePai.HidePai(false);
            m_isShow = false;
        }
    }

    private void OnPaiDrag(params object[] objs)
    {
        // Movement adds up across drag events until a release resets it. Crossing 10 upward while
        // pressed shows the copy once, plays the click effect through its event and gives the copy
        // the tile's server number.
        m_dragVec += (Vector2)objs[0];
        
        if(!m_isShow && m_isPress && m_dragVec.y > 10)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGEFFECT_PAICLICK);
            m_CreatePai.cachedTransform.position = pai.cachedTransform.position;
            _trans = m_CreatePai.cachedTransform.transform;
            _vec3TargetScreenSpace = Camera.main.WorldToScreenPoint(_trans.position);
            _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x,Input.mousePosition.y,_vec3TargetScreenSpace.z);
            m_CreatePai.SetData(pai.M_ServerNum);
            m_CreatePai.HidePai(true);
            m_isShow = true;
        }
    }
}
