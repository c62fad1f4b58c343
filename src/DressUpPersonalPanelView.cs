/*
 * Reskins the personal info panel. UpdatePersonPanel loads an atlas from PATH plus the atlas name
 * and passes the item code and picture prefix through to OnLoadAtlasFinished. That callback picks
 * the default or special background, names every part sprite as prefix plus a suffix, colours six
 * label groups from DressUpColorModel and fires DRESSUPPERSONALPANEL_REFRESH_OVER. The head frame
 * is handled separately with an effect prefab. OnDisable releases both the effect and the last
 * atlas.
 */
using UnityEngine;

public class DressUpPersonalPanelView : BaseView
{
    /// <summary>
    /// Prefix for both the atlas load path and each sprite's atlasFullName.
    /// </summary>
    const string PATH = "Picture/PersonInfo/";//资源路径
    /// <summary>
    /// Suffixes are appended to the picture prefix, so prefix "12" gives "12_Slc_neirong01".
    /// </summary>
    const string NEIRONG1 = "_Slc_neirong01";
    const string NEIRONG2 = "_Slc_neirong02";
    const string NEIRONG3 = "_Slc_neirong03";
    const string NEIRONG4 = "_Slc_neirong04";
    const string FANHUI = "_Fanhui";
    const string SLIDER_BG = "_Jindutiao";
    const string SLIDER_FRONT = "_Jindutiao2";
    const string CHOOSE = "_Bt_01";

    [SerializeField]
    UISprite m_DefaultDi;
    [SerializeField]
    UISprite m_SpecialDi;
    [SerializeField]
    UISprite[] m_NeiRong1;
    [SerializeField]
    UISprite[] m_NeiRong2;
    [SerializeField]
    UISprite[] m_NeiRong3;
    [SerializeField]
    UISprite[] m_NeiRong4;
    [SerializeField]
    UISprite[] m_SliderFront;
    [SerializeField]
    UISprite[] m_SliderBG;
    [SerializeField]
    UISprite[] m_Choose;
    [SerializeField]
    UILabel[] m_fontColor1;
    [SerializeField]
    UILabel[] m_fontColor2;
    [SerializeField]
    UILabel[] m_fontColor3;
    [SerializeField]
    UILabel[] m_fontColor4;
    [SerializeField]
    UILabel[] m_fontColor5;
    [SerializeField]
    UILabel[] m_fontColor6;
    [SerializeField]
    UISprite[] m_FanHui;
    [SerializeField]
    UISprite m_HeadFrame;
    /// <summary>
    /// Paired by index with m_SpriteName, so m_SpriteName needs at least as many entries.
    /// </summary>
    [SerializeField]
    UISprite[] m_SpriteList;
    [SerializeField]
    string[] m_SpriteName;

    /// <summary>
    /// Remembered so UnLoad releases the atlas that was loaded last.
    /// </summary>
    string m_atlasName;
    public System.Collections.Generic.List<UISprite[]> sprites = new System.Collections.Generic.List<UISprite[]>();
    private ObjectCreateControl esControl;

