using UnityEngine;

/// <summary>
/// The scene's own yes/no panel (Preload's PanelNotice). A scene opens it and names, with
/// SetFunctionName, the method that OK calls on the target (the scene root); result is -1 while
/// the panel waits, 1 after OK and 0 after Cancel.
/// </summary>
public class NoticeDlg : MonoBehaviour
{
    public static NoticeDlg instance;

    /// <summary>
    /// Receives the confirm call; the scene root that opened the panel.
    /// </summary>
    public GameObject target;

    public int result = -1;

    private string m_FunctionName = string.Empty;

    void OnEnable()
    {
        result = -1;
    }

    public void SetFunctionName(string functionName)
    {
        m_FunctionName = functionName;
    }

    public void OnConfirm()
    {
        result = 1;
        gameObject.SetActive(false);
        if (target != null && !string.IsNullOrEmpty(m_FunctionName))
        {
            target.SendMessage(m_FunctionName, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void OnCancel()
    {
        result = 0;
        gameObject.SetActive(false);
    }
}
