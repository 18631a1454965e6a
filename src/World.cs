using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The block data, its chunk meshes and the placed objects. Cell (x, y, z) is the cube from
/// (x, y-1, z) to (x+1, y, z+1), stored at x + y*worldX + z*worldX*worldY; 0 is empty.
/// </summary>
public class World : MonoBehaviour
{
    public int worldX = 256;
    public int worldY = 64;
    public int worldZ = 256;
    public sbyte[] data;
    public List<GameObject> objects = new List<GameObject>();

    private static World msInstance = null;

    public static World Instance
    {
        get
        {
            return msInstance;
        }
    }

    private GameObject[] chunks;
    private Vector3 lastcursor;
    // Per face: the neighbour direction, then its four cube corners (bit 0 x, bit 1 y, bit 2 z),
    // clockwise seen from outside, bottom left first on the sides.
    private static int[] dx = { 0, 0, 1, -1, 0, 0 };
    private static int[] dy = { 1, -1, 0, 0, 0, 0 };
    private static int[] dz = { 0, 0, 0, 0, 1, -1 };
    private static int[] corners = { 2, 6, 7, 3, 0, 1, 5, 4, 1, 3, 7, 5, 4, 6, 2, 0, 5, 7, 6, 4, 0, 2, 3, 1 };

    void OnEnable()
    {
        if (msInstance == null)
        {
            msInstance = this;
            data = new sbyte[worldX * worldY * worldZ];
            chunks = new GameObject[worldX / 16 * worldZ / 16];
        }
    }

    /// <summary>
    /// The atlas cell of a tile, in quad corner order: a 4 by 4 atlas, tile 1 at the top left,
    /// then left to right and down.
    /// </summary>
    public static Vector2[] tileuv(int tile)
    {
        float u = (tile - 1) % 4 * 0.25f;
        float v = 0.75f - (tile - 1) / 4 * 0.25f;
        return new Vector2[] { new Vector2(u, v), new Vector2(u, v + 0.25f), new Vector2(u + 0.25f, v + 0.25f), new Vector2(u + 0.25f, v) };
    }

    /// <summary>
    /// Flat ground of tile 1 in cells y 0 to 7 (top surface at height 7), empty above.
    /// </summary>
    public void newgame()
    {
        for (int i = 0; i < data.Length; i++)
        {
            data[i] = (sbyte)(i / worldX % worldY < 8 ? 1 : 0);
        }
        initchunk();
    }

    public void initchunk()
    {
        for (int i = 0; i < chunks.Length; i++)
        {
            buildchunk(i % (worldX / 16), i / (worldX / 16));
        }
    }

    public void SetBlockAt(int x, int y, int z, sbyte tile)
    {
        if (!inside(x, y, z))
            return;
        data[x + y * worldX + z * worldX * worldY] = tile;
        buildchunk(x / 16, z / 16);
        if (x % 16 == 0 && x > 0)
            buildchunk(x / 16 - 1, z / 16);
        if (x % 16 == 15 && x < worldX - 1)
            buildchunk(x / 16 + 1, z / 16);
        if (z % 16 == 0 && z > 0)
            buildchunk(x / 16, z / 16 - 1);
        if (z % 16 == 15 && z < worldZ - 1)
            buildchunk(x / 16, z / 16 + 1);
    }

    public bool inside(int x, int y, int z)
    {
        return x >= 0 && y >= 0 && z >= 0 && x < worldX && y < worldY && z < worldZ;
    }

    int block(int x, int y, int z)
    {
        return inside(x, y, z) ? data[x + y * worldX + z * worldX * worldY] : 0;
    }

    /// <summary>
    /// One quad for every face between a solid cell of the 16x16 columns and an empty one.
    /// </summary>
    void buildchunk(int cx, int cz)
    {
        int n = cx + cz * (worldX / 16);
        if (chunks[n] == null)
        {
            chunks[n] = new GameObject("chunk");
            chunks[n].layer = LayerMask.NameToLayer("Chunk");
            chunks[n].AddComponent<MeshFilter>();
            chunks[n].AddComponent<MeshCollider>();
        }
        List<Vector3> vertices = new List<Vector3>();
        List<int> triangles = new List<int>();
        List<Vector2> uv = new List<Vector2>();
        for (int x = cx * 16; x < cx * 16 + 16; x++)
        {
            for (int y = 0; y < worldY; y++)
            {
                for (int z = cz * 16; z < cz * 16 + 16; z++)
                {
                    for (int f = 0; f < 6; f++)
                    {
                        if (block(x, y, z) > 0 && block(x + dx[f], y + dy[f], z + dz[f]) == 0)
                        {
                            int c = vertices.Count;
                            triangles.AddRange(new int[] { c, c + 1, c + 2, c, c + 2, c + 3 });
                            uv.AddRange(tileuv(block(x, y, z)));
                            for (int i = f * 4; i < f * 4 + 4; i++)
                            {
                                vertices.Add(new Vector3(x + (corners[i] & 1), y - 1 + (corners[i] >> 1 & 1), z + (corners[i] >> 2 & 1)));
                            }
                        }
                    }
                }
            }
        }
        Mesh mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.uv = uv.ToArray();
        chunks[n].GetComponent<MeshFilter>().mesh = mesh;
        chunks[n].GetComponent<MeshCollider>().sharedMesh = mesh;
    }

    public void resetobject()
    {
        foreach (GameObject o in objects)
        {
            Destroy(o);
        }
        objects.Clear();
    }

    public GameObject insertbuilding(int x, int y, int z, string filename)
    {
        GameObject go = Instantiate(Resources.Load("building/" + filename)) as GameObject;
        if (!insertcheck(x, y, z, go.GetComponent<building>()))
        {
            Destroy(go);
            return null;
        }
        insertbuilding(x, y, z, go.GetComponent<building>());
        return go;
    }

    /// <summary>
    /// Stands the building on ground cell (x, y, z), so it occupies the cell above.
    /// </summary>
    public void insertbuilding(int x, int y, int z, building b)
    {
        b.x = x;
        b.y = y + 1;
        b.z = z;
        b.transform.position = new Vector3(x, y, z);
        if (!objects.Contains(b.gameObject))
            objects.Add(b.gameObject);
    }

    public bool insertcheck(int x, int y, int z, building b)
    {
        return y + 1 < worldY && block(x, y, z) > 0 && block(x, y + 1, z) == 0
            && !objects.Exists(o => o != b.gameObject && o.GetComponent<building>().x == x && o.GetComponent<building>().y == y + 1 && o.GetComponent<building>().z == z);
    }

    /// <summary>
    /// The cell under the touch (offset in pixels) on the Chunk layer: side -0.5 gives the solid
    /// cell hit, +0.5 the empty one in front of the face. Keeps the last cell when nothing is hit.
    /// </summary>
    Vector3 cursor(Vector3 offset, float side)
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition + offset);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 1000, 1 << LayerMask.NameToLayer("Chunk")))
        {
            Vector3 p = hit.point + hit.normal * side;
            lastcursor = new Vector3(Mathf.FloorToInt(p.x), Mathf.FloorToInt(p.y) + 1, Mathf.FloorToInt(p.z));
        }
        return lastcursor;
    }

    public Vector3 ReplaceBlockCursor(Vector3 offset)
    {
        return cursor(offset, -0.5f);
    }

    public Vector3 InsertBlockCursor(Vector3 offset)
    {
        return cursor(offset, 0.5f);
    }

    public Vector3 AddBlockPosition(Vector3 offset)
    {
        return cursor(offset, 0.5f) - Vector3.up;
    }
}
