/*
 * Quits the application on click without saving the current world.
 */
using UnityEngine;

public class dontsavebutton : MonoBehaviour
{
    private void OnClick()
    {
        Application.Quit();
    }
}
