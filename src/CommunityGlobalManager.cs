/*
 * Turns a table of GlobalData key/value rows into typed tuning values for movement, camera, toys,
 * map bounds and timing. Each getter probes the string-keyed table for its key, parses the stored
 * text on every read, and returns a hard-coded default when the key is absent. Numbers go through
 * float.Parse or int.Parse, vectors through the private parse helper, and toy colors through
 * M_ToyColourationType. A few values come back as raw strings for callers to split. M_SuitIdleTime
 * is the one value kept in a field after its first read.
 */
using UnityEngine;
using Pathfinding;

/// <summary>
/// Rows are GlobalData pairs held in _informations under their key string, so each property below
/// is a dictionary probe followed by a parse of the stored text.
/// </summary>
public class CommunityGlobalManager : CollectionSingleton<CommunityGlobalManager, CommunityGlobalManager.GlobalData, string>
{
    protected override int indexerFieldID
    {
        get
        {
            return 1; // key
        }
    }

    public float RankStopDistance
    {
        get
        {
            // Example: a row rank_stopdistance = "6.5" yields 6.5; with no row the result is 8.
            // float.Parse here uses the current culture, so the decimal separator in the table
            // must match it.
            return _informations.ContainsKey("rank_stopdistance") ? float.Parse(_informations["rank_stopdistance"].value) : 8;
        }
    }

    public float RankBuildingDistance
    {
        get
        {
            return _informations.ContainsKey("rank_buildingdistance") ? float.Parse(_informations["rank_buildingdistance"].value) : 3;
        }
    }

    public float StopDistance
    {
        get
        {
            return _informations.ContainsKey("StopDistance") ? float.Parse(_informations["StopDistance"].value) : 0.1f;
        }
    }

    public float NPCStopDistance
    {
        get
        {
            return _informations.ContainsKey("NPCStopDistance") ? float.Parse(_informations["NPCStopDistance"].value) : 1;
        }
    }


    public float PlayerDistance
    {
        get
        {
            // Shares the community_player_distance key with M_CommunityPlayerDistance; both return
            // the configured value when it is present, but this one falls back to 1 and that one
            // to 2.0.
            return _informations.ContainsKey("community_player_distance") ? float.Parse(_informations["community_player_distance"].value) : 1;
        }
    }
    public float BuildingDistance
    {
        get
        {
            return _informations.ContainsKey("community_building_distance") ? float.Parse(_informations["community_building_distance"].value) : 1;
        }
    }

    public bool IsClikToFindPathOpen
    {
        get
        {
            // The switch is on only when the stored text parses to exactly 1; any other integer
            // turns it off, and a missing row leaves it on.
            return _informations.ContainsKey("cliktofindpath_open") ? int.Parse(_informations["cliktofindpath_open"].value) == 1 : true;
        }
    }

    public float CommunityBoxPickTime_Switch
    {
        get
        {
            return _informations.ContainsKey("CommunityBoxPickTime") ? float.Parse(_informations["CommunityBoxPickTime"].value) : 2.5f;
        }
    }

    public float M_CommunityPlayerDistance
    {
        get
        {
            return _informations.ContainsKey("community_player_distance") ? float.Parse(_informations["community_player_distance"].value) : 2.0f;
        }
    }

    public float M_adventure_factor
    {
        get
        {
            // Divisor used by InteractionAdventure.getRadius to scale table radii into world
            // units.
            return _informations.ContainsKey("adventure_factor") ? float.Parse(_informations["adventure_factor"].value) : 1000;
        }
    }

    public float M_adventure_CD
    {
        get
        {
            return _informations.ContainsKey("adventure_CD") ? float.Parse(_informations["adventure_CD"].value) : 5;
        }
    }

    public float M_PlayerMoveSpeed
    {
        get
        {
            return _informations.ContainsKey("player_move_speed") ? float.Parse(_informations["player_move_speed"].value) : 2;
        }
    }

    public float M_PlayerJumpHigh {
        get
        {
            return _informations.ContainsKey("player_jump_high") ? float.Parse(_informations["player_jump_high"].value) : 2;
        }
    }

