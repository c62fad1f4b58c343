/*
 * Runs a three-entry dropdown for choosing the revert-mode diff. Slot 0 always shows the current
 * diff and slots 1 and 2 show the rest. Clicking an entry toggles the list; closing it by a click
 * takes the clicked slot's diff, notifies diffSelect, and the choice is written to a text file on
 * destroy.
 */
using UnityEngine;

/// <summary>
/// 舞种回退
/// </summary>
public class PanelRevertMode : MonoBehaviour
{
    public UnityEngine.GameObject[] revertGameObject = new GameObject[3];
    public UISprite[] pngList = new UISprite[3];
    public UISprite[] iconList = new UISprite[3];
    public UISprite[] bg = new UISprite[3];
    public UISprite direct;
    /// <summary>
    /// numList maps each UI slot to the diff it shows, while tempList is the fixed set 0, 1, 2 used
    /// to rebuild it.
    /// </summary>
    private int[] numList = { 0, 1, 2 };
    private int[] tempList = { 0, 1, 2 };
    private byte getRevertDiff;
    private bool isShow = false;

    private void Awake()
    {
        InitializeSHow();
    }

    private void OnDestroy()
    {
        TxtFileHelper.Write(TxtFileHelper.TxtFileEnum.revertDiff, DataShortcut.M_DanceData.M_RevertModeDiff.ToString());
        TxtFileHelper.Save();
    }

    /// <summary>
    /// 选择当前回退舞
    /// 将选择的gameOject更换成当前
    /// </summary>
    /// <param name="clockObject"></param>
    public void selectDialog(GameObject clockObject)
    {
        Singleton<LogManager>.instance.DebugLog("clockObject.name " + clockObject.name);

        // The tween plays with the state from before the toggle below.
        revertGameObject[0].GetComponent<UIButtonTween>().Play(isShow);

        isShow = !isShow;
        int oldIndex = 0;

        // If the clicked object is not one of the slots, oldIndex stays 0 and the current diff is
        // reselected.
        if (!isShow)
        {
            for (int i = 0; i < revertGameObject.Length; i++)
            {
                if (clockObject == revertGameObject[i])
                {
                    oldIndex = i;
                    break;
                }
            }
            DataShortcut.M_DanceData.SetRevertModeDiff((byte)numList[oldIndex]);
            ShowContent(0, DataShortcut.M_DanceData.M_RevertModeDiff);
            SendSelectMessage(DataShortcut.M_DanceData.M_RevertModeDiff);
            direct.gameObject.SetActive(true);
        }
        else
        {
            direct.gameObject.SetActive(false);
            InitializeSHow();
        }
    }

    /// <summary>
    /// 将选择的回退情景的diff传送回ChatRevertManager中
    /// </summary>
    /// <param name="diff"></param>
    void SendSelectMessage(int diff)
    {
        if (diffSelect != null)
        {
            diffSelect(diff);
        }
    }

    public delegate void SelectEvent(int diff);
    public SelectEvent diffSelect;

    /// <summary>
    /// 对显示的数据进行排序
    /// </summary>
    void InitializeSHow()
    {
        // With current diff 1, diffs 0 and 2 go to slots 1 and 2, slot 0 gets 1, and numList
        // becomes {1, 0, 2}.
        int i = 1;
        for (byte t = 0; t < tempList.Length; t++)
        {
            if (DataShortcut.M_DanceData.M_RevertModeDiff != tempList[t])
            {
                ShowContent(i, tempList[t]);
                numList[i] = tempList[t];
                i++;
            }
        }

        ShowContent(0, DataShortcut.M_DanceData.M_RevertModeDiff);
        numList[0] = DataShortcut.M_DanceData.M_RevertModeDiff;
    }

    /// <summary>
    /// 将对应的ui变成对应的舞情景内容
    /// </summary>
    /// <param name="uiIndex"></param>
    /// <param name="numIndex"></param> 
    public void ShowContent(int uiIndex, int numIndex)
    {
        iconList[uiIndex].gameObject.SetActive(true);
        iconList[uiIndex].spriteName = "revert" + numIndex;
        pngList[uiIndex].spriteName = "word" + numIndex;
        bg[uiIndex].spriteName = "bt_"+numIndex;
       
    }

    /// <summary>
    /// 获取当前显示回退舞面板上的舞种
    /// </summary>
    /// <returns></returns>
    public int GetShowRevertDiff()
    {
        // Substring(6) skips the "revert" prefix set in ShowContent, so revert2 gives 2.
        return int.Parse(iconList[0].spriteName.Substring(6));
    }
}
