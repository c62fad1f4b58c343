/*
 * Shows a preview of a character or a mount inside a RenderShow. Setting parts to a changed,
 * non-null array rebuilds the shown role. A nonzero entry 20 builds a mount; otherwise a player
 * avatar is built from default parts with each nonzero entry equipped over them. Each rebuild
 * deletes the previous RoleGroup through RoleFactory, and OnDestroy deletes the last one. The
 * avatar's gender and fallback motion come from the local player's data, not from the gender or
 * sex properties.
 */
using UnityEngine;


[RequireComponent(typeof(RenderShow))]
public class FashionShow : MonoBehaviour {

    /// <summary>
    /// Whenever parts is set to a non-null array it needs at least 21 entries, because CreateRole
    /// reads index 20 and CreatePlayer reads index 6.
    /// </summary>
    int[] playerParts;
	
    [SerializeField]
    private RenderShow renderShow;

    [SerializeField]
    private RoleShowRule roleShowRule;
	
	[SerializeField]
	private Gender _gender;
	
    public string[] extraFields;
    public GameObject[] extraItems;


    #region private members
    
    RoleGroup roleGroup = null;

    RoleInfo roleInfo = new RoleInfo();
	
    bool _refresh = false;

    string motionName;
    #endregion
    
    


    public Gender gender
    {
        get{ return _gender; }
		
		// The refresh flag is raised only when the value actually changes.
		set{ if(_gender != value){
				_refresh = true;
				_gender = value;
			}
		}
    }

    public byte sex
    {
		get { return (byte)_gender; }

        set
        {
            if ((byte)_gender != value)
            {
                _refresh = true;
                _gender = (Gender)value;
            }

        }
    }

    public int[] parts
    {
        get
        {
            return playerParts;
        }

        set
        {
            // Compares the arrays element by element. A null on either side counts as changed, so
            // setting null clears the parts without a rebuild. Example: going from [1,2] to [1,3]
            // differs at index 1 and rebuilds, while a new array with equal values does nothing.
            bool isEquals = (playerParts != null && value != null && playerParts.Length == value.Length);

            if (isEquals)
            {
                for (int i = 0; i != value.Length; ++i)
                {
                    if (playerParts[i] != value[i])
                    {
                        isEquals = false;

                        break;
                    }
                }
            }

            if (!isEquals)
            {
                if (value != null)
                {
                    // Turns the component on as well as raising the refresh flag.
                    enabled = _refresh = true;

                    playerParts = value; //必须在CreateRole前执行

                    CreateRole();
                }

                // For null this clears the stored parts; for a non-null array it repeats the
                // earlier assignment.
                playerParts = value;
            }
        }
    }

    void Awake()
    {
        // Chosen once, from the local player's gender: "w_ZS" for female, "m_ZS" for everyone
        // else.
        motionName = (DataShortcut.GetMyDatail().M_Gender == Gender.Female) ? "w_ZS" : "m_ZS";
       
    }

    void Start () 
    {
	}
	
	void OnDestroy()
	{
		//要做删除
		SingletonBehaviour<RoleFactory>.instance.DeleteRole(roleGroup);
	}
	
	void CreateRole () 
	{
        // Entry 20 holds the mount ID, and 0 means no mount.
        if (playerParts[20] == 0)
        {
            CreatePlayer();
        }
        else
        {
            CreateRider();
        }
	}
	
	void CreatePlayer()
	{
		Gender gender = DataShortcut.GetMyDatail().M_Gender;
		
	    roleInfo.InitMainRoleInfo(gender, "FashionShow");

	    // The default avatar for the player's gender is applied first, so parts left at 0 keep
	    // their default pieces.
	    int[] defaultAvatars = CommonUtil.GetArrayByString((gender == Gender.Female) ? Singleton<GlobalManager>.instance.defaultFemaleAvatarParts : Singleton<GlobalManager>.instance.defaultMaleAvatatParts);

        roleInfo.M_MainAvatar.SetDefaultParts(defaultAvatars);

        for (int i = 0; i < playerParts.Length; i++)
        {
            if (playerParts[i] != 0)
            {
                roleInfo.EquipMainRolePart(playerParts[i], 0, 0);
            }
        }

        SingletonBehaviour<RoleFactory>.instance.DeleteRole(roleGroup);
		
		roleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, false, roleShowRule);		

        roleGroup.transform.parent = renderShow.transform;

        roleGroup.transform.position = renderShow.transform.position;

        // The player view uses a field of view of 40, and the mount view uses 45.
        renderShow.cameraFieldOfView = 40;

        RoleShowHelper.Link(roleGroup, renderShow, null);

	    // A nonzero entry 6 plays the special parts motion. Otherwise the gender motion chosen in
	    // Awake is played from "Motion/".
	    if (playerParts[6]  != 0)
	    {
            roleGroup.PlaySpecialPartsMotion();
	    }
	    else
	    {
            roleGroup.PlaySpecialMotionByName(motionName, "Motion/");
	    }
	}

    void CreateRider()
    {
        int rider = playerParts[20];
        // The previous role is deleted here before the mount replaces it.
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(roleGroup);
        roleGroup = SingletonBehaviour<RoleFactory>.instance.CreateHost(rider);

        roleGroup.transform.parent = renderShow.transform;

        renderShow.cameraFieldOfView = 45;
        RoleShowHelper.Link(roleGroup, renderShow, null);
        roleGroup.transform.position = renderShow.transform.position;
        // Position and rotation come from the AchieveMountCoordinate entry keyed by the mount ID.
        // They are applied after the group is placed at the RenderShow origin.
        roleGroup.SetPlayerPos(Singleton<AchieveMountCoordinate>.instance[rider].M_Position);
        roleGroup.SetPlayerRotation(Singleton<AchieveMountCoordinate>.instance[rider].M_Rotation);
    }
}
