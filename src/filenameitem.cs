/*
 * On click, hands this entry's label text to the owning file panel as the selected name.
 */
using UnityEngine;
public class filenameitem : MonoBehaviour
{
    public filepanel parentpanel;

    private void OnClick()
    {
        parentpanel.setselectfilename(transform.FindChild("Label").GetComponent<UILabel>().text);
    }
}
