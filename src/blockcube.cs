using UnityEngine;

/// <summary>
/// The cube that previews the tile being drawn.
/// </summary>
public class blockcube : MonoBehaviour
{
    public int block;

    public void changeuv()
    {
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector2[] uv = new Vector2[mesh.vertices.Length];
        for (int i = 0; i < uv.Length; i++)
        {
            uv[i] = World.tileuv(block)[i % 4];
        }
        mesh.uv = uv;
    }
}
