/*
 * Runs the editing scene as a single shared instance. It keeps money and population in a gamedata
 * object and shows them on the top labels. It owns a 256x256 alpha fog texture that blocks drawing
 * wherever a pixel is not fully transparent. It turns one-finger touches into camera panning and
 * orbiting, block drawing and erasing, and placing, moving or rotating buildings. Start either
 * creates a world or loads one from the persistent data path; both paths, and saving, run as
 * coroutines that wait one second and then hide the "indication" panel when done. Each Update runs
 * in three stages: a touch that has just begun picks the action, a held touch drags it, and a
 * frame without exactly one touch commits it and clears the touch flags.
 */
using UnityEngine;
using System.Collections;
using System.IO;
public class cameracenter : MonoBehaviour
{

    /// <summary>
    /// Reset to 4 in Start and whenever a new world is created.
    /// </summary>
    public float cameradistance;

    /// <summary>
    /// currenttile is the block value written by Drawing mode on release and shown on the preview
    /// cube; it starts at 1.
    /// </summary>
    public int currentblock;
    /// <summary>
    /// Key into gamemanager.Instance.techdata for the building that is placed. Ids 1001 and 1002
    /// get extra effects in createbuildingprocess.
    /// </summary>
    public int currentbuilding;
    public int currenttile;

    /// <summary>
    /// Replaced with a new instance in Start and in newCreateWorld, so any reference held elsewhere
    /// to the old instance goes stale.
    /// </summary>
    public gamedata data;

    /// <summary>
    /// moveobject is hidden once a moved building is dropped, and rotobject once a rotation touch
    /// ends. rotpan is turned while dragging, and its yaw snapped to 15 degrees becomes the
    /// building's yaw.
    /// </summary>
    public GameObject moveobject;
    public GameObject rotobject;
    public GameObject rotpan;
    /// <summary>
    /// Set when a touch begins away from the UI and away from any building; cleared by a second
    /// finger or by the touch ending. It gates both the drawing and erasing commits.
    /// </summary>
    public bool isDrawing;
    /// <summary>
    /// Copy of the people count: taken from the file on load, zeroed for a new world, and
    /// incremented when the first 1001 building adds the first person.
    /// </summary>
    public int temppeople;
    private bool _isScroll = false;
    public bool _isRotation = false;
    /// <summary>
    /// The touched flags record that the current touch started in that mode. For scroll, the flag
    /// is set only if the ray hit the Pan layer. All of them are cleared in any frame without
    /// exactly one touch.
    /// </summary>
    public bool isCameraScrolltouched = false;
    public bool _isCameraScroll = false;
    public bool isScrolltouched = false;
    public bool isRotationtouched = false;

    /// <summary>
    /// Point on the Pan layer from the previous frame; scroll deltas are measured against it.
    /// </summary>
    private Vector3 prevscrollpos;

    /// <summary>
    /// Preview instance created when a touch begins in Building or BatchingUnit mode. It follows
    /// the finger and is destroyed on release, before the real building is inserted.
    /// </summary>
    public GameObject tempselectedbuilding;
    /// <summary>
    /// Indexed by the techdata menutype of a building; viewbuildingmenu leaves at most one of them
    /// active.
    /// </summary>
    public GameObject[] buildingmenus;
    /// <summary>
    /// Setting any of the three mode properties clears the other two modes and their Right toggles,
    /// then sets this mode's toggle to the value. Setting false therefore also turns the other two
    /// modes off.
    /// </summary>
    public bool isScroll
    {
        get
        {
            return _isScroll;
        }
        set
        {
            _isRotation = false;
            _isCameraScroll = false;
            uiroot.Instance.transform.FindChild("Right/rotation").GetComponent<UIToggle>().value = false;
            uiroot.Instance.transform.FindChild("Right/camscroll").GetComponent<UIToggle>().value = false;
            uiroot.Instance.transform.FindChild("Right/Scroll").GetComponent<UIToggle>().value = value;

            _isScroll = value;
        }
    }
    /// <summary>
    /// Also clears isRotationtouched, so a rotation drag always needs a fresh touch after the mode
    /// changes.
    /// </summary>
    public bool isRotation
    {
        get
        {
            return _isRotation;
        }
        set
        {
            _isScroll = false;
            _isCameraScroll = false;
            uiroot.Instance.transform.FindChild("Right/Scroll").GetComponent<UIToggle>().value = false;
            uiroot.Instance.transform.FindChild("Right/camscroll").GetComponent<UIToggle>().value = false;
            uiroot.Instance.transform.FindChild("Right/rotation").GetComponent<UIToggle>().value = value;
            _isRotation = value;
            isRotationtouched = false;
        }
    }
    /// <summary>
    /// Also clears isCameraScrolltouched, for the same reason as in isRotation.
    /// </summary>
    public bool isCameraScroll
    {
        get
        {
            return _isCameraScroll;
        }
        set
        {
            _isRotation = false;
            _isScroll = false;
            uiroot.Instance.transform.FindChild("Right/rotation").GetComponent<UIToggle>().value = false;
            uiroot.Instance.transform.FindChild("Right/Scroll").GetComponent<UIToggle>().value = false;
            uiroot.Instance.transform.FindChild("Right/camscroll").GetComponent<UIToggle>().value = value;
            _isCameraScroll = value;
            isCameraScrolltouched = false;
        }
    }
    /// <summary>
    /// Chosen through setstatus. The touch-began switch in Update handles BatchingUnit, Building,
    /// Drawing, Eraing, Change and Select. None has no menu and is used as a reset value, so that
    /// the next setstatus call never returns early.
    /// </summary>
    public enum DrawingStatus
    {
        Select,
        Drawing,
        Eraing,
        Building,
        Change,
        UnitCreate,
        BatchingUnit,

