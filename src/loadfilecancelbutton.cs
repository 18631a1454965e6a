/*
 * On click, hides the load panel under the UI root without loading.
 */
using UnityEngine;

public class loadfilecancelbutton : MonoBehaviour
{
    private void OnClick()
    {
        uiroot.Instance.transform.FindChild("loadpanel").gameObject.SetActive(false);
    }
}
