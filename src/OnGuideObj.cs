/*
 * Marks the target of a guide step with a finger icon that follows the target each frame. The step
 * ends, with this component destroyed and the step callback called with 0, when the target gets
 * the configured touch or the icon has no parent. In forced mode it adds raycast filters to
 * UICamera, FingerTouch and FingerDrag so other objects are passed over and drags are swallowed.
 * It also turns off 3D camera dragging and eases that camera toward the target. Pop-up events lift
 * and restore the filters, and OnDestroy removes them and broadcasts ForceGuideState false. The
 * chained setters must be called before StartGuide.
 */
using UnityEngine;

public class OnGuideObj : MonoBehaviour {

    protected GuideDirection guideDir = GuideDirection.noIcon;

    private GameObject guideObjIcon;
   
    private static GameObject cameraMask;

    protected bool isForceGuide;
    protected StepOverDelegate stepOverCallBack;
    /// <summary>
    /// Counts pop-ups opened during a forced step; the filters stay only while this count is at
    /// most 1.
    /// </summary>
    protected int newPopUpCount;
    protected UIButtonMessage.Trigger trigger;

    private FingerDrag _fingerDrag;
    /// <summary>
    /// The icon is scaled 1.5 times in x and y over a 3D target and left at unit scale over a 2D
    /// one.
    /// </summary>
    private Vector3 scaleIn3D = new Vector3(1.5f, 1.5f, 1);
    private Vector3 scaleIn2D = Vector3.one;

    private bool isObjCanClick;
    private bool isTouchClose;

    private RaycastHit hitInfo;
    private Camera objCamera;
    private Camera iconCamera;

    /// <summary>
    /// With a generic UI event handler, clicks arrive through UIEventListener, and the OnClick,
    /// OnPress and OnDoubleClick message methods do nothing, so a trigger is not handled twice.
    /// </summary>
    private bool hasGenericEventHandler = false;

    /// <summary>
    /// Camera x position that LateUpdate eases toward the target.
    /// </summary>
    private float tempCamPos;
    private FingerDrag fingerDrag {
        get {
            // Found only for objects on the "3D" layer, otherwise null, and cached after the first
            // lookup.
            if (_fingerDrag == null && gameObject.layer == LayerMask.NameToLayer("3D")) {
                _fingerDrag = NGUITools.FindCameraForLayer(gameObject.layer).gameObject.GetComponent<FingerDrag>();
            }
            return _fingerDrag;
        }
    }

    private string centerIconName {
        get {
            // Forced steps use the plain finger asset and other steps the "_small" one;
            // SetGuideIcon and DestroyGuideIcon both build the path from this name.
            return isForceGuide ? "NewClickFinger" : "NewClickFinger_small";
        }
    }

    private Camera M_ObjCamera {
        get {
            if (objCamera == null) {
                objCamera = NGUITools.FindCameraForLayer(gameObject.layer);
            }
            return objCamera;
        }
    }

    void Start() {
        if (gameObject.layer == LayerMask.NameToLayer("3D")) {
            // Camera easing starts from the camera's current x.
            tempCamPos = fingerDrag.gameObject.transform.position.x;
        }
    }

    void OnEnable() {
        if (guideObjIcon != null && !guideObjIcon.activeSelf) {
            guideObjIcon.SetActive(true);
        }
    }

    void OnDisable() {
        if (guideObjIcon != null && guideObjIcon.activeSelf) {
            guideObjIcon.SetActive(false);
        }
    }

    void Update() {
        if (guideObjIcon != null) {
            if (gameObject.layer != LayerMask.NameToLayer("3D")) {
                guideObjIcon.transform.localScale = scaleIn2D;
                // For 2D, the icon goes to the collider centre, then its local z is set 10 less
                // than the target's local z.
                guideObjIcon.transform.position = gameObject.GetComponent<Collider>().bounds.center;
                guideObjIcon.transform.localPosition = new Vector3(guideObjIcon.transform.localPosition.x, guideObjIcon.transform.localPosition.y, gameObject.transform.localPosition.z - 10);
            } else {
                guideObjIcon.transform.localScale = scaleIn3D;
                // For 3D, the collider centre is projected to the screen with the target's camera
                // and back into the world with the icon's camera, so the icon sits over the 3D
                // object; z is taken from the icon camera.
                Vector3 targetPos = M_ObjCamera.WorldToScreenPoint(gameObject.GetComponent<Collider>().bounds.center);
                Vector3 dir = iconCamera.ScreenToWorldPoint(targetPos);
                guideObjIcon.transform.position = new Vector3(dir.x, dir.y, iconCamera.gameObject.transform.position.z);
            }

            // An icon without a parent ends the step.
            if (guideObjIcon.transform.parent == null) {
                GuideHandleTrigger();
            }
        }
    }

    void LateUpdate() {
        if (gameObject.layer == LayerMask.NameToLayer("3D") && isForceGuide) {
            // Moves at most 0.02 units per frame; for example, going from x 0 to x 1 takes 50
            // frames.
            tempCamPos = Mathf.MoveTowards(tempCamPos, gameObject.transform.position.x, 0.02f);
            fingerDrag.SetCameraPos(tempCamPos);
        }
    }

