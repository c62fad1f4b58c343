/*
 * Mail collection keyed by mail id, with a settable selected index.
 */
using UnityEngine;

public class MailDataCollection : DataCollection<MailInfo, int>
{
	public override int selectIndex { set; get; }
    public MailDataCollection()
    {
    }
}
