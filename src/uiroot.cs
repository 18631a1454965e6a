/*
 * Exposes the first uiroot to be enabled as a static instance. Later ones leave it unchanged, and
 * nothing here ever clears it.
 */
using UnityEngine;

public class uiroot : MonoBehaviour
{
    
    private static uiroot msInstance = null;

    public static uiroot Instance
    {
        get
        {
            return msInstance;
        }
    }

    void OnEnable()
    {
        if (msInstance == null)
        {
            msInstance = this;
        }
    }
}