    public OnGuideObj SetIsForceGuide(bool isForceGuide) {
        this.isForceGuide = isForceGuide;
        return this;
    }

    public OnGuideObj SetGuideDir(GuideDirection guideDir) {
        this.guideDir = guideDir;
        return this;
    }

    public OnGuideObj SetStepCallBack(StepOverDelegate stepOverCallBack) {
        this.stepOverCallBack = stepOverCallBack;
        return this;
    }

    public void SetTouchClose(bool isTouchClose) {
        this.isTouchClose = isTouchClose;
    }

    public void SetTrigger(UIButtonMessage.Trigger _trigger) {
        trigger = _trigger;
    }

    public void StartGuide() {

        if (isForceGuide) {
            UICamera.rayCastIgnoreCallBack += CheckIgnore;
            FingerTouch.rayCastIgnoreCallBack += CheckIgnore;

            UICamera.eventCallBack += OnDragListener;
            FingerTouch.eventIgnoreCallBack += OnDragListener;

            if (SwitchSceneManager.instance.GetCurState() == State.StateInterActiveCommunity) {
                FingerDrag.fingerDragRayCastCallBack += CheckFingerDragIgnore;
            }

            SetGuideIcon(guideDir);

            newPopUpCount = 0;

            GlobleEventController.instance.AddEventHandler(GlobleEvent.PopUpOpen, OnPopUpOpen);
            GlobleEventController.instance.AddEventHandler(GlobleEvent.PopUpClose, OnPopUpClose);

            // OnDestroy broadcasts false to close this state.
            GlobleEventController.instance.TriggerEvent(GlobleEvent.ForceGuideState, true);
        } else if (!isForceGuide) {
            SetGuideIcon(guideDir);
        }

        // The check runs once, at StartGuide.
        if (UICamera.genericEventHandler != null) {
            UICamera.eventCallBack += UIEventListener;
            hasGenericEventHandler = true;
        }

        // Camera dragging is turned off for the step and turned back on in OnDestroy.
        if (gameObject.layer == LayerMask.NameToLayer("3D") && isForceGuide && fingerDrag != null) {
            fingerDrag.allowDrag = false;
        }
    }

    //function listen
    private void OnClick() {
        if (trigger == UIButtonMessage.Trigger.OnClick && !hasGenericEventHandler) {
            GuideHandleTrigger();
        }
    }

    private void OnPress(bool isPress) {
        if (isPress && trigger == UIButtonMessage.Trigger.OnPress && !hasGenericEventHandler) {
            GuideHandleTrigger();
        } else if (!isPress && trigger == UIButtonMessage.Trigger.OnRelease && !hasGenericEventHandler) {
            GuideHandleTrigger();
        }
    }

    private void OnDoubleClick() {
        if (trigger == UIButtonMessage.Trigger.OnDoubleClick && !hasGenericEventHandler) {
            GuideHandleTrigger();
        }
    }

    private void GuideHandleTrigger() {
        Stop();
        // Stop runs first, so the icon and this component are gone before the next step starts.
        stepOverCallBack(0);
    }

    public void Stop() {
        DestroyGuideIcon();
        // Removes only this component, not the target object; OnDestroy then removes the hooks.
        DestroyImmediate(this);
    }

    void OnDestroy() {
        if (isForceGuide) {
            UICamera.rayCastIgnoreCallBack -= CheckIgnore;
            FingerTouch.rayCastIgnoreCallBack -= CheckIgnore;

            UICamera.eventCallBack -= OnDragListener;
            FingerTouch.eventIgnoreCallBack -= OnDragListener;

            // Removed even if never added, since removing a delegate that is not subscribed
            // changes nothing.
            FingerDrag.fingerDragRayCastCallBack -= CheckFingerDragIgnore;

            GlobleEventController.instance.RemoveEventHandler(GlobleEvent.PopUpOpen, OnPopUpOpen);
            GlobleEventController.instance.RemoveEventHandler(GlobleEvent.PopUpClose, OnPopUpClose);

            GlobleEventController.instance.TriggerEvent(GlobleEvent.ForceGuideState, false);
        }

        UICamera.eventCallBack -= UIEventListener;

        if (fingerDrag != null) {
            fingerDrag.allowDrag = true;
        }
    }

    private void OnPopUpOpen(params object[] objs) {
        // The first pop-up (count 0 to 1) keeps the filters; the second (count 1 to 2) removes
        // them.
        if (newPopUpCount == 1) {
            UICamera.rayCastIgnoreCallBack -= CheckIgnore;
            FingerTouch.rayCastIgnoreCallBack -= CheckIgnore;

            UICamera.eventCallBack -= OnDragListener;
            FingerTouch.eventIgnoreCallBack -= OnDragListener;

            FingerDrag.fingerDragRayCastCallBack -= CheckFingerDragIgnore;
        }

        newPopUpCount += 1;
    }

