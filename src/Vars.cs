using UnityEngine;

/// <summary>
/// Value type of Game.O; nothing reads its members, so it has none.
/// </summary>
public class Vars : MonoBehaviour
{
}
