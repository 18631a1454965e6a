/*
 * The first instance to be enabled becomes the shared Instance and fills techdata from the
 * "techdata" text resource, keyed by each line's first field; later instances load nothing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game-wide settings and the techdata table, one "id,filename,iconfilename,price,menutype" a line.
/// </summary>
public class gamemanager : MonoBehaviour
{
    public class entry
    {
        public string filename, iconfilename;
        public int price, menutype;
    }

    public Dictionary<int, entry> techdata = new Dictionary<int, entry>();
    public string filename = "";
    public bool isnewgame = true;
    public bool saveendquit;

    private static gamemanager msInstance = null;

    public static gamemanager Instance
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
            // Blank lines are skipped. A repeated id overwrites the earlier one, and a line with
            // fewer than five fields or non-numeric numbers throws. A trailing "\r" still parses,
            // because int.Parse allows trailing whitespace.
            foreach (string line in (Resources.Load("techdata") as TextAsset).text.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = line.Split(',');
                techdata[int.Parse(f[0])] = new entry { filename = f[1], iconfilename = f[2], price = int.Parse(f[3]), menutype = int.Parse(f[4]) };
            }
        }
    }

    public bool extentionfilecheck(string name)
    {
        return name.EndsWith(".vox");
    }
}
