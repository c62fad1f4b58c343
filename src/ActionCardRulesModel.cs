/*
 * Declares the action card rule table as a singleton collection indexed through field 1, and the
 * per-item rule record it holds.
 */
using System;

public class ActionCardRulesModel : CollectionSingleton<ActionCardRulesModel, ActionCardRule, int>
{
    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }
}
public class ActionCardRule  
{
    public  UInt32 m_ItemCode;
    public byte m_Type;
    public string m_Actions;
    public string m_Effects;
    public byte m_ActionLength;
    public string m_Speak;
    public string m_PlayDistance;
}
