/*
 * Plays a splash sequence on this object's SpriteRenderer. Each sprite fades in at 2.5 alpha per
 * second (0.4 s), holds for 1.5 s and fades out, then the next one starts. After the last sprite,
 * or at once when the array is empty, it calls Game.it.LoadLEVEL with FirstLevel and disables
 * itself. Escape or a left click sends the current sprite straight to fading out from its present
 * alpha.
 */
using UnityEngine;

public class LogoRead : MonoBehaviour
{
    public Sprite[] logo;
    public string FirstLevel = "TITLE";

    private string Mode = "on";
    private int CurrentLogo = 0;
    private float Alpha = 0;
    private float timer = 0;
    private SpriteRenderer rend;

    void Start()
    {
        if (logo.Length <= 0)
        {
            Game.it.LoadLEVEL(FirstLevel, string.Empty, 0.0f);
            this.enabled = false;
        }
        else
        {
            rend = this.GetComponent<SpriteRenderer>();
            rend.sprite = logo[0];
            rend.color = new Color(1, 1, 1, 0);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown("escape") || Input.GetMouseButtonDown(0))
        {
            Mode = "off";
        }
        switch (Mode)
        {
            case "on":
                Alpha += (2.5f * Time.deltaTime);
                if (Alpha >= 1)
                {
                    timer = Time.time + 1.5f;
                    Alpha = 1;
                    Mode = "delay";
                }
                rend.color = new Color(1, 1, 1, Alpha);
                break;

            case "delay":
                if (timer <= Time.time)
                {
                    Mode = "off";
                }
                break;

            case "off":
                Alpha -= (2.5f * Time.deltaTime);
                if (Alpha <= 0)
                {
                    Alpha = 0;
                    // Alpha is already 0 here, so the sprite swap below keeps the next logo
                    // invisible until its own fade-in.
                    CurrentLogo++;

                    if (logo.Length <= CurrentLogo)
                    {
                        Game.it.LoadLEVEL(FirstLevel, string.Empty, 0.0f);
                        this.enabled = false;
                        return;
                    }
                    else
                    {
                        Mode = "on";
                    }
                }
                rend.sprite = logo[CurrentLogo];
                rend.color = new Color(1, 1, 1, Alpha);
                break;
        }
    }
}
