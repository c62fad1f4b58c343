/*
 * Connects the banner view to BannerData. It registers the create, open and close events plus
 * BANNER_VIEW_GETBANNER. When the view initialises or that event fires, it pulls the current
 * banner and hands it to the view.
 */
using UnityEngine;

public class BannerControl : BaseViewControl<BannerView>
{

	protected override void OnInit ()
	{
		
	}

	protected override void AddEvent ()
	{
		AddCreateViewEvent (GameEvent.BANNER_VIEW_CREATE);
		AddOpenViewEvent (GameEvent.BANNER_VIEW_OPEN);
		AddCloseViewEvent (GameEvent.BANNER_VIEW_CLOSE);
		
		AddSingleViewEvent (GameEvent.BANNER_VIEW_GETBANNER, GetBanner);
	}


	protected override void OnCreateView (params object[] objs)
	{
		
	}

	protected override void OnInitView (params object[] objs)
	{
		// When acn is null, an error is logged and no banner is taken from the data.
		if (acn == null)
        {
            Singleton<LogManager>.instance.DebugLogError("Banner View Missing!");
        }
        else
        {
            GetBanner();
        }
	}

    protected override void OnUpdate()
    {

    }

	public override void Reset ()
	{
		
	}

    void GetBanner(params object[] objs)
    {
        // Until ClearCurBanner is called, BannerData keeps returning the same banner, so repeated
        // requests show the same content.
        BannerContent _Content = DataShortcut.M_BannerData.GetBanner();
        if (_Content != null)
        {
            acn.GetBannerContent(_Content);
        }
    }
}
