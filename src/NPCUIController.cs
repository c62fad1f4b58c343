/*
 * Runs an NPC's overhead UI: the name label, a task mark whose sprite comes from task-state
 * events, and a speech bubble that cycles through the NPC's lines. Init must be called with the
 * NPC id. It sets the name, picks a random first line and starts the timers that show and hide the
 * bubble.
 */
using System;
using UnityEngine;
public class NPCUIController : MonoBehaviour
{
    [SerializeField]
    private UISprite m_conversationsSprite;
    [SerializeField]
    private UILabel m_conversationsName;
    [SerializeField]
    private UISprite m_mark;
    [SerializeField]
    private UILabel m_name;
    [SerializeField]
    private GameObject m_conversations;
    private uint m_NPCID;
    private int m_Index;
    private void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.INTERACTIVENPCTASK_REFRESH_NPC_STATE, new EventHandler(this.UpdateTask));
    }
    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.INTERACTIVENPCTASK_REFRESH_NPC_STATE, new EventHandler(this.UpdateTask));
    }
    private void Update()
    {
    }
    public void Init(uint npcid)
    {
        this.m_NPCID = npcid;
        m_name.text = Singleton<CommunityNPCModel>.instance[npcid].name;
        // The bubble shows at 0, 10, 20 seconds and so on, and hides at 5, 15, 25, so it is
        // visible for half of each ten-second cycle.
        base.InvokeRepeating("ConversationShow", 0.0f, 10.0f);
        base.InvokeRepeating("ConversationHide", 5.0f, 10.0f);
        this.m_Index = UnityEngine.Random.Range(0, Singleton<CommunityNPCModel>.instance.GetConversation(npcid).Length);
        DataShortcut.M_InterActiveTaskData.GetStrNpcTaskState(this.m_NPCID);
    }
    private void ConversationShow()
    {
        m_conversations.SetActive(true);
        m_conversationsName.text = Singleton<CommunityNPCModel>.instance.GetConversation(this.m_NPCID)[this.m_Index % Singleton<CommunityNPCModel>.instance.GetConversation(this.m_NPCID).Length];
        m_conversationsName.hasChanged = true;
        // Sizes the bubble from the label's relative size times its scale, plus the sprite's
        // borders on both sides; the width subtracts 1 from the relative width first.
        float x = (m_conversationsName.relativeSize.x - 1f) * m_conversationsName.transform.localScale.x + m_conversationsSprite.border.x + m_conversationsSprite.border.y;
        float y = m_conversationsName.relativeSize.y * m_conversationsName.transform.localScale.y + m_conversationsSprite.border.z + m_conversationsSprite.border.w;
        m_conversationsSprite.transform.localScale = new Vector3(x, y, 1f);
        ++this.m_Index;
    }
    private void ConversationHide()
    {
        m_conversations.SetActive(false);
    }
    private void UpdateTask(params object[] args)
    {
        uint num = (uint)args[0];
        // The event is broadcast for every NPC; only the one whose id matches args[0] takes the
        // sprite name in args[1].
        if ((int)this.m_NPCID != (int)num)
            return;
        m_mark.spriteName = (string)args[1];
    }
}
