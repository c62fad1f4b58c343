/*
 * A keyed attachment collection that adds replacing an entry by int position and clearing every
 * entry.
 */
using UnityEngine;

public class MailAttachDataCollection : DataCollection<MailAttachment, int>
{
    public void UpdateInformation(int index, MailAttachment att)
    {
        _informations[index] = att;
    }
    public void Clear()
    {
        _informations.Clear();
    }
}
