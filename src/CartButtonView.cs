/*
 * Cart button view that shows the cart count with a badge and animates a marker flying from a
 * given point to the button. When the flight ends, the button tweens and the particles play.
 */
using UnityEngine;

public class CartButtonView : BaseView
{
    [SerializeField] 
    private UITweener[] m_TweenerAddToCart;

    [SerializeField] 
    private UILabel m_LabelCartItemCount;

    [SerializeField] 
    private UISprite m_SpriteRedNode;

    [SerializeField]
    private TweenPosition m_TweenAddToPath;

    [SerializeField]
    private ParticleSystem m_ParticalAddToCart;

    #region 初始化数据
    void OnEnable()
    {
        m_TweenAddToPath.onFinished += OnAddToPathPlayFinish;
        GameEventControl.instance.TriggerEvent(GameEvent.BUTTONCART_VIEW_OPEN, this);
    }

    void OnDisable()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.BUTTONCART_VIEW_CLOSE);
        m_TweenAddToPath.onFinished -= OnAddToPathPlayFinish;
    }

    public void SetCartItemCount(int cartItemCount)
    {
        m_LabelCartItemCount.text = cartItemCount.ToString();
        // Badge and count get alpha 0 when the count is zero or negative and alpha 1 otherwise;
        // for example 0 hides both, while 3 shows "3".
        m_SpriteRedNode.alpha = cartItemCount > 0 ? 1 : 0;
        m_LabelCartItemCount.alpha = cartItemCount > 0 ? 1 : 0;
    }
    #endregion

    public void ShowAddToCartAni(Vector3 posStart)
    {
        m_TweenAddToPath.Reset();
        // from is converted into the tween's parent space so the marker starts at posStart; to is
        // the parent's origin.
        m_TweenAddToPath.from = m_TweenAddToPath.transform.parent.InverseTransformPoint(posStart);
        m_TweenAddToPath.to = Vector3.zero;
        m_TweenAddToPath.gameObject.SetActive(true);
        m_TweenAddToPath.Play(true);
    }

    private void OnAddToPathPlayFinish(UITweener tweener)
    {
        m_TweenAddToPath.gameObject.SetActive(false);
        foreach (UITweener buttonScaleOrigin in m_TweenerAddToCart)
        {
            buttonScaleOrigin.Reset();
            buttonScaleOrigin.Play(true);
        }
        m_ParticalAddToCart.Play(true);
    }
}
