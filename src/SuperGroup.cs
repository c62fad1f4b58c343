using UnityEngine;

/// <summary>
/// Scene layout row: eight member slots, each a position and an action, plus the camera; vectors
/// are "x,y,z" text.
/// </summary>
public class SuperGroupSceneInfo
{
    /// <summary>
    /// The comments on the fields give the expected text format of each value.
    /// </summary>
    public byte m_ID;                //Id
    public string m_Slot0_Vector;    //位置0		(x,y,z)
    public string m_Slot0_Motion;    //动作0		(ActionID)
    public string m_Slot1_Vector;    //位置1		(x,y,z)
    public string m_Slot1_Motion;    //动作1		(ActionID)
    public string m_Slot2_Vector;    //位置2		(x,y,z)
    public string m_Slot2_Motion;    //动作2		(ActionID)
    public string m_Slot3_Vector;    //位置3		(x,y,z)
    public string m_Slot3_Motion;    //动作3		(ActionID)
    public string m_Slot4_Vector;    //位置4		(x,y,z)
    public string m_Slot4_Motion;    //动作4		(ActionID)
    public string m_Slot5_Vector;    //位置5		(x,y,z)
    public string m_Slot5_Motion;    //动作5		(ActionID)
    public string m_Slot6_Vector;    //位置6		(x,y,z)
    public string m_Slot6_Motion;    //动作6		(ActionID)
    public string m_Slot7_Vector;    //位置7		(x,y,z)
    public string m_Slot7_Motion;    //动作7		(ActionID)
    public string m_Camera_Vector;   //相机位置	(x,y,z)
    public string m_Camera_Rotate;   //相机朝向	(x,y,z)

}

/// <summary>
/// Flag list collection; selectIndex just stores the value with no range check.
/// </summary>
public class SuperTeamFlagCollection : DataCollection<SuperTeamFlag, string>
{
    private int m_SelctIndex;

    public SuperTeamFlagCollection()
    {

    }
    public override int selectIndex
    {
        get
        {
            return m_SelctIndex;
        }
        set
        {
            m_SelctIndex = value;
        }
    }
}
public class SuperTeamFlag
{
    private string m_Flag;
    public SuperTeamFlag()
    {

    }
    public void SetFlag(string flag)
    {
        m_Flag = flag;
    }
    public string M_Flag
    {
        get
        {
            return m_Flag;
        }
    }
}
