/*
 * Rebuilds the unit list each time the menu is enabled. It destroys the old entries, resets the
 * scroll view, and reads a text resource named after id that holds one unit id per line. For each
 * id it creates an icon entry with a price from the game manager's techdata.
 */
using UnityEngine;

public class unitmenu : MonoBehaviour
{
    public int id;
    public UIGrid grid;
    void OnEnable()
    {
        foreach (Transform child in grid.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        // Resetting the clip offset and the panel and grid positions together returns the scroll
        // view to its start for the new list.
        grid.transform.parent.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
        grid.transform.parent.localPosition = new Vector3(0, 64, 0);
        grid.transform.localPosition = new Vector3(-217,0, 0);
        GameObject unititem = Resources.Load("ui/unititem") as GameObject;
        // If no text resource is named after id, unitidsfile is null and the Split below throws.
        TextAsset unitidsfile = Resources.Load(id.ToString()) as TextAsset;
        char[] lineSplit = new char[] {'\n'};
        // Empty lines are dropped; for example, "3\n7\n" yields ids 3 and 7, placed at x 0 and x
        // 64.
        string[] unitids = unitidsfile.text.Split(lineSplit,System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < unitids.Length; i++)
        {
            
            GameObject go = Instantiate(unititem) as GameObject;
            go.transform.parent = grid.transform;
            go.transform.localScale = new Vector3(1,1,1);
            go.transform.localPosition = new Vector3(64 * i, 0, 0);
            int uid = int.Parse(unitids[i]);
            Debug.LogError("ICON:" + gamemanager.Instance.techdata[uid].iconfilename);
            go.GetComponent<unititem>().id = uid;
            go.transform.FindChild("buildingitem").GetComponent<UITexture>().mainTexture = Resources.Load("icon/"+gamemanager.Instance.techdata[uid].iconfilename) as Texture;
            go.transform.FindChild("Price").GetComponent<UILabel>().text = "$"+gamemanager.Instance.techdata[uid].price;
        }
        // The ids have already been split into separate strings, so unloading the text asset
        // afterwards leaves them usable.
        Resources.UnloadAsset(unitidsfile);
    }
}
