using UnityEngine;

/// <summary>
/// A placed object: its techdata id, the cell it stands in (set by World) and the marker it shows
/// while it makes something.
/// </summary>
public class building : MonoBehaviour
{
    public int id, x, y, z;
    public GameObject gamemenu;
}