    void Awake()
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.DRESSUPPERSONALPANEL_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.DRESSUPPERSONALPANEL_VIEW_CLOSE);
    }

    //显示默认背景
    public void ShowDefaultPersonPanel() {
        // Uses picture "0" and atlas "personInfo" with item code 0, so the colour keys become
        // "0_1" to "0_6".
        UpdatePersonPanel(0,"0", "personInfo");
    }

    public void UpdatePersonPanel(int itemCode,string pic, string atlasName)
    {
        m_atlasName = atlasName;
        // itemCode and pic ride along as extra arguments and come back as objs[0] and objs[1] in
        // the callback.
        Singleton<AssetManager<UIAtlas>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, PATH + atlasName, atlasName,
            OnLoadAtlasFinished, itemCode, pic);
    }

    private void OnLoadAtlasFinished(UIAtlas atlas, params object[] objs)
    {
        // objs[0] is the item code. It is named as a colour id because it prefixes the colour keys
        // below.
        int colorId = (int)objs[0];
        string pic = (string)objs[1];
        //默认背景
        if (pic == "0")
        {
            // Picture "0" shows the default background with sprite "0". Any other prefix shows the
            // special background, resized pixel-perfect.
            m_DefaultDi.gameObject.SetActive(true);
            m_DefaultDi.atlas = atlas;
            m_DefaultDi.spriteName = pic;
            m_SpecialDi.gameObject.SetActive(false);
        }
        else // 特殊背景
        {
            m_DefaultDi.gameObject.SetActive(false);
            m_SpecialDi.gameObject.SetActive(true);
            m_SpecialDi.atlas = atlas;
            m_SpecialDi.spriteName = pic;
            m_SpecialDi.MakePixelPerfect();
        }

        UpdateSpriteAtlasAndSprite(atlas, pic+NEIRONG1, m_NeiRong1);

        UpdateSpriteAtlasAndSprite(atlas, pic + NEIRONG2, m_NeiRong2);

        UpdateSpriteAtlasAndSprite(atlas,pic + NEIRONG3, m_NeiRong3);

        UpdateSpriteAtlasAndSprite(atlas, pic + NEIRONG4, m_NeiRong4);

        UpdateSpriteAtlasAndSprite(atlas, pic + SLIDER_BG, m_SliderBG);

        UpdateSpriteAtlasAndSprite(atlas, pic + SLIDER_FRONT, m_SliderFront);

        UpdateSpriteAtlasAndSprite(atlas, pic + CHOOSE, m_Choose);

        UpdateSpriteAtlasAndSprite(atlas, pic + FANHUI, m_FanHui);

        for (int i = 0; i < m_SpriteList.Length; i++)
        {
            UpdateSpriteAtlasAndSprite(atlas, pic + m_SpriteName[i], m_SpriteList[i]);
        }


        // Keys are the item code plus "_1" to "_6", so item 12 uses "12_1". A key absent from the
        // model colours its labels white.
        UpdateLabelColor(m_fontColor1, Singleton<DressUpColorModel>.instance.GetColor(colorId + "_1"));
        UpdateLabelColor(m_fontColor2, Singleton<DressUpColorModel>.instance.GetColor(colorId + "_2"));
        UpdateLabelColor(m_fontColor3, Singleton<DressUpColorModel>.instance.GetColor(colorId + "_3"));
        UpdateLabelColor(m_fontColor4, Singleton<DressUpColorModel>.instance.GetColor(colorId + "_4"));
        UpdateLabelColor(m_fontColor5, Singleton<DressUpColorModel>.instance.GetColor(colorId + "_5"));
        UpdateLabelColor(m_fontColor6, Singleton<DressUpColorModel>.instance.GetColor(colorId + "_6"));

        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.DRESSUPPERSONALPANEL_REFRESH_OVER);
	}

    /// <summary>
    /// 更新图集图片资源
    /// </summary>
    /// <param name="atlas"></param>
    private void UpdateSpriteAtlasAndSprite(UIAtlas atlas, string spriteName,UISprite sprite)
    {
        // Null entries in the inspector arrays are skipped.
        if(sprite != null)
        {
            sprite.atlas = atlas;
            sprite.spriteName = spriteName;
            Singleton<LogManager>.instance.DebugLog(sprite);
            sprite.atlasFullName = PATH + atlas.name;
        }
    }
    /// <summary>
    /// 更新图集图片资源
    /// </summary>
    /// <param name="atlas"></param>
    private void UpdateSpriteAtlasAndSprite(UIAtlas atlas, string spriteName, UISprite[] sprites)
    {
        foreach (UISprite sprite in sprites)
        {
            UpdateSpriteAtlasAndSprite(atlas, spriteName, sprite);
        }
    }
    /// <summary>
    /// 更新所有labels的颜色
    /// </summary>
    /// <param name="labels"></param>
    /// <param name="color"></param>
    private void UpdateLabelColor(UILabel[] labels, Color color)
    {
        foreach (UILabel label in labels)
        {
            if (label != null)
            {
                label.color = color;
            }
        }
    }

    public void UpdateHeadFrame(string icon)
    {
        // A null m_HeadFrame skips both the sprite change and the effect.
        if (m_HeadFrame != null)
        {
            m_HeadFrame.spriteName = icon;
            LoadHeadFrameEffect(icon);
        }
    }

    private void LoadHeadFrameEffect(string icon)
    {
        // For "0" it returns at once and leaves any current effect in place. Otherwise the
        // previous effect is unloaded before the new one plays.
        if (icon == "0") {
            return;
        }
        if (esControl != null) {
            UnLoadHeadFrame();
        }
        // Icon "3001" loads "xiangkuang_3001" from EffectPrefab/DressUp, parented under the head
        // frame.
        string l_EffectName = "xiangkuang_" + icon;
        esControl = Singleton<ObjectCreateSystem>.instance.Play(l_EffectName, "EffectPrefab/DressUp", m_HeadFrame.transform,
                                                                0f, OnLoadFinsh);
    }
    private void OnLoadFinsh(GameObject asset, params object[] objs)
    {
        if (asset){
            asset.transform.localPosition = new Vector3(0, 0, -10);
        }
        
    }

    private void UnLoadHeadFrame()
    {
        Singleton<ObjectCreateSystem>.instance.UnLoad(esControl);
        esControl = null;
    }

    public void UnLoad()
    {
        // Uses the same path, name and callback as the load in UpdatePersonPanel.
        Singleton<AssetManager<UIAtlas>>.instance.Unload(PATH + m_atlasName, m_atlasName, OnLoadAtlasFinished);
    }

    void OnDisable() {
        UnLoadHeadFrame();
        UnLoad();
    }
}
