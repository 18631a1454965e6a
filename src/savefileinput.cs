/*
 * On each change, passes the text input's value to the save panel as the selected name. On submit,
 * it also records that name on the game manager and saves straight to it if it is non-empty.
 */
using UnityEngine;

public class savefileinput : MonoBehaviour
{
    public void OnSumit()
    {
        savepanel.Instance.setselectfilename(GetComponent<UIInput>().value);
        if (savepanel.Instance.selectedfilename.Length > 0)
        {
            gamemanager.Instance.filename = savepanel.Instance.selectedfilename;
            Debug.LogError("SavePath:" + Application.persistentDataPath + "/" + gamemanager.Instance.filename);
            cameracenter.Instance.save(Application.persistentDataPath + "/" + gamemanager.Instance.filename);
        }
    }
    public void OnValueChange()
    {
        savepanel.Instance.setselectfilename(GetComponent<UIInput>().value);
        
    }
}
