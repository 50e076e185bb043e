/*
 * Slides a one-line notice in and out: Run sets the text and snaps the panel to initPos, then
 * Update eases it toward the position it had at Start while timer is positive, and back to initPos
 * after. Start turns initPos from an offset into a local position.
 */
using UnityEngine;
using TMPro;

public class Message : MonoBehaviour
{
    TMP_Text textMesh;
    public Vector3 initPos = new Vector3(0, 10, 0);
    float timer;
    public float speed = 0.25f;
    Transform trans;
    Vector3 movePos;

    public static Message it;

    void Awake()
    {
        it = this;
        trans = transform;
        textMesh = transform.Find("Text").GetComponent<TMP_Text>();
    }

    void Start()
    {
        movePos = trans.localPosition;
        initPos = movePos + initPos;
        trans.localPosition = initPos;
    }

    public void Run(string text)
    {
        // A repeat of the text still on show is ignored so the slide does not restart.
        if (timer > 0.001f && textMesh.text == text)
        {
            return;
        }
        timer = 2;
        textMesh.text = text;
        trans.localPosition = initPos;
    }

    void Update()
    {
        UpdateOffset();
    }

    void UpdateOffset()
    {
        if (timer <= 0)
        {
            trans.localPosition = Vector3.Lerp(trans.localPosition, initPos, speed * Game.deltaB);
        }
        else
        {
            timer -= Game.deltaB * 0.02f;
            trans.localPosition = Vector3.Lerp(trans.localPosition, movePos, speed * Game.deltaB);
        }
    }
}
