/*
 * A persistent HUD camera with two fader sprites. Awake starts at full alpha with state "unfade",
 * so the screen begins covered. Each Fade call adds speed to alpha until 1, then sets state
 * "load"; each Unfade call subtracts it until 0, then sets "game". With speed 0.1 a full fade
 * takes about ten calls.
 */
using UnityEngine;

public class HUDCam : MonoBehaviour {

    SpriteRenderer Fader;
    SpriteRenderer Fader2;
    public static Color RGBA;
    public static float speed;

    public static HUDCam it;
    public static Camera cam;

    void Awake() {
        it = this;
        name = "HUDCamera";
        cam = GetComponent<Camera>();
        DontDestroyOnLoad(gameObject);
        Game.state = "unfade";

        RGBA = new Color(1f,1f,1f, 1f);

        speed = 0.1f;

        Fader = transform.Find("Fader").GetComponent<SpriteRenderer>();
        Fader2 = transform.Find("Fader2").GetComponent<SpriteRenderer>();
    }

    public void Fade() {
        RGBA.a += speed;
        if (RGBA.a > 1f) {
            RGBA.a = 1f;
            Game.state = "load";
        }

        Fader.color = RGBA;
        Fader2.color = RGBA;
    }

    public void Unfade() {
        RGBA.a -= speed;
        if (RGBA.a < 0f) {
            RGBA.a = 0f;
            Game.state = "game";
        }

        Fader.color = RGBA;
        Fader2.color = RGBA;
    }


}