    #region 照相机

    public float M_CameraControllerRoleDis
    {
        get
        {
            return _informations.ContainsKey("CameraControllerRoleDis") ? float.Parse(_informations["CameraControllerRoleDis"].value) : 3;
        }
    }

    public float M_CameraControllerDefaultY
    {
        get
        {
            return _informations.ContainsKey("M_CameraControllerDefaultY") ? float.Parse(_informations["M_CameraControllerDefaultY"].value) : 20f;
        }
    }

    public float M_CameraControllerDefaultX
    {
        get
        {
            return _informations.ContainsKey("M_CameraControllerDefaultX") ? float.Parse(_informations["M_CameraControllerDefaultX"].value) : 180;
        }
    }

    public float M_CameraControllerSpeed
    {
        get
        {
            return _informations.ContainsKey("CameraControllerSpeed") ? float.Parse(_informations["CameraControllerSpeed"].value) : 3f;
        }
    }

    public float M_CameraScrollSpeed
    {
        get
        {
            return _informations.ContainsKey("CameraScrollSpeed") ? float.Parse(_informations["CameraScrollSpeed"].value) : 0.01f;
        }
    }

    public Vector3 M_FixAngleOffset
    {
        get
        {
            // The fallback uses the same "(x, y, z)" text format as the table, so both paths go
            // through parse.
            return parse(_informations.ContainsKey("FixAngleOffset") ? _informations["FixAngleOffset"].value : "(0, 0.46, 0)");
        }
    }

    public float M_FixAngleDistance
    {
        get
        {
            return _informations.ContainsKey("FixAngleDistance") ? float.Parse(_informations["FixAngleDistance"].value) : 2;
        }
    }

    public float M_CameraControlleryMinLimit
    {
        get
        {
            return _informations.ContainsKey("CameraControlleryMinLimit") ? float.Parse(_informations["CameraControlleryMinLimit"].value) : 0;
        }
    }

    public float M_CameraControlleryMaxLimit
    {
        get
        {
            // With no rows, the vertical angle limits span 0 to 50; the water minimum of 10 is
            // read from its own key.
            return _informations.ContainsKey("CameraControlleryMaxLimit") ? float.Parse(_informations["CameraControlleryMaxLimit"].value) : 50;
        }
    }

    public float M_CameraControllerWaterYMinLimit
    {
        get
        {
            return _informations.ContainsKey("CameraControllerWaterYMinLimit") ? float.Parse(_informations["CameraControllerWaterYMinLimit"].value) : 10;
        }
    }

    public float M_CameraControllerScrollMin
    {
        get
        {
            return _informations.ContainsKey("CameraControllerScrollMin") ? float.Parse(_informations["CameraControllerScrollMin"].value) : 2;
        }
    }

    public float M_CameraControllerScrollMax
    {
        get
        {
            return _informations.ContainsKey("CameraControllerScrollMax") ? float.Parse(_informations["CameraControllerScrollMax"].value) : 10;
        }
    }

    public Vector3 M_CameraControllerRoleOffset
    {
        get
        {
            // Has the same fallback text as M_FixAngleOffset but reads its own key, so the two
            // offsets can be tuned separately.
            return parse(_informations.ContainsKey("CameraControllerRoleOffset") ? _informations["CameraControllerRoleOffset"].value : "(0, 0.46, 0)");
        }
    }

    public Vector3 M_CameraControllerCloseUpRotation
    {
        get
        {
            return parse(_informations.ContainsKey("CameraControllerCloseUpRotation") ? _informations["CameraControllerCloseUpRotation"].value : "(0, 15, 0)");
        }
    }

    public Vector3 M_CameraControllerCloseUPOffect
    {
        get
        {
            return parse(_informations.ContainsKey("CameraControllerCloseUPOffect") ? _informations["CameraControllerCloseUPOffect"].value : "(0.5, 0.38, -0.9)");
        }
    }

