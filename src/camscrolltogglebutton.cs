using UnityEngine;

/// <summary>
/// Follows the toggle state to turn camera scrolling in the screen plane on or off.
/// </summary>
public class camscrolltogglebutton : MonoBehaviour
{
    
    public void OnToggle()
    {
        cameracenter.Instance.isCameraScroll = GetComponent<UIToggle>().value;
    }
    
}
