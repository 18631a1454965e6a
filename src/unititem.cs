/*
 * On click, starts creating unit id at the selected building, only if that building has a
 * unitcreatebuilding with no gamemenu open.
 */
using UnityEngine;

public class unititem : MonoBehaviour
{
    public int id;

    private void OnClick()
    {
        if (cameracenter.Instance.currentselectedbuilding != null)
        {
            unitcreatebuilding creatbuilding = cameracenter.Instance.currentselectedbuilding.GetComponent<unitcreatebuilding>();
            if (creatbuilding != null && creatbuilding.gamemenu == null)
            {
                cameracenter.DrawingStatus cstatus = cameracenter.Instance.currentstatus;
                // The status is cleared to None and then the same status is passed to setstatus,
                // so setstatus handles it again with None as the stored value.
                cameracenter.Instance.currentstatus = cameracenter.DrawingStatus.None;
                cameracenter.Instance.setstatus(cstatus);
                creatbuilding.createstart(id);
            }
        }
    }

}
