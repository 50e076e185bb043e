/*
 * Fits each camera's viewport to a centred 16:9 area whenever the screen size changes. A non-HUD
 * camera eases toward the static view point. A HUD camera turns Game.Mouse into the shared world
 * position MousePos and places the cursor object there.
 */
using UnityEngine;

public class CameraView : MonoBehaviour
{
    public bool isHUDCam; // если камера UI, то ей не надо двигаться
    /// <summary>
    /// Starts at zero, so the first CheckScreen call sets the viewport.
    /// </summary>
    Vector2 oldScreen;

    Camera cam;

    public bool ToTarget;
    public static Transform target;  // Таргет для камеры 
    public static Vector3 view; // Куда смотрит камера

    Transform trans;

    public float speed = 0.25f;
    public GameObject MouseCursor;
    public static Vector3 MousePos;

    void Awake()
    {
        trans = transform;
        cam = GetComponent<Camera>();
        CheckScreen();
    }

    void Start()
    {
        if (isHUDCam) return;

        view.x = trans.position.x;
        view.y = trans.position.y;
    }

    void Update()
    {
        CheckScreen();
        MoveToTarget();
        MouseCursorWork();
    }

    void CheckScreen()
    {
        if (oldScreen.x == Screen.width && oldScreen.y == Screen.height)
        { return; }

        oldScreen = new Vector2(Screen.width, Screen.height);

        // At 2560x1080, needWidth is 1920 and each side bar is 0.125, so the rect starts at x
        // 0.125 with width 0.75. At 1920x1200, each bar is 0.05, at top and bottom.
        float needWidth = Screen.height * (16f / 9f);
        if (Screen.width > needWidth)
        {
            float width = (Screen.width - needWidth) / Screen.width * 0.5f;
            cam.rect = new Rect(width, 0f, 1f - (width * 2f), 1f);
        }
        else
        {
            float height = (Screen.height - (Screen.width * (9f / 16f))) / Screen.height * 0.5f;
            cam.rect = new Rect(0, height, 1f, 1f - (height * 2f));
        }
    }

    void MoveToTarget()
    {
        if (isHUDCam) return;

        Vector3 need = new Vector3(view.x, view.y, trans.position.z);
        // Unity clamps the fraction at 1, so a large Game.deltaB * speed snaps the camera to view.
        trans.position = Vector3.Lerp(trans.position, need, Game.deltaB * speed);
    }

    void MouseCursorWork()
    {
        if (!isHUDCam)
        { return; }

        MousePos = cam.ViewportToWorldPoint(new Vector3(Game.Mouse.x, Game.Mouse.y, 1));

        if (Application.platform == RuntimePlatform.Android)
        { return; }

        bool canShow = true;
        if (Game.state == "fade" || Game.state == "unfade" || Game.state == "load")
        { canShow = false; }

        // The cursor is parked at local z -200 during fade, unfade or load, or when
        // Game.I["Mouse"] is not 1.
        if (Game.I["Mouse"] == 1 && canShow)
        { MouseCursor.transform.position = MousePos; }
        else
        { MouseCursor.transform.localPosition = new Vector3(0, 0, -200f); }
    }
}
