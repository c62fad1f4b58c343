/*
 * Shows the battle start popup. When enabled it reads the shared danceData and fills heads, frames
 * and names, red players at even indices and blue players at odd ones. It then registers with
 * PopupMask and waits for its child tweens before deactivating itself, which lets OnDisable remove
 * the mask.
 */
using UnityEngine;
using System.Collections;
using MyJSON;

public class BattleStartUI : MonoBehaviour
{
    [SerializeField]
    private UIPhoto[] m_Heads;

    [SerializeField]
    private UISprite[] m_Headframe;

    [SerializeField]
    private UILabel[] m_Nicknames;

    void OnEnable()
    {
        JsonData danceData = MyJSON.JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        JsonData redTeam = danceData["red_team"];
        JsonData blueTeam = danceData["blue_team"];
        JsonData rolesData = danceData["roles"];

        for (int i = 0; i != redTeam.Count; ++i)
        {
            string nick = redTeam[i].ToString();
            // Team entries absent from roles are skipped, leaving that row's earlier content.
            if (rolesData.ContainsKey(nick))
            {
                JsonData roleData = rolesData[nick];
                m_Heads[i * 2].textureName = roleData["head"].ToString();
                m_Headframe[i * 2].spriteName = roleData["headframe"].ToString();
                m_Nicknames[i * 2].text = roleData["name"].ToString();
            }
        }
        for (int i = 0; i != blueTeam.Count; ++i)
        {
            string nick = blueTeam[i].ToString();
            if (rolesData.ContainsKey(nick))
            {
                JsonData roleData = rolesData[nick];
                m_Heads[i * 2 + 1].textureName = roleData["head"].ToString();
                m_Nicknames[i * 2 + 1].text = roleData["name"].ToString();
                m_Headframe[i * 2 + 1].spriteName = roleData["headframe"].ToString();
            }
        }
        PopupMask.instance.Add(transform, string.Empty);

        UITweener[] tweens = GetComponentsInChildren<UITweener>();
		StartCoroutine(WaitForClose(tweens));
    }

    void OnDisable()
    {
        PopupMask.instance.Remove(transform);
    }

    /// <summary>
    /// Waits for each tween in turn, checking once per frame until it disables itself; tweens that
    /// have already finished are passed at once.
    /// </summary>
    IEnumerator WaitForClose(UITweener[] tweens)
    {
        foreach (var tween in tweens)
        {
            while (tween.enabled)
            {
                yield return 1;
            }
        }
        gameObject.SetActive(false);
    }



}
