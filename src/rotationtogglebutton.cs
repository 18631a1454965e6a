/*
 * Mirrors the attached toggle's state into the camera center's rotation flag.
 */
using UnityEngine;

public class rotationtogglebutton : MonoBehaviour
{
    
    public void OnToggle()
    {
        cameracenter.Instance.isRotation = GetComponent<UIToggle>().value;
    }
    
}
