/*
 * Loads every configuration table listed in ConfigTableType from the data folder and hands each
 * table's bytes to the model or manager that reads it. LoadConfigTableData is the entry point. It
 * fills bytesContent in enum order, reading each file named after the lowercased enum entry and
 * passing it through ConfigFileDecoder.decode. It then loads the loading-screen tips separately
 * and calls InitStreamReaders, which walks the same enum range through InitStreamReaderByType and
 * then runs the dance list and dance path processing. Each failure is reported through StateUpdate
 * with the table name.
 */
using UnityEngine;

public class ConfigTableDataMgr : MonoBehaviour
{
    /// <summary>
    /// One byte array per table, indexed by the numeric value of its ConfigTableType entry and
    /// sized by Count. Slots are filled by LoadConfigTableData and read back by
    /// InitStreamReaderByType, so the read loop must finish before any reader is assigned. The Item
    /// case, for instance, reads the Product, Shop and other shop slots that sit later in the
    /// array.
    /// </summary>
    private byte[][] bytesContent = new byte[(int)ConfigTableType.Count][];

    /// <summary>
    /// Each entry names one table: its numeric value is its slot in bytesContent, and its name,
    /// lowercased, is the file name read from the data path, so renaming an entry changes which
    /// file is loaded. A new table has to be added before Count and given a case in
    /// InitStreamReaderByType, or it is read and decoded but never handed to a consumer.
    /// </summary>
    enum ConfigTableType
    {
        /// <summary>
        /// Item is pinned to 0, which is where both loading loops start; every following entry
        /// takes the next value.
        /// </summary>
        Item = 0,
        Product,
        Shop,
        Opt_act,
        Opt_act_rule,
        SongInfo,
        Language,
        Sign_in,
        VIP2,
        Compose,
        Achievement,
        Energy,
        Dance,
        Game_path,
        Global,
        Combo,
        Exp,
        Star,
        Guide,
        Step,
        ScreenTree,
        Casino_zhuanpan_rank,
        Casino_zhuanpan_bonus,
        Task,
        DanceBattle_action,
        Lottery,
        Character_host_action,
        Direct,
        Reward_simple,
        Marry_shop,
        Effect,
        WeddingScene,
        RingInfo,
        IndexTable,
        Mount_Coordinate,
        protocol,
        Charm,
        Error_code,
        DressUp_shop,
        Horse_Card,
        Shop_theme,
        DressUpColor,
        Active_DailyTask,
        Active_DailyReward,
        Active_SeasonStatus,
        Active_Shop,
		Emoji,
		Emoji_pack,		
		Star_Compose,
		Random_name,
		Garden_Flower,
		qte_library,
        blackmarket_shop,
		chip,
        community_channel,
        community_npc,
        community_task,
        community_interaction_shop,
        community_interaction_rules,
        community_droprules,
        community_adventure,
        community_global,
        community_facilities,
        community_toys,
        community_maps,
        exchangeegg_shop,
		Mix_Shop,
        suit,
        Gift_shop,
        FriendsGift_shop,
        FriendsDressUp_shop,
        MahJong_shop,
        Ladder_shop,
        SuperTeam_shop,
        SuperTeamGift_shop,
        Disney_shop,
        ChangeModel_shop,
        Ladder_level,
        Ladder_seasonstatus,
        Ladder_bonus,
        Ladder_task,
        Ladder_unlock,
        Mahjong_channel,
        Mahjong_exchange,
        Friends_mark,
        Identify_code,
        Gift,
        SuperTeam_gift,
        Baby_stage_buy,
        Badge,
        FashionBook_reward,
        OneYear_activity,
        Family_box,
        Avatar_evolve,
        Baby_copy,
        Family_task,
        FriendsGift_info,
        Mahjong_sound,
        Rift_shop,
        Baby_shop,
        /// <summary>
        /// Not a table: its value equals the number of entries above it, so it sizes bytesContent,
        /// both loops stop before it, and no file named after it is read.
        /// </summary>
        Count,
    };