    private void OnPopUpClose(params object[] objs) {
        if (newPopUpCount > 0) {
            newPopUpCount -= 1;
            // Filters return when the count drops back to 1; a drop from 1 to 0 leaves them as
            // they are.
            if (newPopUpCount == 1) {
                UICamera.rayCastIgnoreCallBack += CheckIgnore;
                FingerTouch.rayCastIgnoreCallBack += CheckIgnore;

                UICamera.eventCallBack += OnDragListener;
                FingerTouch.eventIgnoreCallBack += OnDragListener;

                // The FingerDrag filter is only added in this scene state, matching StartGuide.
                if (SwitchSceneManager.instance.GetCurState() == State.StateInterActiveCommunity) {
                    FingerDrag.fingerDragRayCastCallBack += CheckFingerDragIgnore;
                }
            }
        }
    }

    private GameObject SetGuideIcon(GuideDirection guideDir) {
        AssetManager<GameObject>.instance.folder = string.Empty;
        // The icon is created in OnGuideIconLoadFinish, not here.
        AssetManager<GameObject>.instance.LoadAsset(this, "Fingers/" + centerIconName, centerIconName, OnGuideIconLoadFinish, GuideDirection.center);
        return null;
    }

    private void DestroyGuideIcon() {

        if (guideObjIcon != null) {
            DestroyImmediate(guideObjIcon);
        }
        // Unloads with the same path and callback used for the load.
        AssetManager<GameObject>.instance.Unload("Fingers/" + centerIconName, centerIconName, OnGuideIconLoadFinish);
    }

    private void OnGuideIconLoadFinish(GameObject asset, object[] args) {
        // A null asset leaves no icon, so Update does nothing, but input can still end the step.
        if (asset == null) {
            LogManager.instance.DebugLog("NewPlayerGuide: click finger asset is null " + this.gameObject.name);
            return;
        }

        guideObjIcon = Instantiate(asset);

        if (this.gameObject.transform.parent == null) {
            LogManager.instance.DebugLog("NewPlayerGuide: click finger parent is null " + this.gameObject.name);
        }

        //点击物体的父节点有裁剪物体会把 clickFinger裁剪掉

        if (this.gameObject.transform.GetComponentInParent<UIDraggablePanel>() != null) {
            guideObjIcon.GetComponentInChildren<UIPanel>().clipping = UIDrawCall.Clipping.None;
        }

        // The icon becomes a sibling of the target at its local position; if the target has no
        // parent, the next Update ends the step.
        guideObjIcon.transform.parent = this.gameObject.transform.parent;
        guideObjIcon.transform.localPosition = this.gameObject.transform.localPosition;
        guideObjIcon.transform.localScale = Vector3.one;

        if (this.gameObject.transform.GetComponentInParent<UIPanel>() != null
            && this.gameObject.transform.GetComponentInParent<UIPanel>().clipping == UIDrawCall.Clipping.HardClip) {
            guideObjIcon.GetComponentInChildren<UIPanel>().clipping = UIDrawCall.Clipping.None;
        }

        // The icon camera is found from the prefab's own layer, before a 2D target's layer is
        // copied onto the icon.
        iconCamera = NGUITools.FindCameraForLayer(guideObjIcon.layer);
        if (gameObject.layer != LayerMask.NameToLayer("3D")) {
            guideObjIcon.layer = gameObject.layer;
        }

        LogManager.instance.DebugLog("NewPlayerGuide: click finger asset load successfully " + this.gameObject.name);
    }

    /// <summary>
    /// A raycast at the target's screen centre first checks cover: if another collider is hit, this
    /// returns false for any object. Otherwise it returns true for objects that are neither the
    /// target nor on the GUIDE layer.
    /// </summary>
    bool CheckIgnore(GameObject obj) {
        RaycastHit hit = new RaycastHit();
        UICamera.Raycast(M_ObjCamera.WorldToScreenPoint(gameObject.GetComponent<Collider>().bounds.center), out hit);
        if (hit.collider != null && hit.collider.gameObject != gameObject) {
            return false;
        }

        if (obj != gameObject && obj.layer != LayerMask.NameToLayer("GUIDE")) {
            return true;
        }
        return false;
    }

    bool CheckFingerDragIgnore(GameObject obj) {
        // Returns true for every object except the target.
        if (obj != gameObject) {
            return true;
        }
        return false;
    }

    bool UIEventListener(string funcName, GameObject go, object obj) {

        // click
        if (funcName.Equals("OnClick") && UICamera.currentTouch.pressed == gameObject) {
            GuideHandleTrigger();
        }

        return false;
    }

    bool OnDragListener(string funcName, GameObject go, object obj) {

        // Returns true for the three drag or swipe event names and false for all others.
        if (funcName.Equals("OnDrag") || funcName.Equals("OnFingerDrag") || funcName.Equals("OnFingerSwipe")) {
            return true;
        }

        return false;
    }
}