        None
    }
    /// <summary>
    /// Alpha 0 means the cell is revealed: only revealed cells accept drawn blocks. Alpha 0.6 means
    /// fogged. Save and load reduce each pixel to a 0/1 byte.
    /// </summary>
    public Texture2D fogtexture;

    public GameObject fog;
    public int bx, by, bz;

    /// <summary>
    /// When movingbuilding is non-null, a touch that begins drags it. On release it is inserted at
    /// its current cell if insertcheck passes, and otherwise back at its stored x, y-1, z.
    /// </summary>
    public GameObject movingbuilding;
    public bool isMovingbuilding;

    /// <summary>
    /// While true, touches drive the rotation pan and every other touch action is skipped. It is
    /// cleared when a rotation touch ends.
    /// </summary>
    public bool isRotationbuilding = false;
    public DrawingStatus currentstatus;
    /// <summary>
    /// Null until the first OnEnable; later enables never replace the instance.
    /// </summary>
    public static cameracenter Instance { get { return msInstance; } }

    private static cameracenter msInstance = null;

    /// <summary>
    /// Screen position from the previous frame, used by the camera scroll and orbit drags.
    /// </summary>
    private Vector3 prevrightbuttonposition;

    private float camx, camy;


    /// <summary>
    /// addTempCube previews the block being drawn. selectCube highlights the cursor cell.
    /// </summary>
    public GameObject addTempCube;
    public GameObject selectCube;
    /// <summary>
    /// Cursor cell that the release commit acts on. It is also used for building placement and for
    /// the fog reveal in createbuildingprocess.
    /// </summary>
    public Vector3 lastposition;
    /// <summary>
    /// Stays false until a downward ray from height 256 hits the Chunk layer; then the center snaps
    /// onto the terrain. It is reset for a new world.
    /// </summary>
    bool firstcheck;
    public GameObject selectedBuilding;
    /// <summary>
    /// Builds the fog texture fully fogged and assigns it to the projector, but only when no
    /// instance exists yet. Point filtering keeps each cell a hard square.
    /// </summary>
    void OnEnable()
    {
        if (msInstance == null)
        {
            fogtexture = new Texture2D(256, 256, TextureFormat.Alpha8, false);
            fogtexture.filterMode = FilterMode.Point;
            for (int y = 0; y < 256; y++)
            {
                for (int x = 0; x < 256; x++)
                {
                    fogtexture.SetPixel(x, y, new Color(0.5f, 0.5f, 0.5f, 0.6f));
                }
            }
            fogtexture.Apply();

            fog.GetComponent<Projector>().material.SetTexture("_MainTex", fogtexture);
            msInstance = this;

        }
    }
    /// <summary>
    /// Stores the amount without clamping; callers such as updaterealtime cap it. The label shows,
    /// for example, "2000/10000".
    /// </summary>
    public void setmoney(int money)
    {
        data.money = money;
        uiroot.Instance.transform.FindChild("TopUi/Right/Money").GetComponent<UILabel>().text = data.money.ToString() + "/" + data.moneylimit;
    }
    /// <summary>
    /// Caps only the limit, at 50; people is stored as given. Example: a limit of 48 plus 8 gives
    /// 56, which is stored as 50.
    /// </summary>
    public void setpeople(int people, int peoplelimit)
    {
        if (peoplelimit > 50)
        {
            peoplelimit = 50;
        }
        data.people = people;
        data.peoplelimit = peoplelimit;
        uiroot.Instance.transform.FindChild("TopUi/Right/people").GetComponent<UILabel>().text = data.people.ToString() + "/" + data.peoplelimit;
    }
    // Use this for initialization

    void Start()
    {
        // Created before the branch, because both coroutines write into data.
        data = new gamedata();


        currenttile = 1;
        cameradistance = 4.0f;
        camy = 45.0f;
        currentbuilding = 1001;

        // Either branch shows the indication panel; the coroutine it starts hides the panel when
        // finished.
        if (gamemanager.Instance.isnewgame)
        {
            uiroot.Instance.transform.FindChild("indication").gameObject.SetActive(true);
            uiroot.Instance.transform.FindChild("indication/Content").GetComponent<UILabel>().text = "Create New World";
            newgame();
        }
        else
        {
            uiroot.Instance.transform.FindChild("indication").gameObject.SetActive(true);
            uiroot.Instance.transform.FindChild("indication/Content").GetComponent<UILabel>().text = "Loading";
            load(Application.persistentDataPath + "/" + gamemanager.Instance.filename);
        }
        AdlibPlugin.LoadInterstitialAd();
    }

