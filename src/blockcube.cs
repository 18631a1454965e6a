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
        Vector2[] cell = World.tileuv(block);
        for (int i = 0; i < uv.Length; i++)
        {
            uv[i] = cell[i % 4];
        }
        mesh.uv = uv;
    }
}