    /// <summary>
    /// Reads, decodes and distributes all tables, and returns true only when every reader
    /// assignment and the dance processing succeed. Any exception raised while reading or decoding
    /// is not caught here and reaches the caller. A failure inside LoadTip is reported but does not
    /// change the return value.
    /// </summary>
    public bool LoadConfigTableData()
    {
        LogManager.instance.DebugLog("LoadConfigTableData" + Time.realtimeSinceStartup);

        // The data path is used as a prefix with nothing inserted before the file name, so it
        // needs to end with a directory separator; for Mount_Coordinate the path read is destDir
        // followed by mount_coordinate.
        string destDir = VersionConfig.GetDataPath();
        Debug.LogError(destDir);

        // Walks every entry from Item up to but not including Count, so slot i holds the file for
        // the entry whose value is i.
        for (int i = (int)ConfigTableDataMgr.ConfigTableType.Item; i < (int)ConfigTableType.Count; i++)
        {
            Debug.LogError(((ConfigTableType)i).ToString());
            bytesContent[i] = WebFileUtil.ReadBytesFromFile(destDir + ((ConfigTableType)i).ToString().ToLower());
            // decode is given the array itself and any return value is ignored; the same array
            // object stored in bytesContent is what later goes to the consumers.
            ConfigFileDecoder.decode(bytesContent[i]);

        }

        // Tips come from their own file outside the enum and take no slot in bytesContent; they
        // are loaded before the readers are assigned.
        LoadTip(destDir);
        // The method's result is whatever InitStreamReaders reports.
        return InitStreamReaders();
    }

    /// <summary>
    /// Reads the tips file, decodes it, parses it with TipsText and copies each tip into
    /// GameMainControl's tip table keyed by its id. An exception from any of these steps lands in
    /// the catch block, which reports the Tip table as failed but lets loading continue.
    /// </summary>
    private void LoadTip(string dir)
    {
        try
        {
            TipsText tip = new TipsText();
            // Lowercasing keeps this name in the same form as the enum-based file names, so the
            // path ends in loading_tips.
            byte[] f = WebFileUtil.ReadBytesFromFile(dir + "Loading_tips".ToLower());
            ConfigFileDecoder.decode(f);
            tip.importCSVStreamReader(f);
            // The loading screen shows these tips from GameMainControl.
            foreach (TipsText.Tip t in tip.tips)
            {
                GameMainControl.instance.M_DiscreteTips[t.id] = t.text;
            }
        }
        catch
        {
            // The message suffix is a colon followed by a table label, the same format
            // InitStreamReaders uses with enum names.
            string s = "Tip";
            StateUpdate.instance.UpdateErrorMsg(Flow.ConfigTabelUpdate, ErrorCode.ConfigTabelError, ":" + s);
        }
    }