    /// <summary>
    /// Writes, in order: int version 1; money, moneylimit, people and peoplelimit; one fog byte per
    /// cell (worldX*worldZ); one byte per voxel; the building count; then for each building its id,
    /// x, y-1, z and float yaw. loading reads the same order.
    /// </summary>
    IEnumerator savefile(string filename)
    {
        yield return new WaitForSeconds(1f);
        using FileStream fs = new FileStream(filename, FileMode.Create);
        BinaryWriter Writer = new BinaryWriter(fs);
        // Cell (x, z) goes to index x + z*worldX. Example: with worldX 256, cell (3, 2) is at 515.
        byte[] fogarray = new byte[World.Instance.worldX * World.Instance.worldZ];
        for (int y = 0; y < World.Instance.worldZ; y++)
        {
            for (int x = 0; x < World.Instance.worldX; x++)
            {
                Color c = fogtexture.GetPixel(x, y);
                // A byte of 0 marks a revealed pixel and 1 a fogged one; any nonzero alpha counts
                // as fogged.
                if (c.a == 0)
                {
                    fogarray[x + y * World.Instance.worldX] =0;
                }
                else
                {
                    fogarray[x + y * World.Instance.worldX] = 1;
                }
            }
        }
        byte[] byteArray = new byte[World.Instance.data.Length];
        for (int i = 0; i < byteArray.Length; i++)
        {
            // The sbyte-to-byte cast maps negative voxels to 128..255; for example, -1 is written
            // as 255.
            byteArray[i] = (byte)World.Instance.data[i];
        }
        int ver = 1;
        Writer.Write(ver);
        Writer.Write(this.data.money);
        Writer.Write(this.data.moneylimit);
        Writer.Write(this.data.people);
        Writer.Write(this.data.peoplelimit);
        int objectnum = World.Instance.objects.Count;

        Writer.Write(fogarray);
        Writer.Write(byteArray);
        Writer.Write(objectnum);
        for (int i = 0; i < World.Instance.objects.Count; i++)
        {
            int x = World.Instance.objects[i].GetComponent<building>().x;
            // Stored one below building.y. On release, a failed move re-inserts with the same y-1
            // offset.
            int y = World.Instance.objects[i].GetComponent<building>().y-1;
            int z = World.Instance.objects[i].GetComponent<building>().z;
            int id = World.Instance.objects[i].GetComponent<building>().id;
            float angle = World.Instance.objects[i].transform.eulerAngles.y;
            Writer.Write(id);
            Writer.Write(x);
            Writer.Write(y);
            Writer.Write(z);
            Writer.Write(angle);
            // Yields after each building, so a large world spreads the writes across frames.
            yield return null;
        }
        Writer.Flush();
        Writer.Close();
        fs.Close();
        byteArray = null;
        fogarray = null;
        System.GC.Collect();
        uiroot.Instance.transform.FindChild("indication").gameObject.SetActive(false);
        // Quits only after the file is written, when the quit dialog asked for save-then-quit.
        if (gamemanager.Instance.saveendquit)
        {
            Application.Quit();
        }
        
        yield return null;
    }
    /// <summary>
    /// Appends ".vox" when extentionfilecheck rejects the name, then returns at once; the file is
    /// written later by the coroutine.
    /// </summary>
    public void save(string filename)
    {
        if(!gamemanager.Instance.extentionfilecheck(filename))
        {
            filename += ".vox";
        }
        StartCoroutine(savefile(filename));
    }
    /// <summary>
    /// Resets the fog to fully fogged, names the world "Untitle", and starts with moneylimit 10000,
    /// money 2000 and people 0/0. It then sets status Building and clears World objects before
    /// World.newgame.
    /// </summary>
    IEnumerator newCreateWorld()
    {
        yield return new WaitForSeconds(1f);
        for (int y = 0; y < 256; y++)
        {
            for (int x = 0; x < 256; x++)
            {
                fogtexture.SetPixel(x, y, new Color(0.5f, 0.5f, 0.5f, 0.6f));
            }
        }
        fogtexture.Apply();
        yield return null;
        gamemanager.Instance.filename = "Untitle"; 
        currentbuilding = 1001;

        // data is replaced before setmoney and setpeople, because both write into it.
        data = new gamedata();
        data.moneylimit = 10000;
        temppeople = 0;
        setmoney(2000);
        setpeople(0, 0);

        currenttile = 1;
        cameradistance = 4.0f;
        camy = 45.0f;
        firstcheck = false;
        // Forcing None first makes setstatus(Building) take effect even if the status was already
        // Building.
        currentstatus = DrawingStatus.None;
        setstatus(DrawingStatus.Building);
        World.Instance.resetobject();
        World.Instance.newgame();
        yield return null;
        System.GC.Collect();
        uiroot.Instance.transform.FindChild("indication").gameObject.SetActive(false);


        yield return null;
    }
    public void newgame()
    {
        StartCoroutine(newCreateWorld());
    }
    /// <summary>
    /// Mirrors savefile's layout. It reads the counters, clears World objects, rebuilds the fog,
    /// fills World.data, reinserts known buildings, and finally calls initchunk.
    /// </summary>
    IEnumerator loading(string filename)
    {
        yield return new WaitForSeconds(1f);
        Debug.LogError("LOAD");
        using FileStream fs = new FileStream(filename, FileMode.Open);
        BinaryReader Reader = new BinaryReader(fs);

        // The version is read so that the stream moves past it; nothing else depends on it here.
        int ver = Reader.ReadInt32();
        data.money = Reader.ReadInt32();
        data.moneylimit = Reader.ReadInt32();
        setmoney(data.money);
        // C# evaluates arguments left to right, so people is read before peoplelimit, and
        // setpeople caps the limit at 50 again.
        setpeople(Reader.ReadInt32(), Reader.ReadInt32());
        
        temppeople = data.people;
        World.Instance.resetobject();
        byte[] fogarray = Reader.ReadBytes(World.Instance.worldX*World.Instance.worldZ);
        for (int y = 0; y < World.Instance.worldZ; y++)
        {
            for (int x = 0; x < World.Instance.worldX; x++)
            {
                // A saved 0 restores a revealed pixel with alpha 0; anything else restores fog at
                // 0.6.
                if (fogarray[x + y * World.Instance.worldX] == 0)
                {
                    fogtexture.SetPixel(x, y, new Color(0.5f, 0.5f, 0.5f, 0f));
                }
                else
                {
                    fogtexture.SetPixel(x, y, new Color(0.5f, 0.5f, 0.5f, 0.6f));
                }
            }
        }
        
        fogtexture.Apply();
        fogarray = null;
        byte[] byteArray = Reader.ReadBytes(World.Instance.worldX * World.Instance.worldY * World.Instance.worldZ);
        for (int i = 0; i < byteArray.Length; i++)
        {
            // Negative values are clamped to 0. A voxel saved as 255 reads back as -1 and becomes
            // 0.
            World.Instance.data[i] = (sbyte)byteArray[i];
            if (World.Instance.data[i] < 0)
                World.Instance.data[i] = 0;
        }
        byteArray = null;



        int objectnum = Reader.ReadInt32();
        Debug.LogError("LoadObjectCount:" + objectnum);
        for (int i = 0; i < objectnum; i++)
        {
            int id = Reader.ReadInt32();
            int x = Reader.ReadInt32();
            int y = Reader.ReadInt32();
            int z = Reader.ReadInt32();
            float angle = Reader.ReadSingle();
            // An unknown id is skipped, but its five fields have already been read, so the stream
            // stays aligned for the next record.
            if (gamemanager.Instance.techdata.ContainsKey(id))
            {
                GameObject obj = World.Instance.insertbuilding(x, y, z, gamemanager.Instance.techdata[id].filename);
                if (obj != null)
                    obj.transform.eulerAngles = new Vector3(obj.transform.eulerAngles.x, angle, obj.transform.eulerAngles.z);
            }
        }
        Reader.Close();
        fs.Close();
        // Runs after the voxels and buildings are in place, so the chunks are built from the
        // loaded state.
        World.Instance.initchunk();
        System.GC.Collect();
        uiroot.Instance.transform.FindChild("indication").gameObject.SetActive(false);

        yield return null;
    }
    /// <summary>
    /// Hides any open building menu before starting the load; the extension rule is the same as in
    /// save.
    /// </summary>
    public void load(string filename)
    {
        hidebuildingmenu();
        
        if (!gamemanager.Instance.extentionfilecheck(filename))
        {
            filename += ".vox";
        }
        StartCoroutine(loading(filename));
    }

