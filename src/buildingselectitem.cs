using UnityEngine;

/// <summary>
/// An entry of the building menu; picks its building.
/// </summary>
public class buildingselectitem : MonoBehaviour
{
    public int id;

    private void OnClick()
    {
        cameracenter.Instance.currentbuilding = id;
    }
}
