/*
 * Draws the world's tile grid as line prefabs, one per vertical and horizontal tile boundary,
 * placed just in front of the fog depth. ShowGrid builds the lines once and keeps them until
 * HideGrid destroys them and shows the world buildings again.
 */
using UnityEngine;

public class Grid
{
    /// <summary>
    /// This is null while the grid is hidden, so it also serves as the shown/hidden flag for both
    /// methods.
    /// </summary>
    private GameObject[] grids;

    //생성자
    public Grid()
    {
    }

    public void ShowGrid()
    {
        if (grids != null)
            return;

        if (SceneManager.instance.worldManager == null)
            return;

        WorldManager worldManager = SceneManager.instance.worldManager;
        Index2 tileCount = worldManager.tileCount;

        // There are tileCount.x + 1 lines on one axis and tileCount.y + 1 on the other. For
        // example, a 10 by 8 world needs 11 + 9 = 20 lines, which equals x + y + 2.
        grids = new GameObject[tileCount.x + tileCount.y + 2];
        for(int iLoop1 = 0; iLoop1 < tileCount.x + 1; iLoop1++)
        {
            grids[iLoop1] = GameManager.instance.LoadPrefap("program/Line");
            LineRenderer lineRenderer = grids[iLoop1].GetComponent("LineRenderer") as LineRenderer;

            lineRenderer.SetPosition(0, Get3DPosition(iLoop1, 0));
            lineRenderer.SetPosition(1, Get3DPosition(iLoop1, tileCount.y));
        }

        for (int iLoop1 = 0; iLoop1 < tileCount.y + 1; iLoop1++)
        {
            // The second set is stored after the first set's tileCount.x + 1 entries.
            grids[tileCount.x + 1 + iLoop1] = GameManager.instance.LoadPrefap("program/Line");
            LineRenderer lineRenderer = grids[tileCount.x + 1 + iLoop1].GetComponent("LineRenderer") as LineRenderer;

            lineRenderer.SetPosition(0, Get3DPosition(0, iLoop1));
            lineRenderer.SetPosition(1, Get3DPosition(tileCount.x, iLoop1));
        }
    }

    public void HideGrid()
    {
        if (grids == null)
            return;

        if (SceneManager.instance.worldManager == null)
            return;

        for (int iLoop1 = 0; iLoop1 < grids.Length; iLoop1++)
        {
            GameObject.Destroy(grids[iLoop1]);
            grids[iLoop1] = null;
        }

        grids = null;
        
        // World buildings are shown again only after a grid was actually removed.
        SceneManager.instance.worldManager.ShowWorldBuilding(true);
    }

    /// <summary>
    /// x is shifted back by one tile width from GetTilePosition. z is one unit less than the
    /// configured BLACK_FOG_Z value.
    /// </summary>
    private Vector3 Get3DPosition(int xIndex, int yIndex)
    {
        Vector2 position = SceneManager.instance.worldManager.GetTilePosition(xIndex, yIndex);
        Vector3 retVector;
        retVector.x = position.x - SceneManager.instance.worldManager.tileSize.x;
        retVector.y = position.y;
        retVector.z = DataEnum.GetFloat(T_GAMEFLOATDATA.BLACK_FOG_Z) - 1.0f;

        return retVector;
    }
}
