/*
 * Clicking this button puts the shared camera controller into building mode.
 */
using UnityEngine;

public class buildingbutton : MonoBehaviour {

    void OnClick()
    {
        cameracenter.Instance.setstatus(cameracenter.DrawingStatus.Building);
    }
}
