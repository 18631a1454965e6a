/*
 * On click, shows an ad and a "New World Creating" indicator, then asks the camera center to start
 * a new game.
 */
using UnityEngine;

public class newbutton : MonoBehaviour
{
    private void OnClick()
    {
        AdlibPlugin.LoadInterstitialAd();    
        uiroot.Instance.transform.FindChild("indication").gameObject.SetActive(true);
        uiroot.Instance.transform.FindChild("indication/Content").GetComponent<UILabel>().text = "New World Creating";
        cameracenter.Instance.newgame();
    }
}
