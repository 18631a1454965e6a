/*
 * Mirrors the attached toggle's state into the camera center's scroll flag.
 */
using UnityEngine;

public class scrolltogglebutton : MonoBehaviour
{
    
    public void OnToggle()
    {
        cameracenter.Instance.isScroll = GetComponent<UIToggle>().value;
    }
    
}
