/*
 * Moves a marker onto the static target each LateUpdate, or onto targetBlock when isBlockTarget is
 * set. It hides by setting z to -100 while a menu is open, while the target is inactive, or for
 * the normal marker while Match3.it exists. When the tracked transform changes, CameraView.view is
 * set to its position.
 */
using UnityEngine;

public class Direction : MonoBehaviour {

    public static Transform target;
    public static Transform targetBlock;
    public bool isBlockTarget;
    private Transform oldTarget;
    private Vector3 startPosition;
    private Transform targ;

    void Start() {
        startPosition = transform.position;
    }

	void LateUpdate () {
        if (!isBlockTarget) {
            targ = target;
        } else {
            targ = targetBlock;
        }

        if (targ)  {
            Vector3 vec = targ.position;
            bool canShow = true;
            if (Match3.it && !isBlockTarget) canShow = false;
            if (Game.Menus.Count > 0) canShow = false;
            if (!targ.gameObject.activeInHierarchy) canShow = false;

            if (canShow) {
                vec.z = startPosition.z;
            }else{
                vec.z = -100f;
            }
            
            //CLAMP
            if (!isBlockTarget) {
                // Viewport x runs from 0.21 to 1, so the normal marker never enters the left 21
                // percent of the screen; block markers are not clamped.
                Vector3 screenMin = Camera.main.ViewportToWorldPoint(new Vector3(0.21f, 0f, 1f));
                Vector3 screenMax = Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f, 1f));
                vec.x = Mathf.Clamp(vec.x, screenMin.x, screenMax.x);
                vec.y = Mathf.Clamp(vec.y, screenMin.y, screenMax.y);
            }
            transform.position = vec;
        }else{
            transform.position += new Vector3(0,0,-100f);
        }

        if(targ && oldTarget!=targ){
            oldTarget = targ;
            CameraView.view = new Vector3(targ.position.x, targ.position.y, 0f);
        }
	}

}
