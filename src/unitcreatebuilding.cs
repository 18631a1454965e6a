/*
 * Charges a unit's techdata price, shows a gamemenu over this building for three seconds, then
 * removes it and puts the camera in BatchingUnit status with the unit as the current pick.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A building that makes units: pays, shows its gamemenu while making, then hands the unit over for placing.
/// </summary>
public class unitcreatebuilding : building
{
    public void createstart(int unitid)
    {
        // With too little money nothing happens: no charge, no menu, no timer.
        if (cameracenter.Instance.data.money >= gamemanager.Instance.techdata[unitid].price)
        {
            cameracenter.Instance.setmoney(cameracenter.Instance.data.money - gamemanager.Instance.techdata[unitid].price);
            gamemenu = Instantiate(Resources.Load("ui/gamemenu")) as GameObject;
            gamemenu.transform.parent = uiroot.Instance.transform;
            gamemenu.transform.localScale = Vector3.one;
            gamemenu.GetComponent<hud>().hudposition = transform;
            StartCoroutine(create(unitid));
        }
    }

    IEnumerator create(int unitid)
    {
        yield return new WaitForSeconds(3f);
        Destroy(gamemenu);
        // Cleared so the building no longer shows that it is making something.
        gamemenu = null;
        cameracenter.Instance.currentbuilding = unitid;
        cameracenter.Instance.setstatus(cameracenter.DrawingStatus.BatchingUnit);
    }
}
