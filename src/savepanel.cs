using UnityEngine;

/// <summary>
/// The file panel that names the file to save.
/// </summary>
public class savepanel : filepanel
{
    private static savepanel msInstance = null;

    public static savepanel Instance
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
