/*
 * On click, hides the save panel without saving.
 */
using UnityEngine;

public class savefilecancelbutton : MonoBehaviour
{
    private void OnClick()
    {
        uiroot.Instance.transform.FindChild("savepanel").gameObject.SetActive(false);
    }
}
