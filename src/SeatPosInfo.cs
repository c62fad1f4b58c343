/*
 * Shows one role model on this seat: CreatRole removes any role already made here through
 * RoleFactory, builds a new one from the given RoleInfo, parents it to this transform with reset
 * scale and position, and plays a pose chosen by gender.
 */
using UnityEngine;

public class SeatPosInfo : MonoBehaviour 
{
    [SerializeField]
    private RoleShowRule m_RoleShow;
    RoleGroup m_RoleGroup;
    public int m_posIndex;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void CreatRole(RoleInfo roleInfoMain)
    {
        RoleFactory.instance.DeleteRole(m_RoleGroup);

        m_RoleGroup = RoleFactory.instance.CreateRoles(roleInfoMain, null, m_RoleShow, false, false);
        m_RoleGroup.ChangeLayer("3D");
        m_RoleGroup.transform.SetParent(transform);
        m_RoleGroup.transform.localScale = Vector3.one;
        m_RoleGroup.transform.localPosition = Vector3.zero;
        m_RoleGroup.transform.localRotation = Quaternion.Euler(new Vector3(0, 270, 270));

        // Gender value 0 picks the woman pose, every other value the man pose.
        string name = (int)roleInfoMain.M_MainAvatar.M_Gender == 0 ? "pose_woman_001" : "pose_man_001";
        m_RoleGroup.PlaySpecialMotionByName(name, "Motion/ChangeMode");
    }

    public void DeleteRole()
    {
        RoleFactory.instance.DeleteRole(m_RoleGroup);
    }
}
