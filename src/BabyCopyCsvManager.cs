/*
 * Holds rows of baby stage data, keyed by an int field. indexerFieldID returns 1 to the base
 * collection.
 */
using UnityEngine;

/// <summary>
/// 副本数据
/// </summary>
public class BabyCopyCsvManager : CollectionSingleton<BabyCopyCsvManager, BabyCopyCsvManager.BabyCopyCsv, int>
{
    #region Override
    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }

	public class BabyCopyCsv
	{
		public int gkcode = 0;
		public string gkname = string.Empty;
		public int lesslv = 0;
		public string rewardkey = string.Empty;
		public int exptimes = 0;
        public int exptime = 0;
        public int expval = 0;
        public int reward1 = 0;
        public int reward2 = 0;
        public string pic = string.Empty;

        public string LockNameLabel
        {
            get
            {
                // Fills the localized unlock template's first placeholder with lesslv; for
                // example, lesslv 10 places 10 into that slot.
                string lockName = string.Format(UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_JIESUO], lesslv);

                return lockName;
            }
        }
	}
    #endregion
}
