/*
 * On click, if the load panel holds a file name, shows an ad, displays a Loading indicator,
 * records the name on the game manager and loads that file from the persistent data folder. The
 * panel is closed either way.
 */
using UnityEngine;

public class loadbutton : MonoBehaviour
{
    private void OnClick()
    {
        if (loadpanel.Instance.selectedfilename.Length > 0)
        {
            AdlibPlugin.LoadInterstitialAd();    
            loadpanel.Instance.gameObject.SetActive(false);
            uiroot.Instance.transform.FindChild("indication").gameObject.SetActive(true);
            uiroot.Instance.transform.FindChild("indication/Content").GetComponent<UILabel>().text = "Loading";
            // The recorded name is what quitmessagesavebutton later saves back to.
            gamemanager.Instance.filename = loadpanel.Instance.selectedfilename;
            Debug.LogError("LoadPath:" + Application.persistentDataPath + "/" + gamemanager.Instance.filename);
            cameracenter.Instance.load(Application.persistentDataPath + "/" + gamemanager.Instance.filename);        
        }
        loadpanel.Instance.gameObject.SetActive(false);
    }
}
