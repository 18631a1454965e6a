/*
 * On click, saves to the recorded file name with the save-and-quit flag set; it does nothing if no
 * file name has been recorded.
 */
using UnityEngine;

public class quitmessagesavebutton : MonoBehaviour
{
    private void OnClick()
    {
        if(gamemanager.Instance.filename.Length > 0)
        {
            gamemanager.Instance.saveendquit = true;
            cameracenter.Instance.save(Application.persistentDataPath + "/" + gamemanager.Instance.filename);
        }
    }
}
