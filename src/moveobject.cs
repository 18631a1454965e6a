/*
 * Copies the parent transform's world position onto this object every frame.
 */
using UnityEngine;

public class moveobject : MonoBehaviour
{
    public Transform parent;
    void Start()
    {
    }

    void Update()
    {
        transform.position = parent.position;
    }
}
