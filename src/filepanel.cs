/*
 * Each time the panel is enabled it clears the picked name and the old rows, then adds one row per
 * .vox file in persistentDataPath, sorted by path. Each row is a clone of the "ui/filenameitem"
 * prefab whose Label shows the bare file name and whose filenameitem gets this panel as
 * parentpanel.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Lists the saved .vox files as rows and keeps the picked name.
/// </summary>
public class filepanel : MonoBehaviour
{
    public UIGrid grid;
    public string selectedfilename = "";

    public void setselectfilename(string name)
    {
        selectedfilename = name;
    }

    protected virtual void OnEnable()
    {
        selectedfilename = "";
        foreach (Transform child in grid.transform)
        {
            Destroy(child.gameObject);
        }
        string[] files = Directory.GetFiles(Application.persistentDataPath, "*.vox");
        System.Array.Sort(files);
        for (int i = 0; i < files.Length; i++)
        {
            GameObject go = Instantiate(Resources.Load("ui/filenameitem")) as GameObject;
            go.transform.parent = grid.transform;
            go.transform.localScale = Vector3.one;
            // Rows are spaced 40 units downwards, so the third row sits at y -80.
            go.transform.localPosition = new Vector3(0, -40 * i, 0);
            go.name = Path.GetFileName(files[i]);
            go.transform.FindChild("Label").GetComponent<UILabel>().text = go.name;
            go.GetComponent<filenameitem>().parentpanel = this;
        }
    }
}
