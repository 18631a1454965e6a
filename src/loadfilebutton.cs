/*
 * On click, opens the load panel under the UI root.
 */
using UnityEngine;

public class loadfilebutton : MonoBehaviour
{
    private void OnClick()
    {
        uiroot.Instance.transform.FindChild("loadpanel").gameObject.SetActive(true);
    }
}
