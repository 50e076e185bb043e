/*
 * Drags a handle along the segment from its bar's position (MinPos) to its own starting position
 * (MaxPos) and keeps an integer game variable in step with it. Init must run first to set both
 * ends and place the handle from the variable. While the mouse button pressed over the handle
 * stays down, each frame moves it to the cursor, projects it onto the line, clamps it between the
 * ends and writes the value.
 */
using UnityEngine;

public class Scroll2D : MonoBehaviour
{
    [HideInInspector]
    public Vector3 MinPos, MaxPos;
    [HideInInspector]
    public Vector3 ScrollDirection;
    float MaxDist;
    Bar2D MyBar;
    Vector3 dragOffset;
    bool isDrag;

    public void Init(Bar2D _bar)
    {
        MyBar = _bar;
        MaxPos = transform.localPosition;
        MinPos = new Vector3(MyBar.trans.localPosition.x, MyBar.trans.localPosition.y, MaxPos.z);
        MaxDist = Vector3.Distance(MinPos, MaxPos);
        ScrollDirection = MaxPos - MinPos;
        AwakePosition();
    }

    public void PositionWork(float _f)
    {
        transform.localPosition = Vector3.Lerp(MinPos, MaxPos, _f);
    }

    // Update is called once per frame
    void Update()
    {
        DragWork();
    }

    void OnMouseOver()
    {
        if (Input.GetMouseButtonDown(0))
        {
            dragOffset = CameraView.MousePos - transform.position;
            dragOffset.z = 0;
            isDrag = true;
        }
    }

    void DragWork()
    {
        if (isDrag)
        {
            if (!Input.GetMouseButton(0))
            {
                isDrag = false;
            }
            else
            {
                isDrag = true;
                Vector3 _pp = CameraView.MousePos - dragOffset;
                // Moves under 0.01 units, measured in x and y only, are ignored.
                if (Vector2.Distance(_pp, transform.position) < 0.01f)
                {
                    return;
                }
                transform.position = _pp;
                transform.localPosition = GetNearPointToLine(transform.localPosition, MinPos, MaxPos);
                transform.localPosition = Clamp(transform.localPosition);
                if (MyBar.GameVariable != string.Empty)
                {
                    // Value falls with distance from MaxPos: MaxVariable 10 with the handle a
                    // quarter of the way from MaxPos gives 10 - (int)2.5 = 8.
                    int _var = MyBar.MaxVariable - (int)(Vector3.Distance(transform.localPosition, MaxPos) / MaxDist * MyBar.MaxVariable);
                    Game.I[MyBar.GameVariable] = _var;
                }
            }
        }
    }

    Vector3 GetNearPointToLine(Vector3 _p, Vector3 _a, Vector3 _b)
    {
        return _a + Vector3.Project(_p - _a, _b - _a);
    }

    public Vector3 Clamp(Vector3 _v3)
    {
        // Per-axis limits to the box spanned by the ends cut off projections past either end.
        _v3.x = Mathf.Clamp(_v3.x, Mathf.Min(MinPos.x, MaxPos.x), Mathf.Max(MinPos.x, MaxPos.x));
        _v3.y = Mathf.Clamp(_v3.y, Mathf.Min(MinPos.y, MaxPos.y), Mathf.Max(MinPos.y, MaxPos.y));
        _v3.z = Mathf.Clamp(_v3.z, Mathf.Min(MinPos.z, MaxPos.z), Mathf.Max(MinPos.z, MaxPos.z));
        return _v3;
    }

    public void AwakePosition()
    {
        if (MyBar.GameVariable != string.Empty)
        {
            // Inverse mapping: value 5 of 10 puts the handle halfway from MinPos toward MaxPos.
            float _f = 1.0f * Game.I[MyBar.GameVariable] / MyBar.MaxVariable;
            Vector3 _v = ScrollDirection * _f;
            transform.localPosition = MinPos + _v;
        }
    }
}
