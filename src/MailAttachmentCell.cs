/*
 * Grid cell that shows one attachment of the currently selected mail. Its receiver's content is
 * the attachment's position, and the cell fills the name, the count text and the icon resource
 * name from that attachment.
 */
using UnityEngine;

public class MailAttachmentCell : ResourceCell
{
	[SerializeField] private ResourceLoad	m_Avatar;
	[SerializeField] private UILabel		m_lblName;
	[SerializeField] private UILabel		m_lblCount;

	public override void RefreshValue()
	{
		base.RefreshValue();

		int indexItem = (int)_ResourceGridReadReceiver.content;

		// Relies on MailData's selected id already naming a mail that is in the collection.
		// RefreshMail sets that id before it lists the attachments.
		MailInfo infoMail = DataShortcut.M_MailData.GetMailInfo(DataShortcut.M_MailData.GetSelectId());

        MailAttachment infoAttach = infoMail.GetMailAttachmentInfo(indexItem);

        m_lblName.text = infoAttach.M_ItemName;
        m_lblCount.text = infoAttach.M_Cpunt;
		m_Avatar.resourceName = infoAttach.M_ItemCode.ToString();

	}
}