    /// <summary>
    /// Always clears the three camera modes, even when the status is unchanged. For a new status it
    /// hides selectCube and every bottom menu, then shows the menu for that status. Eraing,
    /// BatchingUnit and None show no menu.
    /// </summary>
    public void setstatus(DrawingStatus status)
    {
        isScroll = false;
        isRotation = false;
        isCameraScroll = false;

        if (currentstatus == status)
            return;
        selectCube.SetActive(false);
        currentstatus = status;
        deactivebottominterface();
        switch (currentstatus)
        {
            case DrawingStatus.Building:
                uiroot.Instance.transform.FindChild("bottom/BuildingMenu").gameObject.SetActive(true);
                break;
            case DrawingStatus.Change:
                selectCube.SetActive(true);
                uiroot.Instance.transform.FindChild("bottom/TileDrawMenu").gameObject.SetActive(true);
                break;
            case DrawingStatus.Drawing:
                uiroot.Instance.transform.FindChild("bottom/TileDrawMenu").gameObject.SetActive(true);
                break;
            case DrawingStatus.Select:
                uiroot.Instance.transform.FindChild("bottom/SystemMenu").gameObject.SetActive(true);
                selectCube.SetActive(true);
                break;
            case DrawingStatus.UnitCreate:
                uiroot.Instance.transform.FindChild("bottom/UnitMenu").gameObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Hides every direct child of the "bottom" UI node.
    /// </summary>
    public void deactivebottominterface()
    {
        Transform tr = uiroot.Instance.transform.FindChild("bottom");
        foreach(Transform child in tr)
            child.gameObject.SetActive(false);
    }
    /// <summary>
    /// Wraps the angle by 360 at most once, then clamps it. Example: -370 with range -90..90
    /// becomes -10 and stays -10.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }
    /// <summary>
    /// Reveals a 16x16 square from (px-8, py-8) to (px+7, py+7) by setting alpha 0. A cell that was
    /// still fogged and lies inside the world has an 8 in 100 chance of getting a "wood" building
    /// in its column.
    /// </summary>
    public void makefog(int px, int py)
    {
        for (int y = py - 8; y < py + 8; y++)
        {
            for (int x = px - 8; x < px + 8; x++)
            {
                // Random.Range with int arguments excludes the maximum, so the draw is 0..99 and 8
                // of its values pass.
                if (Random.Range(0, 100) < 8)
                {
                    Color c = fogtexture.GetPixel(x, y);
                    if (c.a != 0 && World.Instance.inside(x, 0, y))
                    {
                        for (int i = 0; i < World.Instance.worldY; i++)
                        {
                            // Index for column (x, z) at height i is x + i*worldX +
                            // z*worldX*worldY. Example: with worldX 256 and worldY 64, (3, 2, 1)
                            // maps to 3 + 512 + 16384 = 16899.
                            if (World.Instance.data[x + i * World.Instance.worldX + y * World.Instance.worldX * World.Instance.worldY] == 0)
                            {
                                // A tree is placed only when the cell below is solid and the cell
                                // above is also empty, both inside the column.
                                if (i > 0 && i + 1 < World.Instance.worldY && World.Instance.data[x + (i - 1) * World.Instance.worldX + y * World.Instance.worldX * World.Instance.worldY] > 0 && World.Instance.data[x + (i + 1) * World.Instance.worldX + y * World.Instance.worldX * World.Instance.worldY] == 0)
                                {
                                    GameObject go = World.Instance.insertbuilding(x, i - 1, y, "wood");
                                    if (go != null)
                                    {
                                        // The position is reset to the cell center at height i-1,
                                        // tilted -90 on x and given a random yaw.
                                        go.transform.position = new Vector3(x + 0.5f, i - 1, y + 0.5f);
                                        go.transform.localRotation = Quaternion.Euler(new Vector3(-90, Random.Range(0, 360.0f), 0));
                                    }
                                }
                                // The scan stops at the first empty cell in the column, whether or
                                // not a tree was placed.
                                break;
                            }
                        }
                    }
                }
                fogtexture.SetPixel(x, y, new Color(0.5f, 0.5f, 0.5f, 0.0f));
            }
        }
        fogtexture.Apply();
    }
    /// <summary>
    /// Income is people*480*t/60, which is 8 per person per second, truncated to int. Time keeps
    /// accumulating until income reaches at least 1, then resets, and the fraction is lost.
    /// Example: 1 person at 60 fps gives t of about 0.133 after 8 frames, so 1.07 truncates to 1.
    /// Money is capped at moneylimit.
    /// </summary>
    void updaterealtime()
    {
        gametime += Time.deltaTime;
        int income = (int)(data.people * 480 * gametime / 60f);
        if (income > 0)
        {
            int money = data.money + income;
            if (money >= data.moneylimit)
                money = data.moneylimit;
            setmoney(money);

            gametime = 0;
        }

    }
    public void hidebuildingmenu()
    {

        for (int i = 0; i < buildingmenus.Length; i++)
        {
            buildingmenus[i].SetActive(false);
        }
    }
    /// <summary>
    /// Does nothing if the building already has a gamemenu. Otherwise it hides all menus, shows the
    /// one for the building's techdata menutype, points its hud at the building and records the
    /// building as current.
    /// </summary>
    void viewbuildingmenu(GameObject obj)
    {
        if (obj.GetComponent<building>().gamemenu != null)
            return;
        int menutype=gamemanager.Instance.techdata[obj.GetComponent<building>().id].menutype;
        for (int i = 0; i < buildingmenus.Length; i++)
        {
            buildingmenus[i].SetActive(false);
        }

        float angle = obj.transform.eulerAngles.y;
        if (angle < 0)
        {
            angle += 360;
        }
        else if(angle>360)
        {
            angle -= 360;
        }
        Debug.LogError("MENU TYPE:" + menutype);
        buildingmenus[menutype].SetActive(true);
        buildingmenus[menutype].GetComponent<hud>().hudposition = obj.transform;
        currentselectedbuilding = obj;
    }
    private float gametime = 0;

    public GameObject currentselectedbuilding;

    private float prevangle;
    private float rotangle;

    /// <summary>
    /// While Escape is held, only the quit dialog is shown and all touch handling is skipped.
    /// </summary>
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            uiroot.Instance.transform.FindChild("QuitMessage/Sprite/Content").GetComponent<UILabel>().text="Do You want to save the changes you made in the game \"" + gamemanager.Instance.filename + "\"?";
            uiroot.Instance.transform.FindChild("QuitMessage").gameObject.SetActive(true);
        }else
        {
            updaterealtime();
            Ray ray;
            RaycastHit hit;
            Vector3 a;
            Vector2 loc;
            float agl;
            int angle;
            if(!firstcheck)
            {
                // Casts straight down from height 256 at the center's x and z.
                ray = new Ray(new Vector3(transform.position.x, 256, transform.position.z), new Vector3(0, -1, 0));
                if (Physics.Raycast(ray, out hit, 1000, 1 << LayerMask.NameToLayer("Chunk")))
                {
                    Debug.DrawLine(ray.origin, hit.point, Color.red);

                    transform.position = hit.point;
                    firstcheck = true;
                    lastposition = selectCube.transform.position = transform.position;
                }

            }
            // Runs every frame, so selectCube keeps following lastposition, offset to the cell
            // center.
            selectCube.transform.position = lastposition + new Vector3(0.5f, -0.5f, 0.5f);
            // Two or more fingers cancel any stroke, so its release commits nothing.
            if (Input.touchCount > 1)
            {
                isDrawing = false;
            }
            if (Input.touchCount == 1)
            {

                Touch touch = Input.GetTouch(0);
                // A touch that begins over the UI returns before the drag and release stages.
                // Otherwise the first matching case wins: building rotation, building move, camera
                // scroll, orbit, pan scroll, then building selection or the current status action.
                if (touch.phase == TouchPhase.Began)
                {
                    ray = uiroot.Instance.transform.FindChild("Camera").GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                    if (Physics.Raycast(ray, out hit, 1000, 1 << LayerMask.NameToLayer("UI")))
                    {                       
                        return;
                    }

                    if (isRotationbuilding)
                    {
                        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        if (Physics.Raycast(ray, out hit, 1000, 1 << LayerMask.NameToLayer("rotationpan")))
                        {
                            a = selectedBuilding.transform.position;
                            loc = new Vector2(a.x - hit.point.x, a.z - hit.point.z);
                            // Atan2(dx, dz) gives a bearing from -180 to 180, and negatives are
                            // shifted into 0..360. Example: loc (1, 0) gives 90, and (-1, 0) gives
                            // -90, which becomes 270.
                            agl = Mathf.Atan2(loc.x, loc.y) * Mathf.Rad2Deg;
                            if (agl < 0)
                            {
                                agl = agl + 360;
                            }
                            else if (agl > 360)
                            {
                                agl = agl - 360;
                            }
                            // Aligns the pan's yaw with the building, so the drag starts from its
                            // current heading.
                            rotpan.transform.eulerAngles = new Vector3(rotpan.transform.eulerAngles.x, selectedBuilding.transform.eulerAngles.y, rotpan.transform.eulerAngles.z);
                            isRotationtouched = true;
                            prevangle = agl;
                        }
                        return;
                    }
                    else if (movingbuilding != null)
                    {
                        movingbuilding.transform.position = World.Instance.AddBlockPosition(new Vector3(0, 60, 0));
                        isMovingbuilding = true;
                        return;
                    }
                    else if (isCameraScroll)
                    {
                        isCameraScrolltouched = true;
                        prevrightbuttonposition = Input.mousePosition;
                    }
                    else if (isRotation)
                    {
                        isRotationtouched = true;
                        prevrightbuttonposition = Input.mousePosition;
                    }
                    else if (isScroll)
                    {
                        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        isScrolltouched = false;
                        if (Physics.Raycast(ray, out hit, 1000, 1 << LayerMask.NameToLayer("Pan")))
                        {
                            isScrolltouched = true;
                            prevscrollpos = hit.point;
                        }

                    }
                    else
                    {
                        // This ray has no layer mask. If it hits a Building, that building is
                        // selected, its menu opens, and the touch ends there.
                        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        if (Physics.Raycast(ray, out hit, 1000))
                        {
                            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Building"))
                            {

                                // Raises the cursor half a cell above the building's origin.
                                lastposition = selectCube.transform.position = hit.collider.transform.position + new Vector3(0, 0.5f, 0);
                                Debug.LogError("Building Selected");
                                selectedBuilding = hit.collider.gameObject;
                                selectCube.SetActive(false);
                                viewbuildingmenu(hit.collider.gameObject);
                                return;
                            }

                        }

                        ray = uiroot.Instance.transform.FindChild("Camera").GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                        if (!Physics.Raycast(ray, out hit, 1000, 1 << LayerMask.NameToLayer("UI")))
                        {
                            isDrawing = true;

                            switch (currentstatus)
                            {
                                case DrawingStatus.BatchingUnit:
                                    lastposition = World.Instance.AddBlockPosition(new Vector3(0, 60, 0));
                                    tempselectedbuilding = Instantiate(Resources.Load("building/" + gamemanager.Instance.techdata[currentbuilding].filename)) as GameObject;
                                    // Layer 0 takes the preview out of the Building layer, so the
                                    // Building-masked raycasts never hit it.
                                    tempselectedbuilding.layer = 0;
                                    tempselectedbuilding.transform.position = lastposition;
                                    break;
                                case DrawingStatus.Building:
                                    ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                                    // A touch that starts on an existing building only moves the
                                    // cursor and creates no preview, so the release places
                                    // nothing.
                                    if (Physics.Raycast(ray, out hit, 1000, 1 << LayerMask.NameToLayer("Building")))
                                    {
                                        lastposition = selectCube.transform.position = hit.collider.transform.position;
                                    }
                                    else
                                    {
                                        lastposition = World.Instance.AddBlockPosition(new Vector3(0, 60, 0));
                                        tempselectedbuilding = Instantiate(Resources.Load("building/" + gamemanager.Instance.techdata[currentbuilding].filename)) as GameObject;

                                        tempselectedbuilding.layer = 0;
                                        tempselectedbuilding.transform.position = lastposition;
                                    }
                                    break;
                                case DrawingStatus.Drawing:

                                    lastposition = a = World.Instance.InsertBlockCursor(new Vector3(0, 60, 0));
                                    selectCube.SetActive(true);
                                    addTempCube.SetActive(true);
                                    addTempCube.GetComponent<blockcube>().block = currenttile;
                                    addTempCube.GetComponent<blockcube>().changeuv();
                                    // The (int) casts truncate toward zero before the half-cell
                                    // offset is added.
                                    addTempCube.transform.position = new Vector3((int)a.x, (int)a.y, (int)a.z) + new Vector3(0.5f, -0.5f, 0.5f);
                                    break;
                                case DrawingStatus.Eraing:
                                    selectCube.SetActive(true);
                                    lastposition = World.Instance.ReplaceBlockCursor(new Vector3(0, 60, 0));
                                    selectCube.transform.position = lastposition + new Vector3(0.5f, -0.5f, 0.5f);
                                    break;
                                case DrawingStatus.Change:
                                    selectCube.SetActive(true);
                                    // Change passes Vector3.zero where the other modes pass (0,
                                    // 60, 0).
                                    lastposition = World.Instance.ReplaceBlockCursor(Vector3.zero);
                                    selectCube.transform.position = lastposition + new Vector3(0.5f, -0.5f, 0.5f);
                                    break;
                                case DrawingStatus.Select:
                                    ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                                    if (Physics.Raycast(ray, out hit, 1000, 1 << LayerMask.NameToLayer("Building")))
                                    {
                                        selectCube.SetActive(false);
                                        lastposition = selectCube.transform.position = hit.collider.transform.position;
                                    }
                                    else
                                    {
                                        selectCube.SetActive(true);
                                        lastposition = World.Instance.ReplaceBlockCursor(new Vector3(0, 60, 0));
                                        selectCube.transform.position = lastposition + new Vector3(0.5f, -0.5f, 0.5f);
                                       
                                    }

                                    break;
                            }
                        
                        }
                    }
                }
            }

            // Also runs on the frame the touch began, unless that stage returned.
            if (Input.touchCount == 1)
            {
                if (isRotationbuilding && isRotationtouched)
                {
                    ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    if (Physics.Raycast(ray, out hit, 1000, 1 << LayerMask.NameToLayer("rotationpan")))
                    {
                        a = selectedBuilding.transform.position;
                        loc = new Vector2(a.x - hit.point.x, a.z - hit.point.z);
                        agl = Mathf.Atan2(loc.x, loc.y) * Mathf.Rad2Deg;
                        if (agl < 0)
                        {
                            agl = agl + 360;
                        }
                        else if (agl > 360)
                        {
                            agl = agl - 360;
                        }
                        // Turns the pan about its local z by the change in bearing. The building's
                        // yaw is the pan's yaw snapped to 15 degrees: for example, 52 gives 52/15
                        // = 3.47, which rounds to 3, giving 45.
                        rotpan.transform.Rotate(new Vector3(0, 0, prevangle - agl));
                        angle = Mathf.RoundToInt(rotpan.transform.eulerAngles.y/15f);
                        selectedBuilding.transform.eulerAngles = new Vector3(selectedBuilding.transform.eulerAngles.x, angle * 15, selectedBuilding.transform.eulerAngles.z);
                        Debug.Log("EEE:" + angle);
                        prevangle = agl;
                    }
                    return;
                }
                ray = uiroot.Instance.transform.FindChild("Camera").GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                if (!Physics.Raycast(ray, out hit, 1000, 1 << LayerMask.NameToLayer("UI")))
                {
                    // A moved building follows the finger only while the touch is not over the UI.
                    if (movingbuilding != null && isMovingbuilding)
                    {
                        movingbuilding.transform.position = World.Instance.AddBlockPosition(new Vector3(0, 60, 0));
                        return;
                    }
                }

                if (tempselectedbuilding != null)
                {
                    lastposition = World.Instance.AddBlockPosition(new Vector3(0, 60, 0));
                    tempselectedbuilding.transform.position = lastposition;
                    return;
                }
                else if (isCameraScroll)
                {
                    if (isCameraScrolltouched)
                    {
                        Vector3 pos = Input.mousePosition;
                        Vector3 movepos = pos - prevrightbuttonposition;
                        // Moves the center against the screen drag along the camera's up and right
                        // axes, scaled by deltaTime. Example: a 120-pixel drag at 60 fps moves it
                        // 2 units.
                        transform.position -= Camera.main.transform.up * movepos.y * Time.deltaTime;
                        transform.position -= Camera.main.transform.right * movepos.x * Time.deltaTime;
                        prevrightbuttonposition = pos;
                    }
                }
                else if (isRotation)
                {
                    if (isRotationtouched)
                    {
                        Vector3 pos = Input.mousePosition;
                        Vector3 movepos = pos - prevrightbuttonposition;
                        // The larger drag axis wins. A horizontal drag yaws the parent about its
                        // up axis by movepos.x degrees; a vertical drag orbits the camera about
                        // the parent's right axis.
                        if (Mathf.Abs(movepos.x) > Mathf.Abs(movepos.y))
                        {
                            Camera.main.transform.parent.RotateAround(Camera.main.transform.parent.position, Camera.main.transform.parent.up, movepos.x);
                        }
                        else
                        {
                            Camera.main.transform.RotateAround(Camera.main.transform.parent.position, Camera.main.transform.parent.right, movepos.y);
                        }

                        prevrightbuttonposition = pos;
                    }
                }
                else
                {
                    if (isScroll)
                    {
                        if (isScrolltouched)
                        {
                            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                            if (Physics.Raycast(ray, out hit, 1000, 1 << LayerMask.NameToLayer("Pan")))
                            {
                                Debug.LogError("HIT:" + hit.collider.gameObject.name + "::" + hit.collider.gameObject.transform.parent);
                                // Moves the center horizontally by how far the pan hit point
                                // moved. Moves of under 0.1 units (sqrMagnitude below 0.01) are
                                // dropped.
                                Vector3 delta = prevscrollpos - hit.point;
                                Vector3 moveVec = new Vector3(delta.x, 0, delta.z);
                                Debug.LogError("Moving:" + moveVec);
                                if (moveVec.sqrMagnitude < 0.01f)
                                    moveVec = Vector3.zero;
                                transform.position += moveVec;
                                // Stores the hit point shifted by the applied move, so the next
                                // delta is measured from the moved position.
                                prevscrollpos = hit.point + moveVec;
                            }
                        }
                    }

                }

                // While a stroke is held, Drawing and Eraing keep their cursors under the finger.
                // Select re-targets a building or a block each frame.
                if (isDrawing)
                {
                    if (currentstatus == DrawingStatus.Drawing)
                    {
                        lastposition = World.Instance.InsertBlockCursor(new Vector3(0, 60, 0));
                        addTempCube.transform.position = lastposition + new Vector3(0.5f, -0.5f, 0.5f);
                    }
                    else if (currentstatus == DrawingStatus.Eraing)
                    {
                        lastposition = World.Instance.ReplaceBlockCursor(new Vector3(0, 60, 0));
                        selectCube.transform.position = lastposition + new Vector3(0.5f, -0.5f, 0.5f);
                    }
                    else if (currentstatus == DrawingStatus.Select)
                    {
                        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        if (Physics.Raycast(ray, out hit, 1000, 1 << LayerMask.NameToLayer("Building")))
                        {
                            lastposition = selectCube.transform.position = hit.collider.transform.position + new Vector3(0, 0.5f, 0);
                            Debug.LogError("Building Selected");
                            selectedBuilding = hit.collider.gameObject;
                            selectCube.SetActive(false);
                            viewbuildingmenu(selectedBuilding);
                        }
                        else
                        {
                            lastposition = World.Instance.ReplaceBlockCursor(Vector3.zero);
                            selectCube.transform.position = lastposition + new Vector3(0.5f, -0.5f, 0.5f);
                        }
                    }
                }
            }
            else
            {
                // Runs every frame without exactly one touch, including frames with no touches at
                // all. Each commit below is guarded by the state it needs.
                if (isRotationtouched)
                {

                    isRotationbuilding = false;
                    rotobject.SetActive(false);
                }
                // A building that was being moved is dropped: it is inserted at its current cell
                // when insertcheck allows it, and otherwise put back where it was. Status then
                // becomes Select.
                if (movingbuilding != null && isMovingbuilding)
                {
                    if (World.Instance.insertcheck((int)movingbuilding.transform.position.x,
                        (int)movingbuilding.transform.position.y,
                        (int)movingbuilding.transform.position.z,
                        movingbuilding.GetComponent<building>())
                        )
                    {
                        World.Instance.insertbuilding((int)movingbuilding.transform.position.x,
                            (int)movingbuilding.transform.position.y,
                            (int)movingbuilding.transform.position.z,
                            movingbuilding.GetComponent<building>());
                    }
                    else
                    {
                        building b1 = movingbuilding.GetComponent<building>();
                        World.Instance.insertbuilding(b1.x, b1.y - 1, b1.z, b1);
                    }
                    setstatus(DrawingStatus.Select);
                    moveobject.SetActive(false);
                    movingbuilding = null;
                }
                // The preview is destroyed first. In Building mode the price is charged only if
                // money covers it and insertion returns an object; for example, 2000 minus a price
                // of 500 leaves 1500. BatchingUnit places without any price check.
                if (tempselectedbuilding != null)
                {
                    Destroy(tempselectedbuilding);
                    tempselectedbuilding = null;
                    if (currentstatus == DrawingStatus.Building)
                    {
                        if (data.money >= gamemanager.Instance.techdata[currentbuilding].price)
                        {
                            if (World.Instance.insertbuilding((int)lastposition.x, (int)lastposition.y, (int)lastposition.z, gamemanager.Instance.techdata[currentbuilding].filename) != null)
                            {

                                setmoney(data.money - gamemanager.Instance.techdata[currentbuilding].price);
                                createbuildingprocess();
                                setstatus(DrawingStatus.Select);
                            }
                        }
                    }
                    else if (currentstatus == DrawingStatus.BatchingUnit)
                    {
                        if (World.Instance.insertbuilding((int)lastposition.x, (int)lastposition.y, (int)lastposition.z, gamemanager.Instance.techdata[currentbuilding].filename) != null)
                        {

                            createbuildingprocess();
                            setstatus(DrawingStatus.Select);
                        }
                    }
                }


                if (currentstatus == DrawingStatus.Drawing)
                {
                    if (isDrawing)
                    {

                        // The block is written only when the fog pixel under the cell is revealed,
                        // with alpha 0.
                        int rx = Mathf.FloorToInt(lastposition.x);
                        int rz = Mathf.FloorToInt(lastposition.z);
                        Color c = fogtexture.GetPixel(rx, rz);
                        if (c.a == 0)
                        {
                            World.Instance.SetBlockAt(rx, Mathf.FloorToInt(lastposition.y), rz,(sbyte)currenttile);
                        }
                        addTempCube.SetActive(false);
                    }
                }
                else if (currentstatus == DrawingStatus.Eraing)
                {
                    selectCube.SetActive(false);
                    if (isDrawing)
                    {
                        // Erasing writes block 0 at the truncated cursor cell.
                        World.Instance.SetBlockAt((int)lastposition.x, (int)lastposition.y, (int)lastposition.z, 0);
                    }
                }
                isCameraScrolltouched = false;
                isScrolltouched = false;
                isDrawing = false;
                isRotationtouched = false;
            }
        }

    }
    /// <summary>
    /// Applies the bonus for the building just placed at lastposition. 1001 reveals fog around it
    /// and raises the people limit by 8 (still capped at 50), adding the first person when people
    /// is 0; for example, 0/0 becomes 1/8. 1002 raises the limit by 4 and moneylimit by 200, then
    /// calls setmoney to refresh the label. Other ids change nothing.
    /// </summary>
    public void createbuildingprocess()
    {
        switch (currentbuilding) {
            case 1001:
                makefog((int)lastposition.x, (int)lastposition.z);
                if (data.people == 0)
                {
                    setpeople(data.people + 1, data.peoplelimit + 8);
                    temppeople++;
                }
                else
                    setpeople(data.people , data.peoplelimit + 8);
                break;
            case 1002:
                setpeople(data.people, data.peoplelimit + 4);
                data.moneylimit += 200;
                setmoney(data.money);
                break;
        }
    }

   
}
