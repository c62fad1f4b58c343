/*
 * Dialog for sending flowers, set up by ForwardData from JSON that holds an item code, a target
 * nickname and a maximum count. The count is kept between 1 and maxCount, whether typed or stepped
 * with held plus and minus buttons. The earns label shows charmValue times count. OnFlowerSend
 * passes nickname, item code and count to ChatManager.
 */
using UnityEngine;

public class SendFlowerDialog : ForwardDataBehaviour
{

    [SerializeField]
    ResourceLoad avatar2D;
    [SerializeField]
    UIInput input;
    [SerializeField]
    UILabel earns;

    int itemCode;
    string nickname;
    int maxCount;
    int charmValue;
    /// <summary>
    /// The label updates only on a real change; _count starts at 0, so the first set to 1 always
    /// shows. For example, charmValue 5 and count 3 show 15.
    /// </summary>
    int count
    {
        get { return _count; }
        set
        {
            if (_count != value)
            {
                int charmPoints = charmValue * value;
                earns.text = charmPoints.ToString();
                _count = value;
            }
        }
    }
    int _count; //实际当前送花数量

    public override void ForwardData(string what)
    {
        MyJSON.JsonData sendData = MyJSON.JsonMapper.ToObject(what);
        itemCode = sendData["itemCode"].ToInt();
        nickname = sendData["nickname"].ToString();
        maxCount = sendData["count"].ToInt(); //最大可送数量

        // The last digit of the item code picks the charm table entry; 30012 uses index 2.
        int sendType = itemCode % 10;
        charmValue = ChatManager.flower_charm_value[sendType];

        count = 1;
        input.text = count.ToString();
        input.onInputChanged += OnCountChange;
        avatar2D.resourceName = itemCode.ToString();
    }

    void OnFlowerSend()
    {
        Singleton<ChatManager>.instance.OnXGSendFlowerReq(nickname, itemCode, count);
    }

    void OnCountChange(string text)
    {
        int newText = 1;
        // Empty or non-numeric text counts as 1. With maxCount 10, typing 25 clamps to 10 and the
        // box is rewritten.
        if (string.IsNullOrEmpty(text) || !int.TryParse(text, out newText))
        {
            newText = 1;
        }
        count = Mathf.Clamp(newText, 1, maxCount);

        if (count != newText)
        {
            input.text = count.ToString();
        }
    }
    //减号键按下
    void OnCountMinusPress()
    {
        OnCountMinus();
        // One step happens at once, then repeats every 0.15 s after 0.8 s until the release
        // handler cancels it.
        InvokeRepeating("OnCountMinus", 0.8f, 0.15f);
    }

    //加号键按下
    void OnCountPlusPress()
    {
        OnCountPlus();
        InvokeRepeating("OnCountPlus", 0.8f, 0.15f);
    }

    //减号键松开
    void OnCountMinusRelease()
    {
        CancelInvoke("OnCountMinus");
    }

    //加号键松开
    void OnCountPlusRelease()
    {
        CancelInvoke("OnCountPlus");
    }

    void OnCountMinus()
    {
        count = Mathf.Max(1, count - 1);
        input.text = count.ToString();
    }

    void OnCountPlus()
    {
        count = Mathf.Min(maxCount, count + 1);
        input.text = count.ToString();
    }

}
