/*
 * Shows the help sprite named by the game settings and tells those settings the help has finished
 * when the dialog is destroyed.
 */
using UnityEngine;

public class GameHelpDialog : MonoBehaviour
{
    [SerializeField]
    private UISprite m_HelpSprite;

    void Awake()
    {
        m_HelpSprite.spriteName = DataShortcut.M_GetGameSettingData.HelpSpriteName;
    }

    void OnDestroy()
    {
        DataShortcut.M_GetGameSettingData.HelpFinish();
    }
}
