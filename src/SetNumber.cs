using UnityEngine;

/// <summary>
/// Sits on each room trigger and names the room the player enters there.
/// </summary>
public class SetNumber : MonoBehaviour
{
    public int roomNumber;
}
