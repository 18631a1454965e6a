/*
 * Each frame, keeps this UI element floating three units above the world-space target in
 * hudposition.
 */
using UnityEngine;

public class hud : MonoBehaviour
{
    public Transform hudposition;

    void Start()
    {

    }

    void Update()
    {
        float resolutionRate = (float)uiroot.Instance.GetComponent<UIRoot>().manualHeight / Screen.height;
         Vector3 vpos = Camera.main.WorldToScreenPoint(hudposition.position + new Vector3(0,3,0));
        // Offsets from screen centre are scaled by manualHeight/Screen.height; for example,
        // 720/1440 halves them into UI units.
        vpos = new Vector3(vpos.x - Screen.width*0.5f, vpos.y - Screen.height * 0.5f,0) * resolutionRate;
        transform.localPosition = vpos;
    }
}
