using UnityEngine;

public class Tile
{
    //Index
    public Index2 tileIndex;
    public TileObject[] arrayLinkObject;

    //생성자
    public Tile()
    {
        
    }

    //타일의 인덱스를 대입한다
    public void SetTileIndex(int x, int y)
    {
        tileIndex.x = x;
        tileIndex.y = y;
        
        arrayLinkObject = new TileObject[2];
        for (OBJECT_LAYER layer = OBJECT_LAYER.BOTTOM; (int)layer < 2; layer++)
        {
            arrayLinkObject[(int)layer] = null;
        }
    }
    
    // 현재 타일에 해당하는 시퀀스 인덱스를 타일 가로, 세로 사이즈로 나눠서 돌려준다
    public Index2 GetBaseTileIndex()
    {
        Index2 baseTileIndex;
        baseTileIndex.x = tileIndex.x / SceneManager.instance.worldManager.GetWorldData().TileCountX;
        baseTileIndex.y = tileIndex.y / SceneManager.instance.worldManager.GetWorldData().TileCountY;

        return baseTileIndex;
    }

    //타일 하나의 중앙 포지션을 반환한다
    public Vector2 GetTilePosition()
    {
        return SceneManager.instance.worldManager.GetTilePosition(tileIndex.x, tileIndex.y);
    }

    //오브젝트의 중앙 x, y좌표가 필요할때 쓴다
    //sizeX, sizeY는 오브젝트가 실제로 차지하는 타일의 갯수
    public Vector2 GetTilePosition(int sizeX, int sizeY)
    {
        Vector2 position = SceneManager.instance.worldManager.GetTilePosition(tileIndex.x, tileIndex.y);
        
        // Moves from the first tile to the footprint centre on the diamond grid; a 1x1 object gets
        // no offset.
        position.x += (sizeX + sizeY - 2) * SceneManager.instance.worldManager.tileSize.x / 2.0f;
        position.y += (sizeY - sizeX) * SceneManager.instance.worldManager.tileSize.y / 2.0f;

        return position;
    }
}
