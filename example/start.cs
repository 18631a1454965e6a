/*
 * Builds a whole scene in code (UI widgets, camera rig, world and registered prefabs), then reads
 * one command per line from standard input and drives the game with it. Main calls build once,
 * then run for each line until input ends or Application.quitting is set. run turns widget
 * commands into SendMessage calls and pointer commands into Input state, then advances Engine
 * frames. find and look share the static ui root: find resolves the same slash paths that look
 * prints, so a printed path can be typed back. make creates any missing parent along a path, which
 * lets label, toggle and grid name deep paths directly.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The program's start. It plays the engine's part: builds the scene and the prefabs that Unity would
/// load, runs the frames, and hands each typed command on as NGUI's events or as a finger's touch.
/// </summary>
public static class start
{
    /// <summary>
    /// The "UI Root" transform set by build; find, look, label and grid all resolve their paths
    /// from it, so build must run first.
    /// </summary>
    public static Transform ui;
    public static testp falling;

    /// <summary>
    /// Any exception from one command is caught and printed with its line, so the loop goes on to
    /// the next command.
    /// </summary>
    public static void Main(string[] args)
    {
        build(args.Length > 0 ? args[0] : null);
        string line;
        // The loop ends when Application.Quit has set quitting during a frame, or when input is
        // exhausted and ReadLine gives null.
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            try
            {
                Console.Write(run(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("cannot run \"" + line + "\": " + e.Message);
            }
        }
    }

    /// <summary>A fresh scene: a new world, or the save named by file.</summary>
    public static void build(string file)
    {
        // Clearing the engine's objects and the scripts' static singletons makes each build start
        // from an empty scene with no leftover Instance.
        Engine.Reset();
        // Each frame advances time by an eighth of a second, so "wait 1" runs eight frames.
        Time.deltaTime = 0.125f;
        gamemanager gm = make("gamemanager", null).AddComponent<gamemanager>();
        gm.isnewgame = file == null;
        gm.filename = file ?? "";
        make("World", null).AddComponent<World>();

        // The root stays inactive while its tree is built and is switched on only at the end of
        // build, once every widget exists.
        GameObject root = make("UI Root", null);
        root.SetActive(false);
        ui = root.transform;
        root.AddComponent<uiroot>();
        root.AddComponent<UIRoot>();
        make("Camera", ui, "UI").AddComponent<Camera>();
        toggle("Right/Scroll").AddComponent<scrolltogglebutton>();
        toggle("Right/rotation").AddComponent<rotationtogglebutton>();
        toggle("Right/camscroll").AddComponent<camscrolltogglebutton>();
        make("Right/zslider", ui).AddComponent<UISlider>().gameObject.AddComponent<zslider>();
        // These start with empty text, yet look still lists them because it prints every object
        // that has a UILabel.
        label("TopUi/Right/Money", "");
        label("TopUi/Right/people", "");
        label("indication/Content", "");
        label("QuitMessage/Sprite/Content", "");
        label("QuitMessage/Sprite/save", "Save").AddComponent<quitmessagesavebutton>();
        label("QuitMessage/Sprite/dontsave", "Don't Save").AddComponent<dontsavebutton>();
        label("QuitMessage/Sprite/cancel", "Cancel").AddComponent<quitmessagecancel>();
        // The receiver is evaluated before grid, so BuildingMenu already exists when grid walks
        // the path; in the other order make would create a bare BuildingMenu and then a second one
        // of the same name.
        make("bottom/BuildingMenu", ui).AddComponent<buildingmenu>().grid = grid("bottom/BuildingMenu");
        string[] tiles = { "Grass", "Dirt", "Stone", "Sand" };
        for (int i = 0; i < tiles.Length; i++)
            label("bottom/TileDrawMenu/" + tiles[i], tiles[i]).AddComponent<tileselectitem>().index = i;
        label("bottom/SystemMenu/new", "New").AddComponent<newbutton>();
        label("bottom/SystemMenu/save", "Save").AddComponent<savefilebutton>();
        label("bottom/SystemMenu/load", "Load").AddComponent<loadfilebutton>();
        label("bottom/SystemMenu/focus", "Focus").AddComponent<focusbutton>();
        make("bottom/UnitMenu", ui).AddComponent<unitmenu>().grid = grid("bottom/UnitMenu");
        make("loadpanel", ui).AddComponent<loadpanel>().grid = grid("loadpanel");
        label("loadpanel/load", "Load").AddComponent<loadbutton>();
        label("loadpanel/cancel", "Cancel").AddComponent<loadfilecancelbutton>();
        make("savepanel", ui).AddComponent<savepanel>().grid = grid("savepanel");
        make("savepanel/input", ui).AddComponent<UIInput>().gameObject.AddComponent<savefileinput>();
        label("savepanel/save", "Save").AddComponent<savebutton>();
        label("savepanel/cancel", "Cancel").AddComponent<savefilecancelbutton>();
        foreach (cameracenter.DrawingStatus s in new[] { cameracenter.DrawingStatus.Select, cameracenter.DrawingStatus.Drawing, cameracenter.DrawingStatus.Eraing, cameracenter.DrawingStatus.Change })
            label("toolbar/" + s, s.ToString()).AddComponent<toolbarbutton>().status = s;
        label("toolbar/Building", "Building").AddComponent<buildingbutton>();
        // Both menus need a hud before the loop below hands each one to its move button; menus[0]
        // gets it through the createpeople line and menus[1] directly.
        GameObject[] menus = { make("buildingmenu0", ui), make("buildingmenu1", ui) };
        label("buildingmenu0/createpeople", "Make Worker").AddComponent<createpeoplebutton>().parenthud = menus[0].AddComponent<hud>();
        label("buildingmenu1/buttons/createunit", "Make Unit").AddComponent<createunitbutton>();
        menus[1].AddComponent<hud>();
        foreach (GameObject menu in menus)
        {
            label(menu.name + "/move", "Move").AddComponent<movebuildingbutton>().parenthud = menu.GetComponent<hud>();
            label(menu.name + "/rotate", "Rotate").AddComponent<rotatebuildingbutton>();
        }
        // click, type, submit and slide refuse objects not active in the hierarchy, so widgets
        // under these panels answer "not shown" until the game turns the panel on.
        foreach (string hidden in new[] { "indication", "QuitMessage", "bottom/BuildingMenu", "bottom/TileDrawMenu", "bottom/UnitMenu", "loadpanel", "savepanel", "buildingmenu0", "buildingmenu1" })
            ui.FindChild(hidden).gameObject.SetActive(false);

        GameObject rig = make("cameracenter", null);
        rig.SetActive(false);
        // Over the middle of the 256 by 256 ground in x and z, at half the 64-cell height.
        rig.transform.position = new Vector3(128, 32, 128);
        GameObject cam = make("Main Camera", rig.transform);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // Ten up and ten back, pitched 45 degrees down, the camera's forward line meets the rig's
        // origin after about 14.1 units.
        cam.transform.localPosition = new Vector3(0, 10, -10);
        cam.transform.localRotation = Quaternion.Euler(45, 0, 0);
        box(make("Pan", rig.transform, "Pan"), new Vector3(0, -1, 0), new Vector3(1000, 0.01f, 1000));
        cameracenter cc = rig.AddComponent<cameracenter>();
        cc.fog = make("fog", null);
        cc.fog.AddComponent<Projector>().material = new Material();
        cc.selectCube = make("selectCube", null);
        cc.addTempCube = make("addTempCube", null);
        // The four vertices per face let blockcube.changeuv, which gives vertex i corner i % 4 of
        // a tile's atlas cell, map the whole cell onto each face.
        cc.addTempCube.AddComponent<MeshFilter>().mesh = cube();
        cc.addTempCube.AddComponent<blockcube>();
        cc.moveobject = make("moveobject", null);
        cc.moveobject.AddComponent<moveobject>();
        cc.rotobject = make("rotobject", null);
        cc.rotpan = make("rotpan", cc.rotobject.transform, "rotationpan");
        // Turning 90 degrees about x makes the box's thin axis vertical, so the 40 by 40 collider
        // lies flat.
        cc.rotpan.transform.localRotation = Quaternion.Euler(90, 0, 0);
        box(cc.rotpan, Vector3.zero, new Vector3(40, 40, 0.01f));
        cc.buildingmenus = menus;
        foreach (GameObject hidden in new[] { cc.addTempCube, cc.moveobject, cc.rotobject })
            hidden.SetActive(false);

        falling = make("testp", null).AddComponent<CharacterController>().gameObject.AddComponent<testp>();

        prefab("ui/buildingitem").AddComponent<buildingselectitem>();
        prefab("ui/unititem").AddComponent<unititem>();
        prefab("ui/filenameitem").AddComponent<filenameitem>();
        prefab("ui/gamemenu").AddComponent<hud>();
        // The table is filled in gamemanager.OnEnable; if it is empty, no building prefab is
        // registered.
        foreach (var entry in gm.techdata)
        {
            GameObject b = prefab("building/" + entry.Value.filename);
            b.layer = LayerMask.NameToLayer("Building");
            (entry.Key == 1001 ? b.AddComponent<commandcenter>() : entry.Key == 1003 ? b.AddComponent<unitcreatebuilding>() : b.AddComponent<building>()).id = entry.Key;
            // World.insertbuilding puts the origin on the top face of the ground cell, so a unit
            // box centred at (0.5, 0.5, 0.5) fills exactly the occupied cell, x to x+1, y to y+1,
            // z to z+1.
            box(b, entry.Value.filename == "wood" ? new Vector3(0, 0, 0.5f) : new Vector3(0.5f, 0.5f, 0.5f), Vector3.one);
        }
        root.SetActive(true);
        rig.SetActive(true);
    }

    /// <summary>Runs one typed command and at least one frame; returns what it prints.</summary>
    public static string run(string line)
    {
        // At most three parts, so in "type savepanel/input my file" the text keeps its space as
        // "my file".
        string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return "";
        // The second word is looked up for every command, even touch and move where it is a
        // number; only the four widget commands use the result.
        Transform t = w.Length > 1 ? find(w[1]) : null;
        // For example, "click loadpanel/load" while loadpanel is hidden prints "not shown:
        // loadpanel/load" and runs no frame.
        if (Array.IndexOf(new[] { "click", "type", "submit", "slide" }, w[0]) >= 0 && (t == null || !t.gameObject.activeInHierarchy))
            return (t == null ? "no such path: " : "not shown: ") + (w.Length > 1 ? w[1] : "") + "\n";
        switch (w[0])
        {
            case "click":
                UIToggle toggle = t.GetComponent<UIToggle>();
                // The value is flipped before OnToggle so a handler such as camscrolltogglebutton
                // reads the new state.
                if (toggle != null)
                {
                    toggle.value = !toggle.value;
                    t.gameObject.SendMessage("OnToggle");
                }
                else
                    t.gameObject.SendMessage("OnClick");
                break;
            case "type":
                // An object without UIInput throws here, and Main reports the command as failed.
                t.GetComponent<UIInput>().value = w.Length > 2 ? w[2] : "";
                t.gameObject.SendMessage("OnValueChange");
                break;
            case "submit":
                t.gameObject.SendMessage("OnSumit");
                break;
            case "slide":
                t.GetComponent<UISlider>().value = float.Parse(w[2], CultureInfo.InvariantCulture);
                t.gameObject.SendMessage("vlauechange");
                break;
            case "touch":
            case "move":
                Input.touchCount = 1;
                // Exactly one frame sees Began or Moved at the given pixel; afterwards the phase
                // is Stationary, so later frames see a finger held still rather than a new touch.
                Input.touch.phase = w[0] == "touch" ? TouchPhase.Began : TouchPhase.Moved;
                Input.mousePosition = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0);
                Engine.Frame();
                Input.touch.phase = TouchPhase.Stationary;
                return "";
            case "release":
                Input.touchCount = 0;
                break;
            // Escape is the only key: any second word is ignored, and the key is down for one
            // frame only.
            case "key":
                Input.keys.Add(KeyCode.Escape);
                Engine.Frame();
                Input.keys.Clear();
                return "";
            case "wait":
                // Frames of 0.125 seconds: "wait 0.2" runs two frames and "wait 0" runs none.
                for (float s = 0; s < float.Parse(w[1], CultureInfo.InvariantCulture); s += Time.deltaTime)
                    Engine.Frame();
                return "";
            case "look":
                Engine.Frame();
                return look(ui, "");
            default:
                return "commands: click PATH, type PATH TEXT, submit PATH, slide PATH VALUE, touch X Y, move X Y, release, key escape, wait SECONDS, look\n";
        }
        Engine.Frame();
        return "";
    }

    /// <summary>A path under the UI root; a number as a step picks that child.</summary>
    public static Transform find(string path)
    {
        // A numeric step always picks by index, so "savepanel/ScrollView/Grid/0" is the first file
        // row and a child named only with digits cannot be found by name; a missing step makes the
        // result null.
        Transform t = ui;
        int n;
        foreach (string step in path.Split('/'))
            if (t != null)
                t = int.TryParse(step, out n) ? (n < t.childCount ? t.GetChild(n) : null) : t.FindChild(step);
        return t;
    }

    /// <summary>
    /// Later checks win: an input's bracketed value or a slider's number replaces label text, and a
    /// toggle appends [on] or [off]; the root prints only the world summary.
    /// </summary>
    static string look(Transform t, string path)
    {
        string text = "";
        if (t.GetComponent<UILabel>() != null)
            text = t.GetComponent<UILabel>().text;
        if (t.GetComponent<UIToggle>() != null)
            text += " [" + (t.GetComponent<UIToggle>().value ? "on" : "off") + "]";
        if (t.GetComponent<UIInput>() != null)
            text = "[" + t.GetComponent<UIInput>().value + "]";
        if (t.GetComponent<UISlider>() != null)
            text = t.GetComponent<UISlider>().value.ToString(CultureInfo.InvariantCulture);
        string s = path.Length > 0 && (text.Length > 0 || t.GetComponent<UILabel>() != null) ? path + ": " + text + "\n" : "";
        if (t == ui)
        {
            cameracenter cc = cameracenter.Instance;
            Vector3 c = cc.lastposition;
            // Uses World's default 256 by 64 sizes: cursor (128, 8, 128) gives 128 + 2048 +
            // 2097152 = 2099328, tile 0 in a new world, where only y 0 to 7 is filled. A cursor
            // outside the world throws.
            int tile = World.Instance.data[(int)c.x + (int)c.y * 256 + (int)c.z * 256 * 64];
            s = "world: " + cc.currentstatus + ", camera rig at " + cc.transform.position + ", " + World.Instance.objects.Count + " objects, cursor cell " + c + " holds tile " + tile;
            building b = cc.selectedBuilding != null ? cc.selectedBuilding.GetComponent<building>() : null;
            s += b == null ? "\n" : ", selected " + b.id + " at (" + b.x + ", " + b.y + ", " + b.z + ") turned " + b.transform.eulerAngles.y + "\n";
        }
        // Only children that are themselves active are visited, so a hidden panel and everything
        // under it are left out.
        foreach (Transform child in t)
            if (child.gameObject.activeSelf)
                s += look(child, path.Length > 0 ? path + "/" + child.name : child.name);
        return s;
    }

    /// <summary>
    /// Missing steps before the last are created with the same layer; the last is always new, even
    /// if a same-named child exists. Multi-step paths need a non-null under.
    /// </summary>
    static GameObject make(string path, Transform under, string layer = "Default")
    {
        Transform parent = under;
        string[] steps = path.Split('/');
        for (int i = 0; i < steps.Length - 1; i++)
            parent = parent.FindChild(steps[i]) ?? make(steps[i], parent, layer).transform;
        GameObject go = new GameObject(steps[steps.Length - 1]);
        go.layer = LayerMask.NameToLayer(layer);
        go.transform.parent = parent;
        return go;
    }

    static GameObject label(string path, string text)
    {
        GameObject go = make(path, ui);
        go.AddComponent<UILabel>().text = text;
        return go;
    }

    static GameObject toggle(string path)
    {
        // Drops the six characters of "Right/", so "Right/camscroll" shows "camscroll".
        GameObject go = label(path, path.Substring(6));
        go.AddComponent<UIToggle>();
        return go;
    }

    /// <summary>
    /// UIScrollView.ResetPosition reads the UIPanel on the same object, so both sit on ScrollView.
    /// </summary>
    static UIGrid grid(string path)
    {
        GameObject view = make(path + "/ScrollView", ui);
        view.AddComponent<UIPanel>();
        view.AddComponent<UIScrollView>();
        return make(path + "/ScrollView/Grid", ui).AddComponent<UIGrid>();
    }

    static GameObject prefab(string path)
    {
        // "building/wood" is named "wood"; registering makes Resources.Load(path) return this
        // object.
        GameObject go = new GameObject(path.Substring(path.IndexOf('/') + 1));
        Resources.Register(path, go);
        // filepanel fills this Label with the file name; building prefabs get no children.
        if (path == "ui/filenameitem")
            make("Label", go.transform).AddComponent<UILabel>();
        else if (path.StartsWith("ui/") && path != "ui/gamemenu")
        {
            make("buildingitem", go.transform).AddComponent<UITexture>();
            make("Price", go.transform).AddComponent<UILabel>();
        }
        return go;
    }

    static void box(GameObject go, Vector3 center, Vector3 size)
    {
        BoxCollider b = go.AddComponent<BoxCollider>();
        b.center = center;
        b.size = size;
    }

    /// <summary>A unit cube about its centre, four vertices a face, for the draw cursor.</summary>
    static Mesh cube()
    {
        // Faces 0 and 1 lie on x, 2 and 3 on y, 4 and 5 on z; k walks round each square, so face 3
        // is (-0.5, 0.5, -0.5), (0.5, 0.5, -0.5), (0.5, 0.5, 0.5), (-0.5, 0.5, 0.5), split into
        // triangles 0,1,2 and 0,2,3.
        Vector3[] v = new Vector3[24];
        int[] tri = new int[36];
        for (int f = 0; f < 6; f++)
        {
            float side = f % 2 == 0 ? -0.5f : 0.5f;
            for (int k = 0; k < 4; k++)
            {
                float a = k == 1 || k == 2 ? 0.5f : -0.5f, b = k >= 2 ? 0.5f : -0.5f;
                v[f * 4 + k] = f < 2 ? new Vector3(side, a, b) : f < 4 ? new Vector3(a, side, b) : new Vector3(a, b, side);
            }
            int[] quad = { 0, 1, 2, 0, 2, 3 };
            for (int j = 0; j < 6; j++)
                tri[f * 6 + j] = f * 4 + quad[j];
        }
        Mesh m = new Mesh();
        m.vertices = v;
        m.triangles = tri;
        return m;
    }
}
