/*
 * On click, if the save panel holds a file name, shows an ad, closes the panel, displays a Saving
 * indicator, records the name on the game manager and saves under the persistent data folder. With
 * no name the panel stays open.
 */
using UnityEngine;

public class savebutton : MonoBehaviour
{
    private void OnClick()
    {
        if (savepanel.Instance.selectedfilename.Length > 0)
        {
            AdlibPlugin.LoadInterstitialAd();
            savepanel.Instance.gameObject.SetActive(false);
            uiroot.Instance.transform.FindChild("indication").gameObject.SetActive(true);
            uiroot.Instance.transform.FindChild("indication/Content").GetComponent<UILabel>().text = "Saving";
            gamemanager.Instance.filename = savepanel.Instance.selectedfilename;
            Debug.LogError("SavePath:"+Application.persistentDataPath + "/" + gamemanager.Instance.filename);
            cameracenter.Instance.save(Application.persistentDataPath + "/" + gamemanager.Instance.filename);
        }
    }
}