    /// <summary>
    /// Assigns the stored bytes for one table to the reader property of its consumer, chosen by the
    /// enum value of index. It returns false only from the Item case when one of its assignments
    /// throws. Other cases let exceptions propagate to InitStreamReaders, which reports them using
    /// the index.
    /// </summary>
    bool InitStreamReaderByType(int index)
    {
        ConfigTableType type = (ConfigTableType)index;

        switch (type)
        {
            case ConfigTableType.IndexTable:
                IndexTableModel.instance.streamReader = bytesContent[(int)ConfigTableType.IndexTable];
                break;
            // Item also assigns all shop tables, whose own enum entries have no case and fall to
            // default when their index comes up. Because these slots lie later in the array, this
            // relies on every file having been read before InitStreamReaders starts.
            case ConfigTableType.Item:
                // configType is advanced before each assignment so that, when one throws, the
                // error message names the table whose assignment failed; for example, an exception
                // while setting DisneyStreamReader reports :Disney_shop.
                ConfigTableType configType = ConfigTableType.Item;
                try
                {
                    ItemInformationManager.instance.streamReader = bytesContent[(int)ConfigTableType.Item];
                    configType = ConfigTableType.Product;
                    ShopInformationManager.instance.ProductStreamReader = bytesContent[(int)ConfigTableType.Product];
                    configType = ConfigTableType.Shop;
                    ShopInformationManager.instance.NormalStreamReader = bytesContent[(int)ConfigTableType.Shop];
                    configType = ConfigTableType.Marry_shop;
                    ShopInformationManager.instance.MarryStreamReader = bytesContent[(int)ConfigTableType.Marry_shop];
                    configType = ConfigTableType.DressUp_shop;
                    ShopInformationManager.instance.DressUpStreamReader = bytesContent[(int)ConfigTableType.DressUp_shop];
                    configType = ConfigTableType.blackmarket_shop;
                    ShopInformationManager.instance.BlackMarketStreamReader = bytesContent[(int)ConfigTableType.blackmarket_shop];
                    configType = ConfigTableType.community_interaction_shop;
                    ShopInformationManager.instance.InteractionShopStreamReader = bytesContent[(int)ConfigTableType.community_interaction_shop];
                    configType = ConfigTableType.exchangeegg_shop;
                    ShopInformationManager.instance.NiuDanShopStreamReader = bytesContent[(int)ConfigTableType.exchangeegg_shop];
                    configType = ConfigTableType.Mix_Shop;
                    ShopInformationManager.instance.ComposeShopStreamReader = bytesContent[(int)ConfigTableType.Mix_Shop];
                    configType = ConfigTableType.Gift_shop;
                    ShopInformationManager.instance.M_GiftStreamReader = bytesContent[(int)ConfigTableType.Gift_shop];
                    configType = ConfigTableType.FriendsGift_shop;
                    ShopInformationManager.instance.FriendsGiftShopStreamReader = bytesContent[(int)ConfigTableType.FriendsGift_shop];
                    configType = ConfigTableType.FriendsDressUp_shop;
                    ShopInformationManager.instance.FriendsDressUpStreamReader = bytesContent[(int)ConfigTableType.FriendsDressUp_shop];
                    configType = ConfigTableType.MahJong_shop;
                    ShopInformationManager.instance.MahJongShopStreamReader = bytesContent[(int)ConfigTableType.MahJong_shop];
                    configType = ConfigTableType.Ladder_shop;
                    ShopInformationManager.instance.LadderStreamReader = bytesContent[(int)ConfigTableType.Ladder_shop];
                    configType = ConfigTableType.SuperTeam_shop;
                    ShopInformationManager.instance.SuperTeamStreamReader = bytesContent[(int)ConfigTableType.SuperTeam_shop];
                    configType = ConfigTableType.SuperTeamGift_shop;
                    ShopInformationManager.instance.SuperTeamGiftStreamReader = bytesContent[(int)ConfigTableType.SuperTeamGift_shop];
                    configType = ConfigTableType.Disney_shop;
                    ShopInformationManager.instance.DisneyStreamReader = bytesContent[(int)ConfigTableType.Disney_shop];
                    configType = ConfigTableType.ChangeModel_shop;
                    ShopInformationManager.instance.BianShenStreamReader = bytesContent[(int)ConfigTableType.ChangeModel_shop];
                    configType = ConfigTableType.Rift_shop;
                    ShopInformationManager.instance.RiftStreamReader = bytesContent[(int)ConfigTableType.Rift_shop];
				}
                catch
                {
                    StateUpdate.instance.UpdateErrorMsg(Flow.ConfigTabelUpdate, ErrorCode.ConfigTabelError, ":" + configType.ToString());
                    // This branch has already reported the failure, so InitStreamReaders only
                    // stops on this false without a second message.
                    return false;
                }
                break;
            case ConfigTableType.Opt_act:
                // ActSort is called straight after the assignment, so it works on the table just
                // set.
                ActivityInfoTable.instance.streamReader = bytesContent[index];
                ActivityInfoTable.instance.ActSort();
                break;
            case ConfigTableType.Opt_act_rule:
                ActivityTaskTable.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.SongInfo:
                MusicInfoManager.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Sign_in:
                DailySignModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.VIP2:
                VipRechargeModel.instance.streamReader = bytesContent[index];
                break;
			case ConfigTableType.Compose:
				ComposeInformationModel.instance.streamReader = bytesContent[index];
				break;
			case ConfigTableType.Achievement:
				// (int)type equals index here, since type was cast from index, so this reads the
				// same slot as the other cases.
				AchieveInformationManager.instance.streamReader = bytesContent[(int)type];
				break;
			case ConfigTableType.Energy:
				EnergyInfoManager.instance.streamReader = bytesContent[index];
				break;
			case ConfigTableType.Dance:
				DanceListManager.instance.streamReader = bytesContent[index];
				break;
			case ConfigTableType.Game_path:
				DancePathManager.instance.streamReader = bytesContent[index];
				break;
			case ConfigTableType.Language:
				UserMgr.getInstance.DSLanguageStream = bytesContent[index];
				break;
			case ConfigTableType.Global:
				// SetCheckMsgInterval reads CoverDesapperTime from GlobalManager, so it has to
				// come after this assignment; the two InitMotionPrior calls also run only once
				// this table has been set.
				GlobalManager.instance.streamReader = bytesContent[index];
				AvatarUtil.InitMotionPrior();
                MJHandAvatarUtil.InitMotionPrior();
				GameMainControl.instance.SetCheckMsgInterval(GlobalManager.instance.CoverDesapperTime);
				break;
			case ConfigTableType.Combo:
				ComboScoreManager.instance.streamReader = bytesContent[index];
				break;
			case ConfigTableType.Exp:
				ExpMangager.instance.streamReader = bytesContent[index];
				break;
            case ConfigTableType.Star:
				StarLevelManager.instance.streamReader = bytesContent[index];
				break;
            case ConfigTableType.Guide:
                GuideCsvManager.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Step:
                StepCsvManager.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.ScreenTree:
                ScreenTreeCsvManager.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Casino_zhuanpan_rank:
                StateCasinoRankPrizeCSVModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Casino_zhuanpan_bonus:
                StateCasinoBonusCSVModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Task:
                TaskInfomationManager.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.DanceBattle_action:
                DanceBattleCSVManager.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Lottery:
                NiuDanContainsTable.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Character_host_action:
				CharactorHostActionModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Direct:
                DirectModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Reward_simple:
                RewardSimpleCSVModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Effect:
                EffectInfoModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.WeddingScene:
                WeddingSceneModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.RingInfo:
                RingModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Mount_Coordinate:
                AchieveMountCoordinate.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.protocol:
                ProtocolModel.instance.streamReader = bytesContent[index];
			    break;
			case ConfigTableType.Charm:
				CharmTableData.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Error_code:
                ErrorCodeModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Horse_Card:
                HorseCardModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Shop_theme:
                ShopTitleModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.DressUpColor:
                DressUpColorModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Active_DailyTask:
                ActiveTaskModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Active_DailyReward:
                DailyActiveRewardModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Active_SeasonStatus:
                ActiveShopSeasonModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Active_Shop:
                ActiveShopModel.instance.streamReader = bytesContent[index];
                break;
			case ConfigTableType.Emoji:
				ChatEmojiModel.instance.streamReader = bytesContent[index];
				break;
			case ConfigTableType.Emoji_pack:
				ChatEmojiPackModel.instance.streamReader = bytesContent[index];
				break;
			case ConfigTableType.Star_Compose:
				StarComposeModel.instance.streamReader = bytesContent[index];
				break;
			case ConfigTableType.Random_name:
				RandomNameModel.instance.streamReader = bytesContent[index];
				break;
			case ConfigTableType.qte_library:
				QTELibraryMode.instance.streamReader = bytesContent[index];
				break;
			case ConfigTableType.Garden_Flower:
				GarderFlowerModel.instance.streamReader = bytesContent[index];
				break;
			case ConfigTableType.chip:
				FragmentComposeModle.instance.streamReader = bytesContent[index];
				break;
            case ConfigTableType.community_task:
                InterActiveTaskModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.community_npc:
                CommunityNPCModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.community_interaction_rules:
                ActionCardRulesModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.community_droprules:
                InteractionDropBoxRulesModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.community_adventure:
                InteractionAdventureModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.community_global:
                CommunityGlobalManager.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.community_facilities:
                InteractionFacilitiesModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.community_toys:
                InteractionToysModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.community_channel:
                CommunityChannelModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.community_maps:
                CommunityMenuModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.suit:
                SuiModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Ladder_level:
                LadderCSVLevel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Ladder_seasonstatus:
                LadderCSVSeasonStatus.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Ladder_bonus:
                LadderCSVBonus.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Ladder_task:
                LadderTaskModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Ladder_unlock:
                LadderUnlockModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Mahjong_channel:
                MahjongChannelModle.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Mahjong_exchange:
                MahjongExChangeMode.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Friends_mark:
                FriendsMarkModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Identify_code:
                IdentifyCodeKeyMgr.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Gift:
                GiftModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.SuperTeam_gift:
                SuperTeamGiftModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Baby_stage_buy:
                BabyStageBuyModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Badge:
                BadgeCSVData.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.FashionBook_reward:
                FashionBookRewardModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.OneYear_activity:
                OneYearActivityPanelModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Family_box:
                Family_boxCSVModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Avatar_evolve:
                AvatarEvolveModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Baby_copy:
                BabyCopyCsvManager.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Family_task:
                FamilyTaskManager.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.FriendsGift_info:
                FriendsGiftInfoModel.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Mahjong_sound:
                MahjongSoundManager.instance.streamReader = bytesContent[index];
                break;
            case ConfigTableType.Baby_shop:
                BabyShopModel.instance.streamReader = bytesContent[index];
                break;
            // Reached by the shop entries already assigned in the Item case and by any entry added
            // to the enum without a case; they are skipped and count as success.
            default:
                break;

        }

        return true;
    }

