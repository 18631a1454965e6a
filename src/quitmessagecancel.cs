/*
 * On click, hides the QuitMessage dialog under the UI root.
 */
using UnityEngine;

public class quitmessagecancel : MonoBehaviour
{
    private void OnClick()
    {
        uiroot.Instance.transform.FindChild("QuitMessage").gameObject.SetActive(false);
    }
}
