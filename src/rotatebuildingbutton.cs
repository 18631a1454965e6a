using UnityEngine;

/// <summary>
/// Starts turning the selected building; shows the rotation pan at it.
/// </summary>
public class rotatebuildingbutton : MonoBehaviour
{
    private void OnClick()
    {
        cameracenter.Instance.hidebuildingmenu();
        cameracenter.Instance.isRotationbuilding = true;
        cameracenter.Instance.rotobject.transform.position = cameracenter.Instance.selectedBuilding.transform.position;
        cameracenter.Instance.rotobject.SetActive(true);
    }
}