    public Vector3 M_CameraControllerCloseUpRideOffect {
        get {
            return parse(_informations.ContainsKey("CameraControllerCloseUpRideOffect") ? _informations["CameraControllerCloseUpRideOffect"].value : "(0.98, 0.32, -2.4)");
        }
    }

    public Vector3 M_MaleColliderCenter
    {
        get
        {
            // The male and female centers have separate keys but share the (0, 0.3, 0) fallback.
            return parse(_informations.ContainsKey("player_colli_center_male") ? _informations["player_colli_center_male"].value : "(0, 0.3, 0)");
        }
    }

    public Vector3 M_FemaleColliderCenter {
        get {
            return parse(_informations.ContainsKey("player_colli_center_female") ? _informations["player_colli_center_female"].value : "(0, 0.3, 0)");
        }
    }

    //近景相机(CameraControllerCloseUp.cs)
    public float M_CameraControllerCloseUPDis
    {
        get
        {
            return _informations.ContainsKey("CameraControllerCloseUPDis") ? float.Parse(_informations["CameraControllerCloseUPDis"].value) : 1f;
        }
    }

    public float M_CameraControllerLimitAngel
    {
        get
        {
            return _informations.ContainsKey("CameraControllerLimitAngel") ? float.Parse(_informations["CameraControllerLimitAngel"].value) : 1.05f;
        }
    }

    public float M_CameraControllerLimitDis
    {
        get
        {
            return _informations.ContainsKey("CameraControllerLimitDis") ? float.Parse(_informations["CameraControllerLimitDis"].value) : 0.02f;
        }
    }

    public float M_CameraControllerLimitOffect
    {
        get
        {
            return _informations.ContainsKey("CameraControllerLimitOffect") ? float.Parse(_informations["CameraControllerLimitOffect"].value) : 0.005f;
        }
    }

    public float M_CameraControllerCloseUPSpeed
    {
        get
        {
            return _informations.ContainsKey("CameraControllerCloseUPSpeed") ? float.Parse(_informations["CameraControllerCloseUPSpeed"].value) : 6f;
        }
    }

    #endregion

    public int M_InviteLeftTime {
        get {
            // Read with int.Parse, so the stored text must be a whole number; a value like "10.5"
            // throws instead of rounding.
            return _informations.ContainsKey("InviteLeftTime") ? int.Parse(_informations["InviteLeftTime"].value) : 10;
        }
    }

    /// <summary>
    /// 玩具的释放距离。
    /// 玩家能在哪个距离范围释放玩具。 
    /// </summary>
    public float M_ToyReleaseDistance{
        get {
            return _informations.ContainsKey("M_ToyReleaseDistance") ? float.Parse(_informations["M_ToyReleaseDistance"].value) : 1.5f;
        }
    }