    /// <summary>
    /// Runs in two phases. First every reader is assigned in enum order, stopping at the first
    /// failure; then the dance list and dance path data are processed. The second phase comes last
    /// because DanceListManager and DancePathManager must already hold the Dance and Game_path
    /// tables before their processData runs.
    /// </summary>
    private bool InitStreamReaders()
    {
        int maxFlagType = (int)ConfigTableType.Count;
        int index = (int)ConfigTableType.Item;
        try
        {
            while (index < maxFlagType)
            {
                // index is incremented as part of the call, so inside the catch block it is
                // already one past the table that was being set.
                if (!InitStreamReaderByType(index++))
                {
                    // The failing case has already reported its error, so this only stops the
                    // loop.
                    return false;
                }
            }
        }
        catch (System.Exception e)
        {
            LogManager.instance.DebugLogException(e);
            // Subtracting one recovers the failing table: if SongInfo (value 5) throws, index has
            // become 6 and the report names SongInfo.
            ConfigTableType type = (ConfigTableType)(index - 1);
            StateUpdate.instance.UpdateErrorMsg(Flow.ConfigTabelUpdate, ErrorCode.ConfigTabelError, ":" + type.ToString());
            return false;
        }

		// Records which processData call is running so the catch block can name it in the error
		// message.
		string configType = string.Empty;
		try
        {
			configType = "DanceListManager";
            DanceListManager.instance.processData();
			configType = "DancePathManager";
            DancePathManager.instance.processData();

        }
        catch 
        {
            StateUpdate.instance.UpdateErrorMsg(Flow.ConfigTabelUpdate, ErrorCode.ConfigTabelError, ":" + configType);
            return false;
        }

        return true;
    }
}
