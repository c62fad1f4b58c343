/*
 * Holds the player-info preview choice: an item code, a head frame item code and a show flag.
 * DressUpControl sets these before creating the player info view, and Reset returns them to 0 and
 * false.
 */
using UnityEngine;

public class DressUpData : BaseData
{
    bool m_ShowDressUp;
    private int m_personInfo;
    private int m_headFrame;
    public DressUpData()
    { }

    public void SetPersonInfo(int itemCode) {
        m_personInfo = itemCode;
    }
    public int GetPersonInfo() {
        return m_personInfo;
    }

    public void SetHeadFrame(int itemcode) {
        m_headFrame = itemcode;
    }
    public int GetHeadFrame() {
        return m_headFrame;
    }

    public bool GetShowDressUp()
    {
        return m_ShowDressUp;
    }

    public void SetShowDressUp(bool isShow)
    {
        m_ShowDressUp = isShow;
    }

    public void Reset() {
        m_personInfo = 0;
        m_ShowDressUp = false;
        m_headFrame = 0;
    }
}
