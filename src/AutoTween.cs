/*
 * Scrolls a label across its parent panel's clip area when its text is wider than that area, and
 * restores it once the text fits. Awake caches the components, starting position and clip size.
 * Start polls once a second, acting only when the text has changed.
 */
using UnityEngine;

public class AutoTween : MonoBehaviour {
	
	UILabel thisLabel;
	TweenPosition tween;
	UIPanel panel;
	string labelContent = string.Empty;
	float clipz;
	float clipw;
	Vector3 defaultVec;
	
	void Awake() {
		thisLabel = this.transform.GetComponent<UILabel>();
		defaultVec = transform.localPosition;
		tween = this.transform.GetComponent<TweenPosition>();
		panel = this.transform.parent.transform.GetComponent<UIPanel>();
		clipz = panel.clipRange.z;
		clipw = panel.clipRange.w;
	}
	
	// Use this for initialization
	void Start () {		
		InvokeRepeating("StartTween", 0.3f, 1f);
	}
	
	void StartTween() {
		string thisLabelContent = thisLabel.text;
		if(tween != null && labelContent != thisLabelContent) {
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform.parent, transform, true, false);
			if(!tween.enabled) {
				if(!Mathf.Approximately(bounds.size.x, panel.clipRange.z)) {
					if(bounds.size.x > clipz) {
						panel.clipRange = new Vector4(0, 0, clipz, clipw);
						transform.localPosition = new Vector3(0, 0, -1);
						// Placed half the clip width plus half the label width off each edge; clip
						// 200 and label 300 give from 250, to -250, and duration
						// (|250-300|+200)/40 = 6.25.
						tween.from = new Vector3((panel.clipRange.z + bounds.size.x) / 2, tween.from.y, tween.from.z);
						tween.to = new Vector3(-(panel.clipRange.z + bounds.size.x) / 2, tween.to.y, tween.to.z);
		           		tween.duration = Mathf.Abs((Mathf.Abs(tween.from.x - bounds.size.x) + panel.clipRange.z) / 40);
						tween.enabled = true;
					}
				}
			}else {
				// A running scroll is stopped and the label put back at its starting position.
				if(bounds.size.x < clipz) {
					transform.localPosition = defaultVec;
					tween.enabled = false;
				}
			}
			labelContent = thisLabelContent;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
