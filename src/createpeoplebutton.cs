/*
 * On click, starts people creation at the command center under the parent HUD, first hiding the
 * building menu, unless creation is already running.
 */
using UnityEngine;

public class createpeoplebutton : MonoBehaviour
{
    public hud parenthud;

    private void OnClick()
    {
        if (parenthud.hudposition != null)
        {
            commandcenter bc = parenthud.hudposition.GetComponent<commandcenter>();
            if (bc != null && bc.createpeople == false)
            {
                cameracenter.Instance.hidebuildingmenu();
                bc.createpeoplestart();
            }
        }
    }
}
