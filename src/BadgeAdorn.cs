/*
 * Keeps a badge display centred on a target point: the bone position plus BadgeOffset, or
 * BadgeOffset in the parent's space. ChangeAdornBadge turns on one ResourceLoad slot per badge id
 * and sets loaded, which also sets refresh. LateUpdate does nothing until loaded is true. It then
 * moves the badge every frame when alwaysUpdate is set; otherwise it moves it once after every
 * active loader has finished, and after that whenever the watched transform's position, rotation
 * or scale changes. Start picks the watched transform and a head offset that depends on the scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class BadgeAdorn: EventBehaviour {
	class BadgeAdornData {
		public Transform relativeTransfrom;		
		public Vector3 position;				
		public Vector3 eulerAngles;			
		public Vector3 scale;
		public bool alwaysUpdate;
		public bool refresh;
		public bool loaded;
	}
	public Transform bone;
	public ResourceLoad[] rLoads;
	public bool isControlX;
	public bool isControlY;

	BadgeAdornData data = new BadgeAdornData();
	Vector3 BadgeOffset = new Vector3(0, 0.27f);
	public bool BadgeAnimate = true;
	public Vector3 offsetHeadToBadge = new Vector3(0,0.05f,0.1f);
	BadgeSystemManager badgesystem { get { return Singleton<BadgeSystemManager>.instance; } }
	Transform relativeTransfrom { get { return data.relativeTransfrom; } set { data.relativeTransfrom = value; } }
	Vector3 position { get { return data.position; } set { data.position = value; } }
	Vector3 eulerAngles { get { return data.eulerAngles; } set { data.eulerAngles = value; } }
	Vector3 scale { get { return data.scale; } set { data.scale = value; } }
	bool alwaysUpdate { get { return data.alwaysUpdate; } set { data.alwaysUpdate = value; } }
	bool refresh { get { return data.refresh; } set { data.refresh = value; } }
	/// <summary>
	/// Setting this to true also sets refresh, so the next LateUpdate moves the badge again once
	/// loading is done.
	/// </summary>
	bool loaded { 
		get { return data.loaded; } 
		set {
			if(value) refresh = true;
			data.loaded = value;
		}
	}
	
	void Start() {
		foreach(var a in rLoads) {
			a.gameObject.layer = gameObject.layer;
		}
			
		// The watched transform is chosen only here, so changing BadgeAnimate later does not
		// change which transform is checked for movement.
		relativeTransfrom = BadgeAnimate? bone: transform;
		position = relativeTransfrom.position;
		eulerAngles = relativeTransfrom.eulerAngles;
		scale = relativeTransfrom.lossyScale;
		alwaysUpdate = Singleton<GlobalManager>.instance.alwaysFrameUpdateBadge;
		if(Singleton<SwitchSceneManager>.instance.GetCurState() == State.StateTalent)
			offsetHeadToBadge = new Vector3(-0.1f,0.05f,0.1f);
		else if(Singleton<SwitchSceneManager>.instance.GetCurState() == State.StateRoom)
			offsetHeadToBadge = new Vector3(0f,0.02f,0f);
	}
	
	void LateUpdate() {
		if(loaded) {
			if(alwaysUpdate) {
				setbadgeLineposition(isControlX, isControlY);
			} else if(refresh) {				
				// Only active slots are checked; slots past the badge count were switched off and
				// are skipped.
				bool isLoadFinish = true;
    			foreach (ResourceLoad rLoad in rLoads) {
					if (rLoad.gameObject.activeInHierarchy) {
						if (!rLoad.loadFinish) {
							isLoadFinish = false;
							break;
						}
					}
				}
				if (isLoadFinish) {
					setbadgeLineposition(isControlX, isControlY);
					refresh = false;
				}
				
			} else {
				Transform temp = relativeTransfrom;
				// The snapshot is updated only after a move, so an unchanged transform costs no
				// bounds calculation.
				if(position != temp.position || eulerAngles != temp.eulerAngles || scale != temp.lossyScale) {
					setbadgeLineposition(isControlX, isControlY);
					position = temp.position;
					eulerAngles = temp.eulerAngles;
					scale = temp.lossyScale;
				}
			}
		}
	}
	
	public void ChangeAdornBadge(List<int> badgeIds, Vector3 offset, bool animate = true, bool isControlX = false, bool isControlY = false) {
		ChangeAdornBadge(badgeIds);
		BadgeOffset = offset;
		BadgeAnimate = animate;
		this.isControlX = isControlX;
		this.isControlY = isControlY;
	}
	
	public void ChangeAdornBadge(List<int> badgeIds) {
		for(int i = 0; i < rLoads.Length; i++) {
			if(i < badgeIds.Count) {
				rLoads[i].gameObject.SetActive(true);
				// For example, id 12 loads the resource named "12_s".
				rLoads[i].resourceName = badgeIds[i]+"_s";
			} else {
				rLoads[i].gameObject.SetActive(false);
			}
		}
		// An empty list hides every slot and leaves loaded false, which stops all repositioning.
		loaded = badgeIds.Count > 0;
	}
	void setbadgeLineposition(bool isX, bool isY) {
		Bounds package = NGUIMath.CalculateAbsoluteWidgetBounds(transform,false,false);        
        Vector3 align = BadgeAnimate? bone.position + BadgeOffset : transform.parent.TransformPoint(BadgeOffset);
        // The controlled axes always use the bone-based point, whatever BadgeAnimate is; this
        // branch returns before offsetHeadToBadge is added.
        if(isX || isY)
        {
            Vector3 tempalign = bone.position + BadgeOffset;
            if(isX && !isY)
            {
                transform.position += new Vector3((tempalign.x - package.center.x), (align.y - package.center.y), (align.z - package.center.z));
            }
            else if(isY && !isX)
            {
                transform.position += new Vector3((align.x - package.center.x), (tempalign.y - package.center.y), (align.z - package.center.z));
            }
            else if (isX && isY)
            {
                transform.position += new Vector3((tempalign.x - package.center.x), (tempalign.y - package.center.y), (align.z - package.center.z));
            }
            return;
        }
        // Adding align minus the bounds centre moves that centre onto align; for example, centre
        // (1,0,0) and align (1,0.27,0) shift the badge by (0,0.27,0).
        transform.position += (align - package.center);
        transform.position += offsetHeadToBadge;
	}
}
