/*
 * Places a HUD element at an optional viewport anchor of the HUD or main camera, recomputed only
 * when the screen size changes, and slides it toward that spot. When ForceOff is set, or a menu is
 * open with NoShowInPause, it slides to the spot plus offsetPos instead. Start places it at that
 * offset, so it slides in. With QuakeOn, Game.CAM_Y is added to world y while Game.QUAKE is
 * positive.
 */
using UnityEngine;

public class HUDFX : MonoBehaviour {


    public bool mainCameraParent;
    public bool NoShowInPause;

    [Header("SOFT OFFSET MOVING")]
    public bool OffsetOn = true;
    public Vector3 offsetPos = new Vector3(0f, 10f, 0f);
    public float speed = 0.3f;
    
    [Header("SCREEN ANCHOR POSITION")]
    public bool ScreenPosOn;
    public Vector2 ScreenPos;
    
    [HideInInspector]
    public Vector2 oldScreen;

    public bool QuakeOn;
    public bool onHUDCam=true;

    [HideInInspector]
    public bool ForceOff;


    Vector3 initScale;
    Vector3 initPos;
    Vector3 targetPos;
    Transform trans;

    void Awake() {
        trans = transform;
    }

    void Start() {
        initScale = trans.localScale;
        initPos = trans.localPosition;
        targetPos = initPos;
        UpdateHUDPos();
        if (OffsetOn) transform.localPosition = targetPos + offsetPos;
    }

    void LateUpdate() {

        UpdateHUDPos();

        UpdateOffset();
	}

    public void ON(bool tg) {
        ForceOff = !tg;
    }

    void UpdateOffset(){
        if (!OffsetOn) return;
        Vector3 pos = Vector3.zero;
        if (!ForceOff) {
            if (NoShowInPause && Game.Menus.Count > 0) pos = offsetPos;
        } else {
            pos = offsetPos;
        }

        // The lerp factor is speed * Game.deltaB; at 0.3 and deltaB 1 each call covers 30 percent
        // of the remaining distance.
        transform.localPosition = Vector3.Lerp(transform.localPosition, targetPos + pos, speed * Game.deltaB);

        if (QuakeOn) {
            if (Game.QUAKE > 0f) {
                Vector3 vec = transform.position;
                vec.y += Game.CAM_Y;
                transform.position = vec;
            }
        }
    }

    void UpdateHUDPos(){
        if (!ScreenPosOn) return;
        if (oldScreen.x == Screen.width && oldScreen.y == Screen.height) return;
        oldScreen = new Vector2(Screen.width, Screen.height);
        // The anchor sets the position directly; with OffsetOn the result becomes targetPos and
        // the old position is restored, so the element slides to a new anchor instead of jumping.
        Vector3 offsetMem = transform.localPosition;
        if (onHUDCam) {
            transform.position = HUDCam.cam.ViewportToWorldPoint(new Vector3(ScreenPos.x, ScreenPos.y, HUDCam.cam.nearClipPlane));
        } else {
            // Parents to the main camera only if the object has no parent.
            if (mainCameraParent && !transform.parent) transform.parent = Camera.main.transform;
            transform.position = Camera.main.ViewportToWorldPoint(new Vector3(ScreenPos.x, ScreenPos.y, Camera.main.nearClipPlane));
        }
        Vector3 pos = transform.localPosition;
        // Only x and y come from the anchor; local z stays at its starting value.
        pos.z = initPos.z;
        transform.localPosition = pos;

        if (OffsetOn) {
            targetPos = transform.localPosition;
            transform.localPosition = offsetMem;
        }

    }
}
