using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the program on a new world, with saves in a folder of its own, and
/// plays it with the commands a player types.</summary>
public abstract class game
{
    protected game()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory("vox").FullName;
        Random.InitState(7);
        start.build(null);
        settle();
    }

    /// <summary>Runs frames until the indication (new world, saving, loading) goes away.</summary>
    protected static void settle()
    {
        play("wait 0.1");
        for (int i = 0; i < 100 && shown("indication"); i++)
            play("wait 0.1");
    }

    protected static string play(params string[] lines)
    {
        string s = "";
        foreach (string line in lines)
            s += start.run(line);
        return s;
    }

    protected static cameracenter cc { get { return cameracenter.Instance; } }
    protected static sbyte block(int x, int y, int z) { return World.Instance.data[x + y * 256 + z * 256 * 64]; }
    protected static string label(string path) { return start.find(path).GetComponent<UILabel>().text; }
    protected static bool shown(string path) { return start.ui.FindChild(path).gameObject.activeInHierarchy; }
    protected static building at(int x, int z) { return World.Instance.objects.Find(o => o.GetComponent<building>().x == x && o.GetComponent<building>().z == z)?.GetComponent<building>(); }

    /// <summary>The screen point of a world point, less the 60 pixels the cursors add back.</summary>
    protected static string screen(float x, float y, float z, float lift = 60)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(new Vector3(x, y, z));
        return s.x.ToString(CultureInfo.InvariantCulture) + " " + (s.y - lift).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>Places the picked building on ground cell (x, 7, z) by touch and release.</summary>
    protected static void place(int id, int x, int z)
    {
        play("click toolbar/Building", "click bottom/BuildingMenu/ScrollView/Grid/" + (id - 1001), "touch " + screen(x + 0.5f, 7, z + 0.5f), "release");
    }

    /// <summary>Touches a building in Select status, which shows its hud menu.</summary>
    protected static void select(int x, int z)
    {
        play("click toolbar/Select", "touch " + screen(x + 0.5f, 7.5f, z + 0.5f, 0), "release");
    }

    protected static void save(string name)
    {
        play("click toolbar/Select", "click bottom/SystemMenu/save", "type savepanel/input " + name, "click savepanel/save");
        settle();
    }
}
