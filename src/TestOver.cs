/*
 * Debug probe printing to the console every frame and on mouse-over.
 */
using UnityEngine;

public class TestOver : MonoBehaviour
{
    void OnMouseOver()
    {
        print("OnMouseOver");
    }

    void Update()
    {
        print("Update");
    }
}
