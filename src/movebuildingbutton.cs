using UnityEngine;

/// <summary>
/// Starts moving the building this HUD marks; the move marker follows it.
/// </summary>
public class movebuildingbutton : MonoBehaviour
{
    public hud parenthud;

    private void OnClick()
    {
        if (parenthud.hudposition != null)
        {
            cameracenter.Instance.hidebuildingmenu();
            cameracenter.Instance.movingbuilding = parenthud.hudposition.gameObject;
            cameracenter.Instance.moveobject.GetComponent<moveobject>().parent = parenthud.hudposition;
            cameracenter.Instance.moveobject.SetActive(true);
        }
    }
}
