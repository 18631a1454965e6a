/*
 * On click, makes this item's tile current and turns off scroll, rotation and camera scrolling. In
 * Change mode it also writes that tile into the last touched block.
 */
using UnityEngine;

public class tileselectitem : MonoBehaviour
{
    public int index;

    private void OnClick()
    {
        // Tile ids are one-based, so item index 0 selects tile 1.
        cameracenter.Instance.currenttile = index + 1;
        cameracenter.Instance.isScroll = false;
        cameracenter.Instance.isRotation = false;
        cameracenter.Instance.isCameraScroll = false;
        if (cameracenter.Instance.currentstatus == cameracenter.DrawingStatus.Change)
        {
            World.Instance.SetBlockAt((int)cameracenter.Instance.lastposition.x, (int)cameracenter.Instance.lastposition.y, (int)cameracenter.Instance.lastposition.z, (sbyte)cameracenter.Instance.currenttile);
        }
    }
}
