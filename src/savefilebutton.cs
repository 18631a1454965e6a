/*
 * On click, opens the save panel under the UI root.
 */
using UnityEngine;

public class savefilebutton : MonoBehaviour
{
    private void OnClick()
    {
        uiroot.Instance.transform.FindChild("savepanel").gameObject.SetActive(true);
    }
}