    /// <summary>
    /// Converts text such as "(0.5, 0.38, -0.9)" into a Vector3 by stripping the parentheses,
    /// splitting on commas and parsing the first three pieces with the invariant culture, so '.' is
    /// the decimal point on every locale.
    /// </summary>
    private Vector3 parse(string pos)
    {
        // For "(0, 0.46, 0)" this gives "0", " 0.46" and " 0"; float.Parse accepts the leading
        // spaces. Pieces after the third are ignored, and fewer than three cannot be indexed.
        string[] p = pos.Replace("(", string.Empty).Replace(")", string.Empty).Split(',');
        return new Vector3(float.Parse(p[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture));
    }

    // 最近拾取减速度
    public string M_PickupDown
    {
        get
        {
            // Returned as raw text with "0" as the fallback; callers do their own parsing.
            return _informations.ContainsKey("pickup_motion_down") ? _informations["pickup_motion_down"].value : "0";
        }
    }

    public string M_PickupUp
    {
        get
        {
            return _informations.ContainsKey("pickup_motion_up") ? _informations["pickup_motion_up"].value : "0";
        }
    }

    public string M_UpperLimitOfInterActiveCommunity
    {
        get
        {
            // Also returned unparsed, with "0" when the row is missing.
            return _informations.ContainsKey("community_upperlimit_population") ? _informations["community_upperlimit_population"].value : "0";
        }
    }

    public string M_InterActivePlayerCount
    {
        get
        {
            // The fallback "30;40;50" is a semicolon-separated list, handed back unsplit.
            return _informations.ContainsKey("inter_active_player_count") ? _informations["inter_active_player_count"].value : "30;40;50";
        }
    }

    public float M_InterActiveSyncPosTime
    {
        get
        {
            return _informations.ContainsKey("inter_active_sync_time") ? float.Parse(_informations["inter_active_sync_time"].value) : 0.2f;
        }
    }

    // 雾参数
    public float getYunTime(bool isOpen)
    {
        // The flag chooses which key to read, and only that branch's text is parsed; each branch
        // falls back to "1".
        if (isOpen)
        {
            string value = _informations.ContainsKey("change_scene_yun_open") ? _informations["change_scene_yun_open"].value : "1";
            return float.Parse(value);
        }
        else {
            string value = _informations.ContainsKey("change_scene_yun_close") ? _informations["change_scene_yun_close"].value : "1";
            return float.Parse(value);
        }
    }


    // 玩具类型颜色
    public Color M_ToyColourationType(byte type) {

        // The key is built from the byte's decimal text, so type 3 reads row ToyColourationType3;
        // a type with no row gives white.
        if (_informations.ContainsKey("ToyColourationType"+type))
        {
            string tmp = _informations["ToyColourationType" + type].value;
            // Each comma-separated channel is divided by 255 to map 0..255 into Unity's 0..1
            // range: "255,128,0" becomes (1, about 0.502, 0).
            float[] colorTmp = System.Array.ConvertAll<string, float>(tmp.Split(','), s => float.Parse(s) / 255);
            // Only the first three channels are used and alpha is 1; a row with fewer than three
            // numbers cannot be indexed.
            return new Color(colorTmp[0], colorTmp[1], colorTmp[2]);
        }
        else
        {
            return Color.white;
        }
    }

    public float M_VertigoHeigh {
        get {
            return _informations.ContainsKey("vertigo_heigh") ? float.Parse(_informations["vertigo_heigh"].value) : -10f;
        }
    }

    public float M_VertigoTime {
        get {
            return _informations.ContainsKey("vertigo_time") ? float.Parse(_informations["vertigo_time"].value) : 3.1f;
        }
    }

    public int M_MapAreaMax {
        get
        {
            // The default bounds are symmetric, -35000000 to 35000000, and both fit in an int.
            return _informations.ContainsKey("map_area_max") ? int.Parse(_informations["map_area_max"].value) : 35000000;
        }
    }
    public int M_MapAreaMin {
        get
        {
            return _informations.ContainsKey("map_area_min") ? int.Parse(_informations["map_area_min"].value) : -35000000;
        }
    }

    public int M_MapAreaSize{
        get
        {
            return _informations.ContainsKey("map_area_size") ? int.Parse(_informations["map_area_size"].value) : 32;
        }
    }

    public int M_ShowMenuEffectLevel{
        get{
            return _informations.ContainsKey("show_menu_effect") ? int.Parse(_informations["show_menu_effect"].value) : 0;
        }
    }

    /// <summary>
    /// Backing cache for M_SuitIdleTime; 0 marks it as not yet loaded.
    /// </summary>
    private float m_suitIdleTime;
    public float M_SuitIdleTime {
        get {
            // Because 0 marks the empty cache, a configured value of 0 is looked up again on every
            // call, while a nonzero value is read once and kept even if the table changes later.
            if (m_suitIdleTime == 0) {
                m_suitIdleTime = _informations.ContainsKey("suit_idle_time") ? float.Parse(_informations["suit_idle_time"].value) : 3f;
            }
            return m_suitIdleTime;
        }
    }

    /// <summary>
    /// One table row: key is the name the properties look up, and value is its unparsed text.
    /// </summary>
    public class GlobalData
    {
        public string key;
        public string value;
    }
}
