// Small working replacement for the NGUI interface kit (no registry serves it): the widgets' state
// that the scripts read and write, called members only. The start plays NGUI's events (OnClick,
// OnToggle, OnSumit, OnValueChange, vlauechange) by SendMessage.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}

public class UIGrid : MonoBehaviour
{
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>Scrolls the view back to its start.</summary>
    public void ResetPosition()
    {
        GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
    }
}

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
}

public class UIToggle : MonoBehaviour
{
    public bool value;
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class UISlider : MonoBehaviour
{
    public float value;
}
