/*
 * Exposes configured global settings as typed, read-only members, each backed by one string key in
 * the inherited `_informations` collection of `GlobalData` entries. A getter checks whether its
 * key is present and, if so, reads `.value`. It then parses that value as int, float, byte or
 * long, compares it to produce a bool, or splits it into an array; otherwise it returns a
 * hard-coded default. Nothing is cached except the ignore-message list, so every read reflects
 * what the collection holds at that moment and repeats the lookup and parse. Integer parses throw
 * on malformed text, while float parses use `InvariantCulture`. A few members sum other settings,
 * build keys from an index, or fall back to another singleton or an environment variable.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;

/// <summary>
/// Singleton over a string-keyed collection of `GlobalData`; the base type supplies `_informations`
/// and the key type, and this class only adds accessors on top of it plus the `indexerFieldID`
/// override.
/// </summary>
public class GlobalManager : CollectionSingleton<GlobalManager, GlobalManager.GlobalData, string>
{
    #region Global Arguments Load As Defined
    /// <summary>
    /// Returns the integer under `COVER_DISAPPEAR_TIME`, or 0 when absent. A present but
    /// non-numeric value makes `int.Parse` throw `FormatException` on every read, and one outside
    /// the int range throws `OverflowException`, because nothing here catches either.
    /// </summary>
    public int CoverDesapperTime
    {
        get
        {
            // The presence test is what turns a missing key into the default; reading the indexer
            // first would not give a default value.
            if (_informations.ContainsKey("COVER_DISAPPEAR_TIME"))
            {
                return int.Parse(_informations["COVER_DISAPPEAR_TIME"].value);
            }
            return 0;
        }
    }

    //酒馆随机歌曲个数
    public int musicRandomLimit
    {
        // Falls back to 20 when `music_random_limit` is missing; the value is looked up and
        // reparsed on each access, so a caller reading it inside a loop repeats that work every
        // iteration.
        get
        {
            if (_informations.ContainsKey("music_random_limit"))
            {
                return int.Parse(_informations["music_random_limit"].value);
            }
            return 20;
        }
    }

    //字体是否需要进行动态替换
    public bool fontSync
    {
        // Only a parsed value of exactly 1 gives true, so 0, 2 or -1 all read as false, while an
        // absent key gives true, the opposite of most flags in this class.
        get
        {
            if (_informations.ContainsKey("sync_font"))
            {
                return int.Parse(_informations["sync_font"].value) == 1;
            }
            return true;
        }
    }

    //是否还在开闸场景等待
    public bool waitingOpen
    {
        // Follows the same rule as `fontSync` for the `show_loading` key: absent means true, and
        // present means true only for 1.
        get 
        {            
            if (_informations.ContainsKey("show_loading"))
            {
                return int.Parse(_informations["show_loading"].value) == 1;
            }
            return true;
        }
    }

    /// <summary>
    /// Lazily filled backing list for `ignoreMessage`; it is handed out by reference, so any caller
    /// that adds or removes items changes what every later reader sees.
    /// </summary>
    private List<int> _ignoreMessage = new List<int>();
    public List<int> ignoreMessage
    {
        get {
            // The list is filled only while it is empty, so after the first successful fill later
            // changes to `ignore_message` are not picked up; if no entry parses, the lookup and
            // split run again on every read.
            if (_ignoreMessage.Count == 0 && _informations.ContainsKey("ignore_message"))
            {
                // Entries are separated by semicolons and trimmed. For example, "101; 205;x;" adds
                // 101 and 205, while "x" and the trailing empty entry fail `TryParse` and are
                // skipped. Malformed items therefore never throw here, unlike the `int.Parse`
                // getters.
                foreach(string item in _informations["ignore_message"].value.Split(';'))
                {
                    int message;
                    if(int.TryParse(item.Trim(), out message))
                    {
                        _ignoreMessage.Add(message);
                    }
                }
            }
            return _ignoreMessage;
        }
    }

    public bool cameraAllowMultiTouch
    {
        get
        {
            // The default is 1, which maps to false; only a configured 0 makes this true, so the
            // bool is the inverse of the stored number.
            int value = 1;
            if(_informations.ContainsKey("touch_control"))
            {
                value = int.Parse(_informations["touch_control"].value);
            }
            
            return value == 0;
        }
    }

    /// <summary>
    /// 球队加油的动作
    /// </summary>
    public string clubCheerMotion
    {
        // Returns the raw string without validation; a configured empty string is returned as is
        // rather than replaced by the default motion name.
        get
        {
            if(_informations.ContainsKey("club_cheer_motion"))
            {
                return _informations["club_cheer_motion"].value;
            }
            return "huanhu";
        }
    }

    /// <summary>
    /// 横竖拍的点数
    /// </summary>
    public int clubMissPoint
    {
        // Five point values for the hit grades start here. Each reads its own key, so overriding
        // one does not shift the others.
        get
        {
            if (_informations.ContainsKey("club_miss_point"))
            {
                return int.Parse(_informations["club_miss_point"].value);
            }
            return 0;
        }
    }

    public int clubBadPoint
    {
        // Defaults continue the sequence started by `clubMissPoint`: with no keys configured, miss
        // 0, bad 1, cool 2, great 3 and prefect 4.
        get
        {
            if (_informations.ContainsKey("club_bad_point"))
            {
                return int.Parse(_informations["club_bad_point"].value);
            }
            return 1;
        }
    }

    public int clubCoolPoint
    {
        // Default 2; like the other grade values it is an integer, so a table value such as "2.5"
        // throws instead of rounding.
        get
        {
            if (_informations.ContainsKey("club_cool_point"))
            {
                return int.Parse(_informations["club_cool_point"].value);
            }
            return 2;
        }
    }

    public int clubGreatPoint
    {
        // Default 3 when `club_great_point` is absent.
        get
        {
            if (_informations.ContainsKey("club_great_point"))
            {
                return int.Parse(_informations["club_great_point"].value);
            }
            return 3;
        }
    }

    public int clubPrefectPoint
    {
        // Default 4, the highest of the five grade defaults; the key is spelled
        // `club_prefect_point` and the table must match it exactly.
        get
        {
            if (_informations.ContainsKey("club_prefect_point"))
            {
                return int.Parse(_informations["club_prefect_point"].value);
            }
            return 4;
        }
    }

    /// <summary>
    /// >如果对手为地雷时，自己拍击到地雷的扣分倍数
    /// </summary>
    public int clubMineMultiples
    {
        // Default multiplier 2; because it is parsed as an integer, a fractional multiplier such
        // as 1.5 cannot be expressed and would throw.
        get
        {
            if (_informations.ContainsKey("club_mine_multiples"))
            {
                return int.Parse(_informations["club_mine_multiples"].value);
            }
            return 2;
        }
    }

    /// <summary>
    /// 展示拍击节拍数
    /// </summary>
    public int clubShowBeats
    {
        // Default 3 beats when `club_show_beats` is missing.
        get
        {
            if (_informations.ContainsKey("club_show_beats"))
            {
                return int.Parse(_informations["club_show_beats"].value);
            }
            return 3;
        }
    }

    /// <summary>
    /// 择拍阶段的择对节拍数
    /// </summary>
    public int clubChooseBeats
    {
        // One of the four beat counts that `clubOneMatchBeats` adds together; default 1.
        get
        {
            if (_informations.ContainsKey("club_choose_beats"))
            {
                return int.Parse(_informations["club_choose_beats"].value);
            }
            return 1;
        }
    }

    /// <summary>
    /// Default 0, the only one of the four summed beat counts whose fallback is zero.
    /// </summary>
    public int clubChoosePasBeats
    {
        get
        {
            if (_informations.ContainsKey("club_choose_pas_beats"))
            {
                return int.Parse(_informations["club_choose_pas_beats"].value);
            }
            return 0;
        }
    }

    /// <summary>
    /// 择拍阶段的判断节拍数
    /// </summary>
    public int clubApproveBeats
    {
        // Third term of `clubOneMatchBeats`; default 1.
        get
        {
            if (_informations.ContainsKey("club_approve_beats"))
            {
                return int.Parse(_informations["club_approve_beats"].value);
            }
            return 1;
        }
    }

    public int clubApprovePasBeats
    {
        // Fourth term of `clubOneMatchBeats`; default 1.
        get
        {
            if (_informations.ContainsKey("club_approve_pas_beats"))
            {
                return int.Parse(_informations["club_approve_pas_beats"].value);
            }
            return 1;
        }
    }

    public int clubOneMatchBeats
    {
        // Recomputed from the four beat settings on every read, so it has no key of its own and
        // cannot drift from them. With all defaults it is 1 + 0 + 1 + 1 = 3; setting
        // `club_choose_beats` to 2 alone makes it 4. Each term does its own lookup and parse, so
        // any one malformed key makes this throw too.
        get
        {
            return clubChooseBeats + clubChoosePasBeats + clubApproveBeats + clubApprovePasBeats;            
        }
    }

    /// <summary>
    /// 比赛结果展示的节拍数
    /// </summary>
    public int clubMatchResultBeats
    {
        // Default 1 beat for the result display.
        get
        {
            if (_informations.ContainsKey("club_match_result_beats"))
            {
                return int.Parse(_informations["club_match_result_beats"].value);
            }
            return 1;
        }
    }
    /// <summary>
    /// 冠军增加的爱心数量
    /// </summary>
    public int clubMatchAddHearts
    {
        // Default 1 heart when `club_match_add_hearts` is absent.
        get
        {
            if (_informations.ContainsKey("club_match_add_hearts"))
            {
                return int.Parse(_informations["club_match_add_hearts"].value);
            }
            return 1;
        }
    }

    /// <summary>
    /// 可奖励次数
    /// </summary>
    public int clubRewardCount
    {
        // Default 4 when `club_reward_count` is absent.
        get
        {
            if (_informations.ContainsKey("club_reward_count"))
            {
                return int.Parse(_informations["club_reward_count"].value);
            }
            return 4;
        }
    }

    public int wedding_cost
    {
        // Default 58 applies only when `wedding_cost` is missing; a configured value is returned
        // without any range check.
        get
        {
            if (_informations.ContainsKey("wedding_cost"))
            {
                return int.Parse(_informations["wedding_cost"].value);
            }
            return 58;
        }
    }

    public int divorce_cost
    {
        // Default 298; read independently of `wedding_cost`, so the two costs are never compared
        // here.
        get
        {
            if (_informations.ContainsKey("divorce_cost"))
            {
                return int.Parse(_informations["divorce_cost"].value);
            }
            return 298;
        }
    }

    public int commentRewardValue
    {
        // The property name and key differ: this reads `comment_on_reward`, default 200.
        get
        {
            if (_informations.ContainsKey("comment_on_reward"))
            {
                return int.Parse(_informations["comment_on_reward"].value);
            }
            return 200;
        }
    }

    public int commentLevelValue
    {
        // Reads `comment_on_level`, default 10.
        get
        {
            if (_informations.ContainsKey("comment_on_level"))
            {
                return int.Parse(_informations["comment_on_level"].value);
            }
            return 10;            
        }
    }

    public int babystagealldaytimes
    {
        // Reads `bbstage_day_exp_times`, default 10.
        get
        {
            if (_informations.ContainsKey("bbstage_day_exp_times"))
            {
                return int.Parse(_informations["bbstage_day_exp_times"].value);
            }
            return 10;            
        }
    }

    public float preLoadDurationTimes
    {
        // Parsed with `InvariantCulture`, so "0.5" means one half even on a device whose locale
        // uses a comma as decimal separator; the table must therefore use a dot, and "0,5" throws.
        get
        {
            if (_informations.ContainsKey("preLoad_duration_times"))
            {
                return float.Parse(_informations["preLoad_duration_times"].value, CultureInfo.InvariantCulture);
            }
            return 0.5f;
        }
    }

    public float preLoadForwaitTimes
    {
        // Same invariant float parse as `preLoadDurationTimes`, with its own key and the same 0.5
        // default.
        get
        {
            if (_informations.ContainsKey("preLoad_forwait_times"))
            {
                return float.Parse(_informations["preLoad_forwait_times"].value, CultureInfo.InvariantCulture);
            }
            return 0.5f;
        }
    }



    //右下角角标是否全帧刷新
    public bool alwaysFrameUpdateBadge
    {
        // The default is 0, so the flag is false unless the key holds exactly 1.
        get
        {
            int value = 0;
            if (_informations.ContainsKey("always_frame_update_badge"))
            {
                value = int.Parse(_informations["always_frame_update_badge"].value);
            }
            return value == 1;
        }
    }

    public string getRingCost(int idx)
    {
        // Shifts the zero-based `idx` to a one-based key: `idx` 0 reads `ringcost_1` and `idx` 2
        // reads `ringcost_3`. The cost is returned as unparsed text, and `string.Empty` marks a
        // missing key, so callers must handle an empty string rather than a number.
        string keyName = string.Format("ringcost_{0}", (idx + 1));
        
        if (_informations.ContainsKey(keyName))
        {
            return _informations[keyName].value;
        }
        return string.Empty;
    }

    /// <summary>
    /// 三段反弹力倍数
    /// </summary>
    public float getAntibond(int idx)
    {
        // Unlike `getRingCost`, the index is used unshifted, so `idx` 0 reads `antibond_0`.
        string keyName = string.Format("antibond_{0}", idx);
        if (_informations.ContainsKey(keyName))
        {
            return float.Parse(_informations[keyName].value, CultureInfo.InvariantCulture);
        }
        // A missing key yields 0, which a caller cannot distinguish from a configured zero
        // multiplier.
        return 0;
    }

    /// <summary>
    /// 在所有Tween中是否屏蔽UI消息
    /// </summary>
    public bool isShieldUIEventWhenTween
    {
        get {
            // Starts at 0 so the flag is false when `is_shield_uievent_when_tween` is absent; only
            // exactly 1 turns it on.
            int value = 0;
            if (_informations.ContainsKey("is_shield_uievent_when_tween"))
            {
                value = int.Parse(_informations["is_shield_uievent_when_tween"].value);
            }
            return value == 1;
        }
    }

    public int babyChangeNamePrice
    {
        get
        {
            // Seeds 50 and overwrites it only when `baby_nameprice` exists, which has the same
            // effect as the early-return style used elsewhere.
            int value = 50;
            if (_informations.ContainsKey("baby_nameprice"))
            {
                value = int.Parse(_informations["baby_nameprice"].value);
            }
            return value;
        }
    }

    public int babyMaxLevel
    {
        get
        {
            // Default level cap 40 when `baby_Max_Level` is missing; the key lookup is
            // case-sensitive if the collection compares keys that way, so the capital letters must
            // match the table.
            int value = 40;
            if (_informations.ContainsKey("baby_Max_Level"))
            {
                value = int.Parse(_informations["baby_Max_Level"].value);
            }
            return value;
        }
    }

    public int commonTableTimes
    {
        get
        {
            // Reads the key `Casino_zhuanpan_open` despite the property name; default 8888.
            int value = 8888;
            if (_informations.ContainsKey("Casino_zhuanpan_open"))
            {
                value = int.Parse(_informations["Casino_zhuanpan_open"].value);
            }
            return value;
        }
    }

    public int goldTableTimes
    {
        get
        {
            // Reads `Casino_zhuanpan_close`; default 9999, read independently of
            // `commonTableTimes`.
            int value = 9999;
            if (_informations.ContainsKey("Casino_zhuanpan_close"))
            {
                value = int.Parse(_informations["Casino_zhuanpan_close"].value);
            }
            return value;
        }
    }

    public string systemChatTextColor
    {
        get
        {
            // Colors are six hex digits without a leading #, e.g. "FF0000". Configured text is
            // passed through unvalidated, so whatever format the table holds reaches the caller.
            string value = "FF0000";
            if (_informations.ContainsKey("system_chat_text_color"))
            {
                value = _informations["system_chat_text_color"].value;
            }

            return value;
        }
    }

    public string M_RoomChatTextColor
    {
        get
        {
            // Same pattern as `systemChatTextColor`, keyed by `room_chat_text_color`.
            string value = "16008A";
            if (_informations.ContainsKey("room_chat_text_color"))
            {
                value = _informations["room_chat_text_color"].value;
            }
            return value;
        }
    }

    public string M_PrivateChatTextColor
    {
        get
        {
            // Same pattern, keyed by `private_chat_text_color`.
            string value = "BCFF00";
            if (_informations.ContainsKey("private_chat_text_color"))
            {
                value = _informations["private_chat_text_color"].value;
            }
            return value;
        }
    }

    public string M_FamilyChatTextColor
    {
        get
        {
            // Same pattern, keyed by `family_chat_text_color`.
            string value = "FFAE00";
            if (_informations.ContainsKey("family_chat_text_color"))
            {
                value = _informations["family_chat_text_color"].value;
            }
            return value;
        }
    }

    public string M_GsChatTextColor
    {
        get
        {
            // Keyed by `gs_chat_text_color`; its default is the same hex string as the system chat
            // color.
            string value = "FF0000";
            if (_informations.ContainsKey("gs_chat_text_color"))
            {
                value = _informations["gs_chat_text_color"].value;
            }
            return value;
        }
    }

    public string speakerChatBoardTextColor
    {
        get
        {
            // Speaker and normal chat board colors share the default "00FF00" but read separate
            // keys, so either can be changed alone.
            string value = "00FF00";
            if (_informations.ContainsKey("speaker_chat_board_text_color"))
            {
                value = _informations["speaker_chat_board_text_color"].value;
            }
            return value;
        }
    }

    public string normalChatBoardTextColor
    {
        get
        {
            // Separate key from `speakerChatBoardTextColor` with the same fallback.
            string value = "00FF00";
            if (_informations.ContainsKey("normal_chat_board_text_color"))
            {
                value = _informations["normal_chat_board_text_color"].value;
            }
            return value;
        }
    }

    public string chatFamilyFirstColor
    {
        get
        {
            // Keyed by `chat_family_first_color`; default "FFFF00".
            string value = "FFFF00";
            if (_informations.ContainsKey("chat_family_first_color"))
            {
                value = _informations["chat_family_first_color"].value;
            }
            return value;
        }
    }

    public int privateChatLimitLevel
    {
        get
        {
            // Default 0 when `private_chat_level_limit` is absent.
            int value = 0;
            if (_informations.ContainsKey("private_chat_level_limit"))
            {
                value = int.Parse(_informations["private_chat_level_limit"].value);
            }
            return value;
        }
    }

    public int opposite_notes_open
    {
        get
        {
            // Despite the name, this is an integer with default 10, not a bool.
            int value = 10;
            if (_informations.ContainsKey("opposite_notes_open"))
            {
                value = int.Parse(_informations["opposite_notes_open"].value);
            }
            return value;
        }
    }

    public int padResolutionWidth
    {
        get
        {
            // Width and height fall back independently. Configuring only one of them pairs a table
            // value with the other default; with both defaults the ratio is 2732 / 2048 ≈ 1.33.
            int value = 2732;
            if (_informations.ContainsKey("pad_resolution_width"))
            {
                value = int.Parse(_informations["pad_resolution_width"].value);
            }
            return value;
        }
    }

    public int padResolutionHeight
    {
        get
        {
            // Default 2048, paired with `padResolutionWidth`.
            int value = 2048;
            if (_informations.ContainsKey("pad_resolution_height"))
            {
                value = int.Parse(_informations["pad_resolution_height"].value);
            }
            return value;
        }
    }

    public string padDialog
    {
        get
        {
            // A resource path string returned as is; the default is the path shown, and a
            // configured value replaces it entirely.
            string value = "DialogPrefabs/Chat/ChatDialog/ChatDialog";
            if (_informations.ContainsKey("pad_dialog"))
            {
                value = _informations["pad_dialog"].value;
            }
            return value;
        }
    }

    public float babytreeQuickfinishParam1
    {
        get
        {
            // The three quick-finish parameters are independent floats parsed with
            // `InvariantCulture`; defaults are 1, 300 and 2.
            float value = 1f;
            if (_informations.ContainsKey("babytree_quickfinish_param_1"))
            {
                value = float.Parse(_informations["babytree_quickfinish_param_1"].value, CultureInfo.InvariantCulture);
            }
            return value;
        }
    }

    public float babytreeQuickfinishParam2
    {
        get
        {
            // Second quick-finish parameter, default 300.
            float value = 300f;
            if (_informations.ContainsKey("babytree_quickfinish_param_2"))
            {
                value = float.Parse(_informations["babytree_quickfinish_param_2"].value, CultureInfo.InvariantCulture);
            }
            return value;
        }
    }

    public float babytreeQuickfinishParam3
    {
        get
        {
            // Third quick-finish parameter, default 2.
            float value = 2f;
            if (_informations.ContainsKey("babytree_quickfinish_param_3"))
            {
                value = float.Parse(_informations["babytree_quickfinish_param_3"].value, CultureInfo.InvariantCulture);
            }
            return value;
        }
    }

    public int casinoZhuanpanPrice
    {
        get
        {
            // Default 888 when `Casino_zhuanpan_price` is missing.
            int value = 888;
            if (_informations.ContainsKey("Casino_zhuanpan_price"))
            {
                value = int.Parse(_informations["Casino_zhuanpan_price"].value);
            }
            return value;
        }
    }

    public int casinoZhuanpanConprice
    {
        get
        {
            // Default 666, read from `Casino_zhuanpan_conprice` separately from the price above.
            int value = 666;
            if (_informations.ContainsKey("Casino_zhuanpan_conprice"))
            {
                value = int.Parse(_informations["Casino_zhuanpan_conprice"].value);
            }
            return value;
        }
    }

    public int baby_reward_times
    {
        get
        {
            // The property is plural but the key is `baby_reward_time`; default 2.
            int value = 2;
            if (_informations.ContainsKey("baby_reward_time"))
            {
                value = int.Parse(_informations["baby_reward_time"].value);
            }
            return value;
        }
    }

    public int baby_reward
    {
        get
        {
            // Default 500 when `baby_reward` is absent.
            int value = 500;
            if (_informations.ContainsKey("baby_reward"))
            {
                value = int.Parse(_informations["baby_reward"].value);
            }
            return value;
        }
    }

    public int dancePodiumTime
    {
        get
        {
            // Default 8 when `dance_podium_time` is missing.
            int value = 8;
            if (_informations.ContainsKey("dance_podium_time"))
            {
                value = int.Parse(_informations["dance_podium_time"].value);
            }
            return value;
        }
    }

    public int danceCompleteTime
    {
        get
        {
            // Default 20; the ladder variant below uses its own key, so the two can differ.
            int value = 20;
            if (_informations.ContainsKey("dance_complete_time"))
            {
                value = int.Parse(_informations["dance_complete_time"].value);
            }
            return value;
        }
    }

    public int danceCompleteTimeLadder
    {
        get
        {
            // Default 20, independent of `danceCompleteTime`.
            int value = 20;
            if (_informations.ContainsKey("dance_complete_time_ladder"))
            {
                value = int.Parse(_informations["dance_complete_time_ladder"].value);
            }
            return value;
        }
    }

    public bool throwExceptionWhenNetworkError
    {
        get
        {
            // Defaults to 1, so this is true unless the key holds something other than exactly 1;
            // for example 2 or 0 both make it false.
            int value = 1;
            if (_informations.ContainsKey("throw_network_err_exception"))
            {
                value = int.Parse(_informations["throw_network_err_exception"].value);
            }
            return value == 1;
        }
    }

    public bool shopShowBaby
    {
        get
        {
            // False unless `shop_show_baby` is exactly 1.
            int value = 0;
            if (_informations.ContainsKey("shop_show_baby"))
            {
                value = int.Parse(_informations["shop_show_baby"].value);
            }
            return value == 1;
        }
    }

    public int DiamondsTime
    {
        get
        {
            // Default 10 when `diamonds_time` is absent.
            int value = 10;
            if (_informations.ContainsKey("diamonds_time"))
            {
                value = int.Parse(_informations["diamonds_time"].value);
            }
            return value;
        }
    }

    public bool CalculagraphLocal
    {
        get
        {
            // False unless `calculagraph_local` is exactly 1.
            int value = 0;
            if (_informations.ContainsKey("calculagraph_local"))
            {
                value = int.Parse(_informations["calculagraph_local"].value);
            }
            return value == 1;
        }
    }

    public int CanPlayStarEftLevelLimit
    {
        get
        {
            // Reads the camel-case key `canPlayStarEftLevelLimit`; default 15.
            int value = 15;
            if (_informations.ContainsKey("canPlayStarEftLevelLimit"))
            {
                value = int.Parse(_informations["canPlayStarEftLevelLimit"].value);
            }
            return value;
        }
    }

    public int sendChatInterval
    {
        get
        {
            // Default 0 when `chat_send_interval` is missing.
            if (_informations.ContainsKey("chat_send_interval"))
            {
                return int.Parse(_informations["chat_send_interval"].value);
            }
            return 0;
        }
    }

    public bool chatClearCacheImmediately
    {
        get
        {
            // False unless `chat_clear_cache_immediately` is exactly 1.
            int value = 0;
            if (_informations.ContainsKey("chat_clear_cache_immediately"))
            {
                value = int.Parse(_informations["chat_clear_cache_immediately"].value);
            }
            return value == 1;
        }
    }

    public int chatClearCacheSwitchSceneLevel
    {
        get
        {
            // Default 0 when the key is missing.
            if (_informations.ContainsKey("chat_clear_cache_switch_scene_level"))
            {
                return int.Parse(_informations["chat_clear_cache_switch_scene_level"].value);
            }
            return 0;
        }
    }

    public int chatTopLimit
    {
        get
        {
            // Default 10000 when `chat_top_limit` is absent.
            if (_informations.ContainsKey("chat_top_limit"))
            {
                return int.Parse(_informations["chat_top_limit"].value);
            }
            return 10000;
        }
    }

    public bool chatIngoreNewline
    {
        get 
        {
            // Starts at 1, so the flag is true when absent; the key is spelled
            // `chat_ingore_newline` and must match exactly.
            int value = 1;
            if (_informations.ContainsKey("chat_ingore_newline"))
            {
                value = int.Parse(_informations["chat_ingore_newline"].value);
            }
            return value == 1;
        }
    }

    public int autoHornLimit
    {
        get
        {
            // Default 20; `autoHornInterval` and `AutoHornMaxCount` read separate keys and are not
            // combined here.
            if (_informations.ContainsKey("auto_horn_limit"))
            {
                return int.Parse(_informations["auto_horn_limit"].value);
            }
            return 20;
        }
    }

    public int autoHornInterval
    {
        get
        {
            // Default 2 when `auto_horn_interval` is missing.
            if (_informations.ContainsKey("auto_horn_interval"))
            {
                return int.Parse(_informations["auto_horn_interval"].value);
            }
            return 2;
        }
    }

    public string defaultMaleAvatatParts
    {
        get
        {
            // Returns the raw semicolon-separated list read by `GetDefaultAvatarParts`, or an
            // empty string when unset.
            if (_informations.ContainsKey("Man_Create_role_clothes"))
                return _informations["Man_Create_role_clothes"].value;
            return string.Empty;
        }
    }

    public string defaultFemaleAvatarParts
    {
        get
        {
            // Female counterpart of the list above, also split by `GetDefaultAvatarParts`.
            if (_informations.ContainsKey("Women_Create_role_clothes"))
                return _informations["Women_Create_role_clothes"].value;
            return string.Empty;
        }
    }

    public bool haveDefaultHand
    {
        get
        {
            // False when absent; when present, only exactly 1 gives true.
            if (_informations.ContainsKey("Create_role_have_hand"))
                return int.Parse(_informations["Create_role_have_hand"].value) == 1;
            return false;
        }
    }

    public int defaultMaleHandPart
    {
        get
        {
            // Default -1 when `Man_Create_role_hand` is missing; it is returned as is, so callers
            // test for -1 rather than relying on this getter to report absence.
            if (_informations.ContainsKey("Man_Create_role_hand"))
                return int.Parse(_informations["Man_Create_role_hand"].value);
            return -1;
        }
    }

    public int defaultFemaleHandPart
    {
        get
        {
            // Default -1, mirroring `defaultMaleHandPart` for the female key.
            if (_informations.ContainsKey("Women_Create_role_hand"))
                return int.Parse(_informations["Women_Create_role_hand"].value);
            return -1;
        }

    }

    public string[] GetDefaultAvatarParts(Gender gender)
    {
        // Takes the female list only for `Gender.FEMALE`, and every other value takes the male
        // list. It reads through `Singleton<GlobalManager>.instance` rather than `this`, so the
        // result comes from that instance. An unset key gives `string.Empty`, and `"".Split(';')`
        // returns a one-element array holding an empty string, not an empty array.
        string[] rtn = (gender == Gender.FEMALE ? Singleton<GlobalManager>.instance.defaultFemaleAvatarParts : Singleton<GlobalManager>.instance.defaultMaleAvatatParts).Split(';');
        return rtn;
    }

    public string MotionPriority
    {
        get
        {
            // Returned as one unparsed string; an empty string stands for an unset key.
            if (_informations.ContainsKey("Avatar_motion_priority"))
            {
                return _informations["Avatar_motion_priority"].value;
            }
            return string.Empty;
        }
    }

    public string MJHandMotionPriority
    {
        get
        {
            // Separate key from `MotionPriority`; the empty-string fallback works the same way.
            if (_informations.ContainsKey("MJHand_Avatar_motion_priority"))
            {
                return _informations["MJHand_Avatar_motion_priority"].value;
            }
            return string.Empty;
        }
    }
    

    public int AutoHornMaxCount
    {
        get
        {
            // Default 0, which differs from the default of 20 for `autoHornLimit`.
            if (_informations.ContainsKey("AutoHornMaxCount"))
            {
                return int.Parse(_informations["AutoHornMaxCount"].value);
            }

            return 0;
        }
    }

    public int Marry_Level
    {
        get
        {
            // Default level 10 when `marry_level` is missing.
            if (_informations.ContainsKey("marry_level"))
            {
                return int.Parse(_informations["marry_level"].value);
            }

            return 10;
        }
    }

    public int Buy_LoveBook_Diamond
    {
        get
        {
            // Default 10 when `buy_lovebook_diamond` is missing.
            if (_informations.ContainsKey("buy_lovebook_diamond"))
            {
                return int.Parse(_informations["buy_lovebook_diamond"].value);
            }

            return 10;
        }
    }
    /// <summary>
    /// 游戏阶级结婚证物品code
    /// </summary>
    public int Lovebook_ItemCode
    {
        get
        {
            // The fallback item code is used only when `lovebook_itemcode` is absent.
            if (_informations.ContainsKey("lovebook_itemcode"))
            {
                return int.Parse(_informations["lovebook_itemcode"].value);
            }

            return 400026;
        }
    }

    public int Ladder_trans
    {
        get
        {
            // The key and property share the name `Ladder_trans`; default 20.
            if (_informations.ContainsKey("Ladder_trans"))
            {
                return int.Parse(_informations["Ladder_trans"].value);
            }

            return 20;
        }
    }

    public int Marry_room_number
    {
        get
        {
            // Default 10 when `marry_room_number` is absent.
            if (_informations.ContainsKey("marry_room_number"))
            {
                return int.Parse(_informations["marry_room_number"].value);
            }

            return 10;
        }
    }

    /// <summary>
    /// 拥有宝宝个数上限
    /// </summary>
    public int Marry_limit_number
    {
        get
        {
            // Default 50 when `marry_limit_number` is missing.
            if (_informations.ContainsKey("marry_limit_number"))
            {
                return int.Parse(_informations["marry_limit_number"].value);
            }

            return 50;
        }
    }

    /// <summary>
    /// 自动购买数量
    /// </summary>
    public int Marry_buy_count
    {
        get
        {
            // Default 10 when `marry_buy_count` is missing.
            if (_informations.ContainsKey("marry_buy_count"))
            {
                return int.Parse(_informations["marry_buy_count"].value);
            }

            return 10;
        }
    }

    /// <summary>
    /// 自动购买钻石数
    /// </summary>
    public int Marry_buy_mcash
    {
        get
        {
            // Default 25 when `marry_buy_mcash` is missing.
            if (_informations.ContainsKey("marry_buy_mcash"))
            {
                return int.Parse(_informations["marry_buy_mcash"].value);
            }

            return 25;
        }
    }

    /// <summary>
    /// 默认Role信息上次访问间隔
    /// </summary>
    public float CacheExpireTime
    {
        get
        {
            // Invariant float parse with a default of 0, so with no key configured the returned
            // interval is zero.
            if (_informations.ContainsKey("CACHE_EXPIRE_TIME"))
            {
                return float.Parse(_informations["CACHE_EXPIRE_TIME"].value, CultureInfo.InvariantCulture);
            }
            return 0;
        }
    }

    public int EffectMaxValue
    {
        get
        {
            // Default 200 when `EffectMaxValue` is absent.
            if (_informations.ContainsKey("EffectMaxValue"))
            {
                return int.Parse(_informations["EffectMaxValue"].value);
            }
            return 200;
        }
    }

    /// <summary>
    /// 纪念币物品code
    /// </summary>
    public int CommemorativeCoinItemCode
    {
        get
        {
            // The fallback item code applies only when `CommemorativeCoinItemCode` is missing.
            if (_informations.ContainsKey("CommemorativeCoinItemCode"))
            {
                return int.Parse(_informations["CommemorativeCoinItemCode"].value);
            }
            return 901002;
        }
    }
    /// <summary>
    /// 每次掉落纪念币的个数
    /// </summary>
    public int CommemorativeCoin
    {
        get
        {
            // Default 20 per drop.
            if (_informations.ContainsKey("CommemorativeCoin"))
            {
                return int.Parse(_informations["CommemorativeCoin"].value);
            }
            return 20;
        }
    }

    public int AntiPluginCheckCount
    {
        get
        {
            // With no key it returns `int.MaxValue`, so a counter compared against it never
            // reaches the limit in practice.
            return _informations.ContainsKey("plug_in_check_times") ? int.Parse(_informations["plug_in_check_times"].value): int.MaxValue;
        }
    }

    public float AntiPluginCheckFactor
    {
        get
        {
            // Invariant float parse; a missing key yields 0.
            return _informations.ContainsKey("plug_in_check_radii") ? float.Parse(_informations["plug_in_check_radii"].value, CultureInfo.InvariantCulture) : 0f;
        }
    }

    public float CasinoPaddingTime
    {
        get
        {
            // Reads the upper-case key `CASINO_ZHUANPAN_PADDING_TIME`; default 1.
            if (_informations.ContainsKey("CASINO_ZHUANPAN_PADDING_TIME"))
            {
                return float.Parse(_informations["CASINO_ZHUANPAN_PADDING_TIME"].value, CultureInfo.InvariantCulture);
            }
            return 1f;
        }
    }

    public bool Activity_Switch
    {
        get
        {
            // The activity, live and long-click flags below all default to false and become true
            // only for exactly 1.
            int value = 0;
            if (_informations.ContainsKey("Activity_Switch"))
            {
                value = int.Parse(_informations["Activity_Switch"].value);
            }

            return value == 1;
        }
    }

    public bool Activity_Init_Show
    {
        get
        {
            // False unless `Activity_Init_Show` is 1.
            int value = 0;
            if (_informations.ContainsKey("Activity_Init_Show"))
            {
                value = int.Parse(_informations["Activity_Init_Show"].value);
            }

            return value == 1;
        }
    }

    public bool Live_Status
    {
        get
        {
            // False unless `LIVE_STATUS` is 1.
            int value = 0;
            if (_informations.ContainsKey("LIVE_STATUS"))
            {
                value = int.Parse(_informations["LIVE_STATUS"].value);
            }

            return value == 1;
        }
    }

    public bool EnableLongClick
    {
        get
        {
            // False unless `EnableLongClick` is 1.
            int value = 0;
            if (_informations.ContainsKey("EnableLongClick"))
            {
                value = int.Parse(_informations["EnableLongClick"].value);
            }

            return value == 1;
        }
    }

    public bool teamPKOpen
    {
        get {
            // False unless `team_pk_open` is 1.
            int value = 0;
            if (_informations.ContainsKey("team_pk_open"))
            {
                value = int.Parse(_informations["team_pk_open"].value);
            }

            return value == 1;
        }
    }

    public int battleProvokeExpressLevel
    {
        get
        {
            // Default 1 when `battle_provoke_express_level` is missing.
            if (_informations.ContainsKey("battle_provoke_express_level"))
            {
                return int.Parse(_informations["battle_provoke_express_level"].value);
            }
            return 1;
        }
    }

    public bool chatUserInfoUpdateImmediately
    {
        get {

            // Starts at 1, so absent means true; any configured value other than 1 turns it off.
            int value = 1;
            if (_informations.ContainsKey("chat_user_info_update_immediately"))
            {
                value = int.Parse(_informations["chat_user_info_update_immediately"].value);
            }

            return value == 1;
        }
    }

    public int dataViewUpdateTimePoint
    {
        get
        {
            // Default 0 when `data_view_update_time_point` is absent.
            if (_informations.ContainsKey("data_view_update_time_point"))
            {
                return int.Parse(_informations["data_view_update_time_point"].value);
            }
            return 0;
        }
    }

    public bool maskClickClose
    {
        get
        {
            // True by default; only a configured value other than 1 disables it.
            int value = 1;
            if (_informations.ContainsKey("mask_click_close"))
            {
                value = int.Parse(_informations["mask_click_close"].value);
            }
            return value == 1;
        }
    }

    public string Bride
    {
        get
        {
            // Empty when `Bride` is unset; `Bridegroom` below reads its own key the same way.
            string value = string.Empty;
            if (_informations.ContainsKey("Bride"))
            {
                value = _informations["Bride"].value;
            }
            return value;
        }
    }

    public string Bridegroom
    {
        get
        {
            // Empty when `Bridegroom` is unset.
            string value = string.Empty;
            if (_informations.ContainsKey("Bridegroom"))
            {
                value = _informations["Bridegroom"].value;
            }
            return value;
        }
    }

    public string BBSAddress
    {
        get
        {
            // Returned as unvalidated text, or an empty string when `BBSADDRESS` is missing.
            string value = string.Empty;
            if (_informations.ContainsKey("BBSADDRESS"))
            {
                value = _informations["BBSADDRESS"].value;
            }
            return value;
        }
    }

    public byte Family_Arpu_Type
    {
        get
        {
            // `byte.Parse` accepts only 0 through 255; "256" or "-1" throw `OverflowException`, so
            // this type is narrower than the int settings around it.
            if (_informations.ContainsKey("family_arpu_type"))
            {
                return byte.Parse(_informations["family_arpu_type"].value);
            }
            return 0;
        }
    }

    public bool DisneyStatus
    {
        get
        {
            // Defaults to 1, so an absent key gives true.
            int value = 1;
            if (_informations.ContainsKey("DISNEY_STATUS"))
            {
                // Normalises any nonzero parse to 1, so 5 or -1 read as true and only 0 reads
                // false. This differs from the `== 1` flags in this class, where 2 reads false.
                value = int.Parse(_informations["DISNEY_STATUS"].value) == 0 ? 0 : 1;
            }
            return value != 0;
        }
    }

    public float SpeakerLimitCD
    {
        get
        {
            // Float parse with `InvariantCulture`; the fallback literal 5 is promoted to 5.0f.
            if (_informations.ContainsKey("SPEAKER_LIMIT_COOLDOWN"))
            {
                return float.Parse(_informations["SPEAKER_LIMIT_COOLDOWN"].value, CultureInfo.InvariantCulture);
            }

            return 5;
        }
    }

    public int M_Version
    {
        get
        {
            // Default 2 when `M_VERSION` is missing.
            if (_informations.ContainsKey("M_VERSION"))
            {
                return int.Parse(_informations["M_VERSION"].value);
            }
            return 2;
        }
    }
    public int S_Version
    {
        get
        {
            // Default 0 when `S_VERSION` is missing; read independently of `M_Version`.
            if (_informations.ContainsKey("S_VERSION"))
            {
                return int.Parse(_informations["S_VERSION"].value);
            }
            return 0;
        }
    }

    public int SpeakerLimitQueue
    {
        get
        {
            // Default 0 when `SPEAKER_LIMIT_QUEUE` is absent.
            if (_informations.ContainsKey("SPEAKER_LIMIT_QUEUE"))
            {
                return int.Parse(_informations["SPEAKER_LIMIT_QUEUE"].value);
            }

            return 0;
        }
    }

    public bool IsRiftStillEnable
    {
        get
        {
            // False unless `RIFT_STILL_ENABLE` is exactly 1.
            int value = 0;
            if (_informations.ContainsKey("RIFT_STILL_ENABLE"))
            {
                value = int.Parse(_informations["RIFT_STILL_ENABLE"].value);
            }
            return value == 1;
        }
    }

    public string RechargeServicePlatform
    {
        get{

            // The guard is negated compared with the other getters, but the result is the same: an
            // empty string when the key is absent.
            if(!_informations.ContainsKey("service_platform"))
            {
                return string.Empty;
            }

            return _informations["service_platform"].value;
        }
    }

    public int M_SuperGroupMemberMaxCount
    {
        get {

            // Default 8 when `super_group_member_max_count` is missing.
            if (_informations.ContainsKey("super_group_member_max_count"))
            {
                return int.Parse(_informations["super_group_member_max_count"].value);
            }

            return 8;
        }
    }

    public int M_SuperGroupCreateCost
    {
        get
        {
            // Default 500 when `super_group_create_cost` is missing.
            if (_informations.ContainsKey("super_group_create_cost"))
            {
                return int.Parse(_informations["super_group_create_cost"].value);
            }

            return 500;
        }
    }

    public int M_SuperGroupDayFreeCnt
    {
        get
        {
            // Default 3 when `super_group_dayfree_cnt` is missing.
            if (_informations.ContainsKey("super_group_dayfree_cnt"))
            {
                return int.Parse(_informations["super_group_dayfree_cnt"].value);
            }

            return 3;
        }
    }

    public int M_SuperGroupPraiseFreeMaxTimes
    {
        get
        {
            // Default 1 when `super_group_praise_free_max_times` is absent.
            if (_informations.ContainsKey("super_group_praise_free_max_times"))
            {
                return int.Parse(_informations["super_group_praise_free_max_times"].value);
            }

            return 1;
        }
    }

    public int M_SuperGroupPraiseSMaxTimes
    {
        get
        {
            // Default 10 when `super_group_praise_s_max_times` is absent.
            if (_informations.ContainsKey("super_group_praise_s_max_times"))
            {
                return int.Parse(_informations["super_group_praise_s_max_times"].value);
            }

            return 10;
        }
    }

    public int M_SuperGroupPraiseSDiamond
    {
        get
        {
            // Default 10; the "b" counterpart below defaults to 100 and uses its own key.
            if (_informations.ContainsKey("super_group_praise_s_diamond"))
            {
                return int.Parse(_informations["super_group_praise_s_diamond"].value);
            }

            return 10;
        }
    }

    public int M_SuperGroupPraiseBDiamond
    {
        get
        {
            // Default 100 when `super_group_praise_b_diamond` is missing.
            if (_informations.ContainsKey("super_group_praise_b_diamond"))
            {
                return int.Parse(_informations["super_group_praise_b_diamond"].value);
            }

            return 100;
        }
    }

    public int M_SuperGroupPraiseRankPerPageCount
    {
        get
        {
            // Reads the generic key `rank_perpage_num`, not a super-group-specific one; default
            // 50.
            if (_informations.ContainsKey("rank_perpage_num"))
            {
                return int.Parse(_informations["rank_perpage_num"].value);
            }

            return 50;
        }
    }

    public int M_SuperGroupLastWeekOutTime
    {
        get
        {
            // The lookup uses the key exactly as spelled, `super_roup_last_week_out_time`, so the
            // table entry must match it character for character; default 600.
            if (_informations.ContainsKey("super_roup_last_week_out_time"))
            {
                return int.Parse(_informations["super_roup_last_week_out_time"].value);
            }

            return 600;
        }
    }

    public int M_RotateTime
    {
        get
        {
            // Default 3 when `Rotate_time` is absent.
            if (_informations.ContainsKey("Rotate_time"))
            {
                return int.Parse(_informations["Rotate_time"].value);
            }

            return 3;
        }
    }

    public int M_StayTime
    {
        get
        {
            // Default 3 when `Stay_time` is absent; independent of `M_RotateTime`.
            if (_informations.ContainsKey("Stay_time"))
            {
                return int.Parse(_informations["Stay_time"].value);
            }

            return 3;
        }
    }

    public int M_SweepMax
    {
        get
        {
            // Default 0 when `sweep_max` is missing.
            if (_informations.ContainsKey("sweep_max"))
            {
                return int.Parse(_informations["sweep_max"].value);
            }
            return 0;
        }
    }

    public bool ForceLoadChatAsset
    {
        get
        {
            // False unless `ForceLoadChatAsset` is exactly 1.
            int value = 0;
            if (_informations.ContainsKey("ForceLoadChatAsset"))
            {
                value = int.Parse(_informations["ForceLoadChatAsset"].value);
            }

            return value == 1;
        }
    }

    public int M_FamilyTransferHours
    {
        get
        {
            // Default 48 when `family_transfer_hours` is missing.
            if (_informations.ContainsKey("family_transfer_hours"))
            {
                return int.Parse(_informations["family_transfer_hours"].value);
            }

            return 48;
        }
    }

    public string M_TogetherRideItemCode
    {
        get
        {
            // Returns the semicolon-separated list unsplit; the default holds two codes, and
            // callers must split it themselves.
            if(_informations.ContainsKey("together_ride_itemcode"))
            {
                return _informations["together_ride_itemcode"].value;
            }
            return "660004;660005";
        }
    }

    public string M_GiftTopLevel
    {
        get
        {
            // Also returned unsplit; the default "6;5;4" has three entries.
            if (_informations.ContainsKey("gift_top_level"))
            {
                return _informations["gift_top_level"].value;
            }
            return "6;5;4";
        }
    }

    /// <summary>
    /// This getter and the seven that follow each read one key and return an empty string when it
    /// is unset; none of them is combined with `GetDefaultAvatarParts`.
    /// </summary>
    public string CreatePlayerMaleHair
    {
        get
        {
            if (_informations.ContainsKey("CreatePlayerMaleHair"))
            {
                return _informations["CreatePlayerMaleHair"].value;
            }

            return string.Empty;
        }
    }

    public string CreatePlayerMaleCoat
    {
        get
        {
            if (_informations.ContainsKey("CreatePlayerMaleCoat"))
            {
                return _informations["CreatePlayerMaleCoat"].value;
            }

            return string.Empty;
        }
    }

    public string CreatePlayerMalePant
    {
        get
        {
            if (_informations.ContainsKey("CreatePlayerMalePant"))
            {
                return _informations["CreatePlayerMalePant"].value;
            }

            return string.Empty;
        }
    }

    public string CreatePlayerMaleShoes
    {
        get
        {
            if (_informations.ContainsKey("CreatePlayerMaleShoes"))
            {
                return _informations["CreatePlayerMaleShoes"].value;
            }

            return string.Empty;
        }
    }
    /// <summary>
    /// The female set mirrors the male set above, key for key.
    /// </summary>
    public string CreatePlayerFemaleHair
    {
        get
        {
            if (_informations.ContainsKey("CreatePlayerFemaleHair"))
            {
                return _informations["CreatePlayerFemaleHair"].value;
            }

            return string.Empty;
        }
    }

    public string CreatePlayerFemaleCoat
    {
        get
        {
            if (_informations.ContainsKey("CreatePlayerFemaleCoat"))
            {
                return _informations["CreatePlayerFemaleCoat"].value;
            }

            return string.Empty;
        }
    }

    public string CreatePlayerFemalePant
    {
        get
        {
            if (_informations.ContainsKey("CreatePlayerFemalePant"))
            {
                return _informations["CreatePlayerFemalePant"].value;
            }

            return string.Empty;
        }
    }

    public string CreatePlayerFemaleShoes
    {
        get
        {
            if (_informations.ContainsKey("CreatePlayerFemaleShoes"))
            {
                return _informations["CreatePlayerFemaleShoes"].value;
            }

            return string.Empty;
        }
    }

    public bool CsTvActive
    {
        get
        {
            // False unless `cstv_active` is exactly 1.
            int value = 0;
            if (_informations.ContainsKey("cstv_active"))
            {
                value = int.Parse(_informations["cstv_active"].value);
            }

            return value == 1;
        }
    }

    public bool GiftOpenType
    {
        get
        {
            // A bool despite the name; false unless `gift_open_type` is exactly 1.
            int value = 0;
            if (_informations.ContainsKey("gift_open_type"))
            {
                value = int.Parse(_informations["gift_open_type"].value);
            }

            return value == 1;
        }
    }

    public string newPlayerRoomName
    {
        get
        {
            // Uses the same key prefix as `getPresetRoomName`, with the suffix `NEW` instead of a
            // number.
            if (_informations.ContainsKey("STATE_LOBBY_ROOM_NAME_NEW"))
            {
                return _informations["STATE_LOBBY_ROOM_NAME_NEW"].value;
            }
            return string.Empty;
        }
    }

    public string getPresetRoomName(int index)
    {
        // Appends the index as decimal text: index 3 reads `STATE_LOBBY_ROOM_NAME_3`. A missing
        // key yields an empty string rather than an exception.
        string keyString = "STATE_LOBBY_ROOM_NAME_" + index;
        if (_informations.ContainsKey(keyString))
        {
            return _informations[keyString].value;
        }
        return string.Empty;
    }

    public int liveAndroidMinVersion
    {
        get
        {
            // Default 21 when `cstv_open_android` is absent.
            if (_informations.ContainsKey("cstv_open_android"))
            {
                return int.Parse(_informations["cstv_open_android"].value);
            }
            return 21;
        }
    }

    public bool liveDebugOpen
    {
        get
        {
            // True by default; a configured value other than 1 disables it.
            int value = 1;
            if (_informations.ContainsKey("cstv_debug_open"))
            {
                value = int.Parse(_informations["cstv_debug_open"].value);
            }

            return value == 1;
        }
    }

    public bool isThreeModeOpen
    {
        get
        {
            // False when `three_mode` is absent; when present, only exactly 1 gives true.
            if (_informations.ContainsKey("three_mode"))
            {
                return int.Parse(_informations["three_mode"].value) == 1;
            }
            return false;
        }
    }

    public string M_SuperTeamAvatarSmallTypeHide
    {
        get
        {
            // Returns an empty string when `super_team_avatar_small_type_hide` is unset.
            if (_informations.ContainsKey("super_team_avatar_small_type_hide"))
            {
                return _informations["super_team_avatar_small_type_hide"].value;
            }

            return string.Empty;
        }
    }

    public int chatEmojiNameFontSize
    {
        get
        {
            // Default 13 when `chat_emoji_name_font_size` is absent.
            if (_informations.ContainsKey("chat_emoji_name_font_size"))
            {
                return int.Parse(_informations["chat_emoji_name_font_size"].value);
            }
            return 13;
        }
    }


    public int M_SuperTeamCount
    {
        get
        {
            // Reads `super_team_flag_count`; default 4.
            if (_informations.ContainsKey("super_team_flag_count"))
            {
                return int.Parse(_informations["super_team_flag_count"].value);
            }
            return 4;
        }
    }


    public int M_StarComposeQualityLimit
    {
        get
        {
            // Default 0 when `star_compose_quality_limit` is missing.
            if (_informations.ContainsKey("star_compose_quality_limit"))
            {
                return int.Parse(_informations["star_compose_quality_limit"].value);
            }
            return 0;
        }
    }

    public int M_StarComposeOpen
    {
        get
        {
            // An int, not a bool, with default 0; callers decide how to interpret it.
            if (_informations.ContainsKey("star_compose_open"))
            {
                return int.Parse(_informations["star_compose_open"].value);
            }
            return 0;
        }
    }

    public string M_MusicServerUrl
    {
        get
        {
            // Empty string when `music_server_url` is unset.
            if (_informations.ContainsKey("music_server_url"))
            {
                return _informations["music_server_url"].value;
            }
            return string.Empty;
        }
    }

    public string chatDefaultLinkColor
    {
        get
        {
            // Default "0000FF" when `chat_default_link_color` is missing.
            string value = "0000FF";
            if (_informations.ContainsKey("chat_default_link_color"))
            {
                value = _informations["chat_default_link_color"].value;
            }

            return value;
        }
    }

    public string musicShareLinkColor
    {
        get
        {
            // Default "FFFF00" when `music_share_link_color` is missing.
            string value = "FFFF00";
            if (_informations.ContainsKey("music_share_link_color"))
            {
                value = _informations["music_share_link_color"].value;
            }

            return value;
        }
    }

    public string musicShareLinkImage
    {
        get
        {
            // Default "cd" when `music_share_link_image` is absent.
            if (_informations.ContainsKey("music_share_link_image"))
            {
                return _informations["music_share_link_image"].value;
            }
            return "cd";
        }
    }

    public int superTeamTipTime
    {
        get
        {
            // Reads `super_group_tip_pop_time` despite the super-team property name; default 30.
            if (_informations.ContainsKey("super_group_tip_pop_time"))
            {
                return int.Parse(_informations["super_group_tip_pop_time"].value);
            }
            return 30;
        }
    }

    public int superTeamDefaultScene
    {
        get
        {
            // This and the seven super-team defaults below each fall back to 0 independently.
            if (_informations.ContainsKey("superteam_default_scene"))
            {
                return int.Parse(_informations["superteam_default_scene"].value);
            }
            return 0;
        }
    }

    public int superTeamDefaultCourtainCall
    {
        get
        {
            if (_informations.ContainsKey("superteam_default_courtaincall"))
            {
                return int.Parse(_informations["superteam_default_courtaincall"].value);
            }
            return 0;
        }
    }

    public int superTeamDefaultWomanWalk
    {
        get
        {
            if (_informations.ContainsKey("superteam_default_woman_walk"))
            {
                return int.Parse(_informations["superteam_default_woman_walk"].value);
            }
            return 0;
        }
    }

    public int superTeamDefaultWomanDisplay
    {
        get
        {
            if (_informations.ContainsKey("superteam_default_woman_display"))
            {
                return int.Parse(_informations["superteam_default_woman_display"].value);
            }
            return 0;
        }
    }

    public int superTeamDefaultWomanShow
    {
        get
        {
            if (_informations.ContainsKey("superteam_default_woman_show"))
            {
                return int.Parse(_informations["superteam_default_woman_show"].value);
            }
            return 0;
        }
    }

    public int superTeamDefaultmanWalk
    {
        get
        {
            if (_informations.ContainsKey("superteam_default_man_walk"))
            {
                return int.Parse(_informations["superteam_default_man_walk"].value);
            }
            return 0;
        }
    }

    public int superTeamDefaultmanDisplay
    {
        get
        {
            if (_informations.ContainsKey("superteam_default_man_display"))
            {
                return int.Parse(_informations["superteam_default_man_display"].value);
            }
            return 0;
        }
    }

    public int superTeamDefaultmanShow
    {
        get
        {
            if (_informations.ContainsKey("superteam_default_man_show"))
            {
                return int.Parse(_informations["superteam_default_man_show"].value);
            }
            return 0;
        }
    }

    public int superTeamDanMuCd
    {
        get
        {
            // Default 10 when `superteam_danmu_cd` is missing.
            if (_informations.ContainsKey("superteam_danmu_cd"))
            {
                return int.Parse(_informations["superteam_danmu_cd"].value);
            }
            return 10;
        }
    }

    public string FirstPayDefaultManShow
    {
        get
        {
            // Empty string when unset, as for the woman variant below.
            if (_informations.ContainsKey("firstpay_default_man_show"))
            {
                return _informations["firstpay_default_man_show"].value;
            }
            return string.Empty;
        }
    }

    public string FirstPayDefaultWomanShow
    {
        get
        {
            // Empty string when `firstpay_default_woman_show` is unset.
            if (_informations.ContainsKey("firstpay_default_woman_show"))
            {
                return _informations["firstpay_default_woman_show"].value;
            }
            return string.Empty;
        }
    }

    public int superTeamAgreeCd
    {
        get {
            // Default 10 when `superteam_agree_cd` is missing.
            if (_informations.ContainsKey("superteam_agree_cd"))
            {
                return int.Parse(_informations["superteam_agree_cd"].value);
            }

            return 10;
        }
    }

    public int vipDailyEnergyReward
    {
        get {
            // Reads `energy_daily`; default 30.
            if (_informations.ContainsKey("energy_daily"))
            {
                return int.Parse(_informations["energy_daily"].value);
            }

            return 30;
        }
    }

    public string[] superTeamMark
    {
        get
        {
            // Each read returns a new array from `Split`, so callers may modify it freely. The
            // default gives three strings: "-100", "100" and "200". Entries are not trimmed, so
            // "1; 2" yields " 2".
            return _informations.ContainsKey("superteam_mark") ?
                _informations["superteam_mark"].value.Split(';') : "-100;100;200".Split(';');
        }
    }

    public string[] friends_blog_lastWeekRank
    {
        get
        {
            // The default splits into four "0" strings; a configured list of another length is
            // returned at that length.
            return _informations.ContainsKey("friendblogrank_client") ?
                _informations["friendblogrank_client"].value.Split(';') : "0;0;0;0".Split(';');
        }
    }

    public bool ReplayKitOpen
    {
        get {
            // False unless `replay_kit_open` is exactly 1.
            int value = 0;
            if (_informations.ContainsKey("replay_kit_open"))
            {
                value = int.Parse(_informations["replay_kit_open"].value);
            }

            return value == 1;
        }
    }

    public string music_help_url
    {
        get
        {
            // Empty string when `music_help_url` is unset.
            if (_informations.ContainsKey("music_help_url"))
            {
                return _informations["music_help_url"].value;
            }
            return string.Empty;
        }
    }

    public int AndroidLoadMethod
    {
        get
        {
            // The Android default is 0 and the iOS default below is 1, so the two platforms differ
            // when neither key is set.
            if (_informations.ContainsKey("android_load_method"))
            {
                return int.Parse(_informations["android_load_method"].value);
            }
            return 0;
        }
    }

    public int IOSLoadMethod
    {
        get
        {
            // Default 1 when `ios_load_method` is missing.
            if (_informations.ContainsKey("ios_load_method"))
            {
                return int.Parse(_informations["ios_load_method"].value);
            }
            return 1;
        }
    }

    public int VoiceLimitTime
    {
        get
        {
            // Default 60 when `voice_limit_time` is missing.
            if (_informations.ContainsKey("voice_limit_time"))
            {
                return int.Parse(_informations["voice_limit_time"].value);
            }
            return 60;
        }
    }

    public int VoiceCancelPosY
    {
        get
        {
            // Default 6 when `voice_cancel_pos_y` is missing.
            if (_informations.ContainsKey("voice_cancel_pos_y"))
            {
                return int.Parse(_informations["voice_cancel_pos_y"].value);
            }
            return 6;
        }
    }

    public string M_StarVipUrl
    {
        get
        {
            // Empty string when `star_vip_url` is unset.
            if (_informations.ContainsKey("star_vip_url"))
            {
                return _informations["star_vip_url"].value;
            }
            return string.Empty;
        }
    }

    public int M_StarVipShow
    {
        get
        {
            // Default 8 when `star_vip_show` is absent.
            if (_informations.ContainsKey("star_vip_show"))
            {
                return int.Parse(_informations["star_vip_show"].value);
            }
            return 8;
        }
    }

    public int BlackMarketCloseTimeShow
    {
        get {
            // Default 1 when `blackmarket_close_time_show` is missing.
            return _informations.ContainsKey("blackmarket_close_time_show") ? int.Parse(_informations["blackmarket_close_time_show"].value) : 1;
        }
    }

    public int BlackMarketRefreshTimeShow
    {
        get
        {
            // Reads the key as spelled, `blackmarket_refrsh_time_show`; default 1.
            return _informations.ContainsKey("blackmarket_refrsh_time_show") ? int.Parse(_informations["blackmarket_refrsh_time_show"].value) : 1;
        }
    }

    public bool M_ChipOpen
    {
        get
        {
            // Uses `!= 0`, so any nonzero number such as 2 or -1 reads as true, unlike the `== 1`
            // flags.
            return _informations.ContainsKey("chip_open") ? int.Parse(_informations["chip_open"].value) != 0 : false;
        }
    }

    public int SuperTeamShowLoopCount
    {
        get
        {
            // Default 5 loops when `superteamshow_loop_count` is missing.
            return _informations.ContainsKey("superteamshow_loop_count") ? int.Parse(_informations["superteamshow_loop_count"].value) : 5;
        }
    }

    public int QTEMasterZone
    {
        get
        {
            // Default 100 when `qte_master_zone` is absent.
            return _informations.ContainsKey("qte_master_zone") ? int.Parse(_informations["qte_master_zone"].value) : 100;
        }
    }

    public int M_NewMenuShowRefreshTime
    {
        get
        {
            // Default 5 when `new_menu_refresh_time` is missing.
            return _informations.ContainsKey("new_menu_refresh_time") ? int.Parse(_informations["new_menu_refresh_time"].value) : 5;
        }
    }

    public int M_NewMenuDisappearTime
    {
        get
        {
            // Default 3 when `new_menu_disappear_time` is missing.
            return _informations.ContainsKey("new_menu_disappear_time") ? int.Parse(_informations["new_menu_disappear_time"].value) : 3;
        }
    }

    public bool M_KittyOpen
    {
        get {
            // Nonzero means true; absent means false.
            return _informations.ContainsKey("kitty_open") ? int.Parse(_informations["kitty_open"].value) != 0 : false;
        }
    }

    public bool M_ScoreModeTipOpen
    {
        get
        {
            // Nonzero or absent gives true; only a configured 0 turns it off.
            return _informations.ContainsKey("scoreMode_tip_open") ? int.Parse(_informations["scoreMode_tip_open"].value) != 0 : true;
        }
    }

    public bool M_LocalNoticeAndroidOpen
    {
        get
        {
            // Same rule as the iOS switch below: true unless configured as 0.
            return _informations.ContainsKey("LocalNoticeAndroidOpen") ? int.Parse(_informations["LocalNoticeAndroidOpen"].value) != 0 : true;
        }
    }

    public bool M_LocalNoticeIOSOpen
    {
        get
        {
            // True unless `LocalNoticeIOSOpen` is configured as 0.
            return _informations.ContainsKey("LocalNoticeIOSOpen") ? int.Parse(_informations["LocalNoticeIOSOpen"].value) != 0 : true;
        }
    }

    public string M_FriendsBlogMsgUrl
    {
        get
        {
            string keyString = string.Empty;
            keyString = "friends_blog_msg_android_url";
            // The conditional binds looser than `??`, so the chain is: the table value if the key
            // exists, else the `GAME_HTTP_SERVER` environment variable, else the built-in address.
            // A configured empty string is still returned, because only the key's presence is
            // tested.
            return _informations.ContainsKey(keyString) ? _informations[keyString].value : System.Environment.GetEnvironmentVariable("GAME_HTTP_SERVER") ?? "http://192.168.60.107:5000";
        }
    }

    public string M_FriendsBlogPhotoUrl
    {
        get
        {
            // Prefers the photo URL already held by the `FriendsBlogHttp` singleton when it is
            // longer than 10 characters. A shorter value, such as an empty string, falls through
            // to the same three-step chain as `M_FriendsBlogMsgUrl`.
            string returnString = Singleton<FriendsBlogHttp>.instance.M_PhotoUrl;
            if (returnString.Length > 10)
                return returnString;

            string keyString = string.Empty;
            keyString = "friends_blog_Photo_android_url";
            return _informations.ContainsKey(keyString) ? _informations[keyString].value : System.Environment.GetEnvironmentVariable("GAME_HTTP_SERVER") ?? "http://192.168.60.194:666";
        }
    }

    public string M_FriendsBlogReportUrl
    {
        get
        {
            string keyString = string.Empty;
            keyString = "friends_blog_report_android_url";
            // Same fallback order as the message URL, under the report key.
            return _informations.ContainsKey(keyString) ? _informations[keyString].value : System.Environment.GetEnvironmentVariable("GAME_HTTP_SERVER") ?? "http://192.168.60.194:666";
        }
    }
    
    public long M_FriendsBlog_Official_ID
    {
        get
        {
            // The only getter using `long.Parse`, so IDs beyond the int range are accepted;
            // default 1.
            return _informations.ContainsKey("friends_blog_official_id") ? long.Parse(_informations["friends_blog_official_id"].value) : 1;
        }
    }
    
    public long M_FriendsBlog_RankCacheTime
    {
        get
        {
            // Parses as int and widens to long, so values above `int.MaxValue` throw despite the
            // long type; default 3 * 60 = 180.
            return _informations.ContainsKey("friends_blog_rankcachetime") ? int.Parse(_informations["friends_blog_rankcachetime"].value) : 3 * 60;

        }
    }

    public int M_ShieldLoadingIndex
    {
        get
        {
            // Default 1 when `is_shield_loading` is absent.
            return _informations.ContainsKey("is_shield_loading") ? int.Parse(_informations["is_shield_loading"].value) : 1;

        }
    }

    public int M_SocialOfflineTime
    {
        get
        {
            // Default 60 when `social_offline_time` is missing.
            return _informations.ContainsKey("social_offline_time") ? int.Parse(_informations["social_offline_time"].value) : 60;
        }
    }

    public int M_SocialLocalChatLimitCount
    {
        get
        {
            // Default 20 when `social_local_chat_limit_count` is missing.
            return _informations.ContainsKey("social_local_chat_limit_count") ? int.Parse(_informations["social_local_chat_limit_count"].value) : 20;
        }
    }

    public int M_TeaseTime
    {
        get
        {
            // Default 30 when `tease_time` is absent.
            return _informations.ContainsKey("tease_time") ? int.Parse(_informations["tease_time"].value) : 30;
        }
    }

    public string M_ChatDetailTypeMsg
    {
        get
        {
            // Returned unsplit; the default lists the ten digits 0 through 9 separated by
            // semicolons, and the friend and normal variants below share that default.
            return _informations.ContainsKey("chat_detail_type_msg") ? _informations["chat_detail_type_msg"].value : "0;1;2;3;4;5;6;7;8;9";
        }
    }

    public string M_ChatDetailTypeFriend
    {
        get
        {
            // Same default list as `M_ChatDetailTypeMsg`.
            return _informations.ContainsKey("chat_detail_type_friend") ? _informations["chat_detail_type_friend"].value : "0;1;2;3;4;5;6;7;8;9";
        }
    }

    public string M_ChatDetailTypeNormal
    {
        get
        {
            // Same default list as `M_ChatDetailTypeMsg`.
            return _informations.ContainsKey("chat_detail_type_normal") ? _informations["chat_detail_type_normal"].value : "0;1;2;3;4;5;6;7;8;9";
        }
    }

    public string M_ChatDetailTypeGS
    {
        get
        {
            // Unlike the three lists above, this defaults to an empty string.
            return _informations.ContainsKey("chat_detail_type_gs") ? _informations["chat_detail_type_gs"].value : string.Empty;
        }
    }

    public string M_ChatDetailInviteBtn
    {
        get
        {
            // Empty string when `chat_detail_invite_btn` is unset.
            return _informations.ContainsKey("chat_detail_invite_btn") ? _informations["chat_detail_invite_btn"].value : string.Empty;
        }
    }

    public int M_WelfareFloor
    {
        get
        {
            // The three welfare settings read separate keys and each default to 0.
            return _informations.ContainsKey("relaxation_welfare_floor") ? int.Parse(_informations["relaxation_welfare_floor"].value) : 0;
        }
    }

    public int M_WelfareTime
    {
        get
        {
            // Default 0 when `relaxation_welfare_time` is missing.
            return _informations.ContainsKey("relaxation_welfare_time") ? int.Parse(_informations["relaxation_welfare_time"].value) : 0;
        }
    }
    public int M_WelfareCount
    {
        get
        {
            // Default 0 when `relaxation_welfare_count` is missing.
            return _informations.ContainsKey("relaxation_welfare_count") ? int.Parse(_informations["relaxation_welfare_count"].value) : 0;
        }
    }

    public bool M_MahjongOpen
    {
        get
        {
            // True by default; only a configured value other than 1 disables it.
            int value = 1;
            if (_informations.ContainsKey("mahjong_enter_open"))
            {
                value = int.Parse(_informations["mahjong_enter_open"].value);
            }
            return value == 1;
        }
    }

    public int M_MosaicItem
    {
        get
        {
            // Default 0 when `mosaic_item` is missing.
            return _informations.ContainsKey("mosaic_item") ? int.Parse(_informations["mosaic_item"].value) : 0;
        }
    }

    public string M_MosaicQuantity
    {
        get
        {
            // Returned unsplit; the default has five underscore-joined pairs separated by
            // semicolons, and callers do both splits.
            return _informations.ContainsKey("mosaic_quantity") ? _informations["mosaic_quantity"].value : "1_0;2_0;3_0;4_0;5_0";
        }
    }

    //衣柜
    public int M_WardrobeMaxCount
    {
        get
        {
            // Reads `closet_quantity`; default 0.
            return _informations.ContainsKey("closet_quantity") ? int.Parse(_informations["closet_quantity"].value) : 0;
        }
    }

    public string M_WardrobeUnlockCost
    {
        get
        {
            // Reads `closet_cost` as unparsed text, with an empty string when unset.
            return _informations.ContainsKey("closet_cost") ? _informations["closet_cost"].value : string.Empty;
        }
    }

    //效果
    public bool M_EffectInstOpen
    {
        get
        {
            // Reads `mosaic_open` despite the property name; nonzero means true.
            return _informations.ContainsKey("mosaic_open") ? int.Parse(_informations["mosaic_open"].value) != 0 : false;
        }
    }

    //形象进化
    public bool M_AvatarEvolveOpen
    {
        get
        {
            // Nonzero `evolve_open` means true; absent means false.
            return _informations.ContainsKey("evolve_open") ? int.Parse(_informations["evolve_open"].value) != 0 : false;
        }
    }


    //论坛战术版是否开启
    public bool M_ForumIsTacticOpen
    {
        get
        {
            // Compares the raw string with "1" instead of parsing, so " 1" or "01" read as false
            // and a malformed value never throws. The nested conditional reduces to `ContainsKey
            // && value == "1"`.
            return _informations.ContainsKey("bbs_tactic") ? _informations["bbs_tactic"].value == "1" ? true : false : false;
        }
    }

    //论坛发布版是否开启
    public bool M_ForumIsSpreadOpen
    {
        get
        {
            // Same exact-string test as `M_ForumIsTacticOpen`, for `bbs_pot`.
            return _informations.ContainsKey("bbs_pot") ? _informations["bbs_pot"].value == "1" ? true : false : false;
        }
    }

    //论坛球队版是否开启
    public bool M_ForumIsClubOpen
    {
        get
        {
            // Same exact-string test, for `bbs_clubpot`.
            return _informations.ContainsKey("bbs_clubpot") ? _informations["bbs_clubpot"].value == "1" ? true : false : false;
        }
    }

    //论坛祈愿版是否开启
    public bool M_ForumIsPrayOpen
    {
        get
        {
            // Same exact-string test, for `bbs_praypot`.
            return _informations.ContainsKey("bbs_praypot") ? _informations["bbs_praypot"].value == "1" ? true : false : false;
        }
    }

    public int M_RegistMemberIDLevel
    {
        get
        {
            // Default 3 when `regist_member_id_level` is missing.
            return _informations.ContainsKey("regist_member_id_level") ? int.Parse(_informations["regist_member_id_level"].value) : 3;
        }
    }

    public int M_UserDetailReqCnt
    {
        get
        {
            // Default 50 when `User_Detail_Req_Count` is absent.
            return _informations.ContainsKey("User_Detail_Req_Count") ? int.Parse(_informations["User_Detail_Req_Count"].value) : 50;
        }
    }

    public bool M_CommunityOpen
    {
        // Exact-string "1" test, but it defaults to true when the key is missing.
        get { return _informations.ContainsKey("community_open") ? _informations["community_open"].value == "1" : true; }
    }

    public int M_OftenEmojiPackLength
    {
        // Default 8 when `OftenemojiPack_Count` is absent.
        get { return _informations.ContainsKey("OftenemojiPack_Count") ? int.Parse(_informations["OftenemojiPack_Count"].value) : 8; }
    }

    public string M_CommunityActionPlayerNameColor
    {
        // Default "00FF00" when the key is missing.
        get { return _informations.ContainsKey("community_action_player_name_color") ? _informations["community_action_player_name_color"].value : "00FF00"; }
    }

    //交互道具误差
    public float M_InteractionToyReleaseErrorRange
    {
        // Invariant float parse; default 0.005.
        get { return _informations.ContainsKey("InteractionToyReleaseErrorRange") ? float.Parse(_informations["InteractionToyReleaseErrorRange"].value, CultureInfo.InvariantCulture) : 0.005f; }
    }

    // list 的顺序 和 下面index 对应的类型如下：
    //   SILVER = 0,   NORMAL_TABLE = 1,   GOLD_TABLE = 2, PRETTY_GIRL_ROOM = 3, RYTHM = 4,  MAX = 5, 其中MAX 也是星光舞池

    public string[] M_RoomModeSort
    {
        // Each read returns a new array. With the default, position i holds the text of i, giving
        // the order 0 through 5 with six entries; a configured list is returned in its own order
        // and length.
        get { return _informations.ContainsKey("room_mode_sort") ? _informations["room_mode_sort"].value.Split(';') : "0;1;2;3;4;5".Split(';') ; }
    }

    //绝对风景卡显示次数
    public int M_BGCardShow
    {
        // Default 0 when `community_photograph_bgcard` is missing.
        get { return _informations.ContainsKey("community_photograph_bgcard") ? int.Parse(_informations["community_photograph_bgcard"].value) : 0; }
    }

    public string[] M_DiscountItemCodes
    {
        // Splits on commas, not semicolons like the other lists. The default is the one-element
        // array {"0"}, so the result is never empty or null.
        get { return _informations.ContainsKey("discount_itemcodes") ? _informations["discount_itemcodes"].value.Split(',') : new string[] { "0" }; }
    }
    public int M_Discount
    {
        // Default 100 when `flight_license_discount` is missing.
        get { return _informations.ContainsKey("flight_license_discount") ? int.Parse(_informations["flight_license_discount"].value) : 100; }
    }

    public float M_InviteLeftTime
    {
        // Invariant float parse; default 10.0.
        get { return _informations.ContainsKey("invite_left_time") ? float.Parse(_informations["invite_left_time"].value, CultureInfo.InvariantCulture) : 10.0f; }
    }

    public string M_OpenChanne
    {
        // Returned as text, default "0"; `M_OpenPindao` below follows the same pattern.
        get { return _informations.ContainsKey("open_userportrait_channelid") ? _informations["open_userportrait_channelid"].value : "0"; }
    }

    public string M_OpenPindao
    {
        // Default "0" when `open_userportrait_pindao` is missing.
        get { return _informations.ContainsKey("open_userportrait_pindao") ? _informations["open_userportrait_pindao"].value : "0"; }
    }

    public string M_NiuDanActivityTime
    {
        // Returned as unparsed text; any splitting of the range is left to the caller.
        get { return _informations.ContainsKey("niudan_activity_time") ? _informations["niudan_activity_time"].value : "2018.01.01-2018.12.01"; }
    }

    public string M_NiuDanActivityDetail
    {
        // Returns the configured text, or the fixed English message when the key is absent.
        get { return _informations.ContainsKey("niudan_activity_detail") ? _informations["niudan_activity_detail"].value : "No Activity!"; }
    }

    public string M_NiuDanDiscount
    {
        // Returned as the string "70" by default, so callers must parse it before doing
        // arithmetic.
        get { return _informations.ContainsKey("egg_tentimes_discount") ? _informations["egg_tentimes_discount"].value : "70"; }
    }

    public int M_NiuDan3DShowTime
    {
        // Default 3 when `niudan_show_time` is missing.
        get { return _informations.ContainsKey("niudan_show_time") ? int.Parse(_informations["niudan_show_time"].value) : 3; }
    }

    public int M_ComposeWhiteItemCode
    {
        get
        {
            // The five tier item codes each default to -1 when their key is missing, so callers
            // must check for -1 before using a code.
            return _informations.ContainsKey("compose_whiteGreen_rewardkey") ? int.Parse(_informations["compose_whiteGreen_rewardkey"].value) : -1;
        }
    }

    public int M_ComposeBlueItemCode
    {
        get
        {
            // Blue tier; -1 when `compose_blue_rewardkey` is missing.
            return _informations.ContainsKey("compose_blue_rewardkey") ? int.Parse(_informations["compose_blue_rewardkey"].value) : -1;
        }
    }

    public int M_ComposePurpleItemCode
    {
        get
        {
            // Purple tier; -1 when missing.
            return _informations.ContainsKey("compose_purple_rewardkey") ? int.Parse(_informations["compose_purple_rewardkey"].value) : -1;
        }
    }

    public int M_ComposeOrangeItemCode
    {
        get
        {
            // Orange tier; -1 when missing.
            return _informations.ContainsKey("compose_orange_rewardkey") ? int.Parse(_informations["compose_orange_rewardkey"].value) : -1;
        }
    }

    public int M_ComposeGoldenItemCode
    {
        get
        {
            // Golden tier; -1 when missing.
            return _informations.ContainsKey("compose_golden_rewardkey") ? int.Parse(_informations["compose_golden_rewardkey"].value) : -1;
        }
    }

    public float M_ServerRankShowTime
    {
        // The table stores tenths as a byte: "40" gives 4.0 and "15" gives 1.5, and the defaults
        // equal those results. The range is 0 to 25.5 in 0.1 steps; "4.5" throws `FormatException`
        // and "300" throws `OverflowException`.
        get { return _informations.ContainsKey("server_rank_show_time") ? byte.Parse(_informations["server_rank_show_time"].value)/10f : 4f; }
    }

    public float M_ServerRankEffectTime
    {
        // Same tenths encoding as `M_ServerRankShowTime`; the default 1.5 corresponds to a stored
        // "15".
        get { return _informations.ContainsKey("server_rank_effect_time") ? byte.Parse(_informations["server_rank_effect_time"].value)/10f : 1.5f; }
    }

    public string[] M_ComposeShopMatItemCode
    {
        get
        {
            // Returns null, not an empty array, when the key is missing, so callers must
            // null-check before indexing.
            return _informations.ContainsKey("compose_shop_mat_itemcodes") ? _informations["compose_shop_mat_itemcodes"].value.Split(';') : null;
        }
    }

    public string[] M_FirstPayWingDisplay
    {
        get
        {
            // Also null when `first_pay_wing_display` is absent.
            return _informations.ContainsKey("first_pay_wing_display") ? _informations["first_pay_wing_display"].value.Split(';') : null;
        }
    }

    public bool M_ComposeSwitch
    {
        // True when absent; when present, only exactly 1 keeps it on.
        get { return _informations.ContainsKey("compose_switch") ? int.Parse(_informations["compose_switch"].value) == 1 : true; }
    }

    public int M_DanceConsumeStrength
    {
        get 
        {
            // Default 10 when `dance_consume_strength` is missing.
            return _informations.ContainsKey("dance_consume_strength") ? int.Parse(_informations["dance_consume_strength"].value) : 10;
        }
    }

    public int M_GardenpotOpenPrice(int index)
    {
        // Builds the same key twice from the index: index 2 reads `gardenpot_open_price_2`. A
        // missing key yields -1 rather than throwing.
        return _informations.ContainsKey("gardenpot_open_price_" + index) ? int.Parse(_informations["gardenpot_open_price_" + index].value) : -1;
    }

    #endregion

    #region 单例实现
    /// <summary>
    /// Returns the constant 1 to the base collection type, which defines how this value is used.
    /// </summary>
    protected override int indexerFieldID { get { return 1; } }//init fields on load
    #endregion

    #region 读取管理数据结构

    //============== parameter information data

    public class GlobalData
    {
        /// <summary>
        /// Plain key/value record stored in `_informations`; the accessors in this class read only
        /// `value`, never `key`.
        /// </summary>
        public string key;
        public string value;
    }

    #endregion
}
