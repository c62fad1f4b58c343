/*
 * When the bound UI cell changes to a SocialInformation entry that has a positive user index and
 * its offline-time flag set, raises SOCIAL_GET_OFFLINE_TIME with that user index and server code;
 * any other element is ignored.
 */
using UnityEngine;

public class SocialOffline : MonoBehaviour {

    [SerializeField]
    private UIDataCell m_Cell;

    void Awake()
    {
        m_Cell.ELementChanging += ELementChanging;
    }

    void ELementChanging(object obj)
    {
        SocialInformation information = obj as SocialInformation;
        if (null != information && information.userIndex > 0 && information.M_IsOfflineTime)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_GET_OFFLINE_TIME, information.userIndex, information.M_GSCode);
        }
    }
}
