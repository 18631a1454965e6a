/*
 * On click, hides the building menu and bottom interface, then gives the unit menu the id of the
 * building that the grandparent HUD tracks and shows the menu. The id is set before activation
 * because unitmenu builds its list in OnEnable.
 */
using UnityEngine;

public class createunitbutton : MonoBehaviour
{
    private void OnClick()
    {
        Debug.LogError("ID:"+transform.parent.parent.GetComponent<hud>().hudposition.GetComponent<building>().id);
        cameracenter.Instance.hidebuildingmenu();
        cameracenter.Instance.deactivebottominterface();
        uiroot.Instance.transform.FindChild("bottom/UnitMenu").GetComponent<unitmenu>().id = transform.parent.parent.GetComponent<hud>().hudposition.GetComponent<building>().id;
        uiroot.Instance.transform.FindChild("bottom/UnitMenu").gameObject.SetActive(true);
    }
}
