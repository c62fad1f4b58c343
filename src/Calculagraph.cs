/*
 * Shows a countdown as mm:ss on timeLabel while the player's expiredTime is set. In local mode the
 * remaining time is recomputed every frame from expiredTime against the local clock. Otherwise
 * remainingTime seeds a static span, which is then reduced by one second at a time using a
 * UTC-based clock. When the span runs out while state is 0, pay queries are sent once and state is
 * set to -1.
 */
using UnityEngine;

/// <summary>
/// 计时器
/// </summary>
public class Calculagraph : MonoBehaviour
{
    public UILabel timeLabel;

    public static System.TimeSpan timeSpan;

    public string[] extraFields;
    public GameObject[] extraItems;

    CalculData data = new CalculData();

    void Start()
    {

    }

    /// <summary>
    /// 当界面关闭时
    /// </summary>
    void OnDestroy()
    {
        // The flag is static and shared by every instance, so after this the next Update falls
        // back to UpdateTimeSpan and reseeds the countdown.
        startTimer = false;
    }

    static bool startTimer = false;
    static float timer = 0;
    /// <summary>
    /// 获取本地的真实时间
    /// </summary>
    static float realTime { get { return (float)((System.DateTime.UtcNow.Ticks / 10000000d) % 100000); } }
    /// <summary>
    /// Local mode computes expiry minus now, while server mode starts from remainingTime seconds
    /// and resets the tick reference.
    /// </summary>
    public static void UpdateTimeSpan()
    {
        if (!string.IsNullOrEmpty(Singleton<PropleManager>.instance.expiredTime))
        {
            if (Singleton<GlobalManager>.instance.CalculagraphLocal)
            {
                timeSpan = System.DateTime.Parse(Singleton<PropleManager>.instance.expiredTime).Subtract(System.DateTime.Now);
            }
            else
            {
                timeSpan = new System.TimeSpan(0, 0, Singleton<PropleManager>.instance.remainingTime);
                timer = realTime;
                startTimer = true;
            }
        }
    }

    void Update()
    {
        if (!string.IsNullOrEmpty(Singleton<PropleManager>.instance.expiredTime))
        {
            string label = string.Empty;
            if (startTimer && !Singleton<GlobalManager>.instance.CalculagraphLocal)
            {
                // A second is removed only after more than 1 s has passed; for example, timer
                // 500.0 and realTime 501.2 subtract one second and move timer to 501.2.
                if (realTime - timer > 1f)
                {
                    timer = realTime;
                    timeSpan = timeSpan.Subtract(new System.TimeSpan(0, 0, 1));
                }
            }
            else
            {
                UpdateTimeSpan();
            }

            if (Singleton<PropleManager>.instance.state == 0)
            {
                if (timeSpan.TotalSeconds > 0.0)
                {
                    // Rounding up means 59.2 s shows as 01:00 rather than 00:59.
                    label = this.GetSecondString(Mathf.CeilToInt((float)timeSpan.TotalSeconds));
                }
                else
                {
                    label = GetEndTimeString();
                    if (Singleton<PropleManager>.instance.FirstPayState != 1)
                    {
                        PayMessage.XG_CHECK_FIRST_PAY_REQ();
                    }
                    PayMessage.FP_GETINFO_REQ();
                    // Moving state off 0 keeps the requests above from being sent again on later
                    // frames.
                    Singleton<PropleManager>.instance.state = -1;
                }
            }
            else
            {
                label = GetEndTimeString();
            }
            timeLabel.text = label;
        }
    }



    /// <summary>
    /// 通过当前剩余的秒数获取需要显示的字符串值
    /// </summary>
    public virtual string GetSecondString(int second)
    {
        // 125 becomes 02:05; minutes are not capped, so 3600 becomes 60:00.
        return string.Format("{0:D2}", second / 60) + ":" + string.Format("{0:D2}", (second % 60));
    }

    /// <summary>
    /// 用于显示最终值 "00:00"
    /// </summary>
    protected virtual string GetEndTimeString()
    {
        return "00:00";
    }

    class CalculData
    {

    }
}
