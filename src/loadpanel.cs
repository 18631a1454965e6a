using UnityEngine;

/// <summary>
/// The file panel that picks a save to load.
/// </summary>
public class loadpanel : filepanel
{
    private static loadpanel msInstance = null;

    public static loadpanel Instance
    {
        get
        {
            return msInstance;
        }
    }

    protected override void OnEnable()
    {
        if (msInstance == null)
        {
            msInstance = this;
        }
        base.OnEnable();
    }
}
