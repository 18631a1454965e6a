/*
 * On click, moves the camera rig onto the selected cube's position.
 */
using UnityEngine;

public class focusbutton : MonoBehaviour {
    private void OnClick()
    {
        cameracenter.Instance.transform.position = cameracenter.Instance.selectCube.transform.position;
    }
}
