/*
 * On click, switches the camera center to this button's drawing status.
 */
using UnityEngine;

public class toolbarbutton : MonoBehaviour
{
    public cameracenter.DrawingStatus status;

    private void OnClick()
    {
        cameracenter.Instance.setstatus(status);
    }
}
