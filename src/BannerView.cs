/*
 * Shows one scrolling banner at a time: GetBannerContent sets the text and a background sprite
 * chosen by type, resets the sprite's scale and position, and restarts the label's TweenPosition
 * so the text moves across it. isPlaying blocks new content until OnBannerPlayFinished runs. That
 * method clears the banner data, hides the sprite and fires BANNER_VIEW_GETBANNER to ask for the
 * next one. Awake and OnDestroy announce the view's opening and closing on the game event bus.
 */
using UnityEngine;

public class BannerView : BaseView
{
    public UISprite m_BannerSprite;
    public UILabel m_BannerLabel;

    bool isPlaying = false;
    readonly string defaultBannerBg = "hengfu";
    readonly string[] bannerBgArray = new string[] { "marry", "hengfu", "libao", "vip", "Sea", "tiantuanpiaozi" };
    [SerializeField]
    float OffsetZ = -90;
    [SerializeField]
    Vector3 defaultScale = new Vector3(654.97f,64,1);
    [SerializeField]
    Vector2 defaultPos = new Vector2(-453,-53.9f);
    [SerializeField]
    float lengthOffset = 180;

    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BANNER_VIEW_OPEN,this);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BANNER_VIEW_CLOSE);
    }

    public void GetBannerContent(BannerContent banner)
    {
        // A banner that arrives during play is dropped here, not queued.
        if (isPlaying) return;
        this.m_BannerLabel.text = banner.Content;
        m_BannerSprite.spriteName = GetSpriteBg(banner.BannerType);

        m_BannerSprite.transform.localScale = defaultScale;
        m_BannerSprite.transform.localPosition = new Vector3(defaultPos.x, defaultPos.y, OffsetZ);
        m_BannerSprite.gameObject.SetActive(true);

        TweenPosition t1 = m_BannerLabel.GetComponent<TweenPosition>();
        // The label text was set above, so these bounds measure the new content.
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(m_BannerLabel.transform.parent, m_BannerLabel.transform, true, false);
        float labelWidth = bounds.size.x;
        // Worked example with the default scale and a 300-wide label: 654.97 + 300 - 180 = 774.97
        // units of travel. The duration below is then 774.97 / 90 ≈ 8.6 s, so the text always
        // moves at 90 units per second.
        float length = m_BannerSprite.transform.localScale.x + labelWidth - lengthOffset;
        t1.Reset();
        t1.enabled = true;
        t1.duration = length / 90;
        t1.from = new Vector3(t1.from.x, t1.from.y, OffsetZ - 1);
        t1.to = new Vector3(t1.from.x - length, t1.from.y, OffsetZ - 1);
        isPlaying = true;
    }

    string GetSpriteBg(byte btype)
    {
        int typeId = btype;
        // btype is unsigned, so only the upper bound needs a check. Types 6 and above fall back to
        // the default background.
        if (typeId < bannerBgArray.Length)
        {
            return bannerBgArray[typeId];   
        }
        return defaultBannerBg;
    }

    void OnBannerPlayFinished()
    {
        DataShortcut.M_BannerData.ClearCurBanner();
        m_BannerSprite.gameObject.SetActive(false);
        m_BannerLabel.text = string.Empty;
        isPlaying = false;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BANNER_VIEW_GETBANNER);
    }
}
