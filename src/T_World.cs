/// <summary>
/// Holds one world layout row per landmark level: the tile prefab, the grid size, the size of one
/// tile, the camera's start point and scroll bounds, and the music and background names.
/// arrayT_World lists 24 rows built through the constructor, which copies each argument into the
/// field of the same name.
/// </summary>
public class T_World
{
    /// <summary>
    /// Level this row belongs to; rows are listed in order from LANDMARKLEVEL1 to LANDMARKLEVEL24,
    /// so index i holds level i + 1.
    /// </summary>
    public T_WORLD Key;
    public string Prefab;
    /// <summary>
    /// The base grid is 8 by 8 tiles in every row.
    /// </summary>
    public int BaseTileCountX;
    public int BaseTileCountY;
    /// <summary>
    /// Each base tile is 1 by 0.5 units in every row, so it is twice as wide as it is tall.
    /// </summary>
    public float BaseTileSizeX;
    public float BaseTileSizeY;
    /// <summary>
    /// The tile count is 8 by 8 in every row, the same as the base grid.
    /// </summary>
    public int TileCountX;
    public int TileCountY;
    /// <summary>
    /// The camera starts at (8, 3.3) in every row.
    /// </summary>
    public float CameraStartXPos;
    public float CameraStartYPos;
    /// <summary>
    /// The min and max positions bound the camera; across rows only min X, min Y and max X change,
    /// while max Y stays at 4.7.
    /// </summary>
    public float CameraMinXPos;
    public float CameraMinYPos;
    public float CameraMaxXPos;
    public float CameraMaxYPos;
    /// <summary>
    /// Music and background names are the same in every row.
    /// </summary>
    public string BGM_Sound;
    public string BackgroundPrefab;
    /// <summary>
    /// Levels 1 to 8 share the bounds (4, 0) to (12, 4.7); from level 9 on, min X falls to 0, min Y
    /// falls to -3.8 and max X rises to 16, and no bound ever shrinks from one level to the next,
    /// so level 24 spans 16 by 8.5 against 8 by 4.7 at level 1.
    /// </summary>
    public static readonly T_World[] arrayT_World = new T_World[] { new T_World(T_WORLD.LANDMARKLEVEL1, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 4f, 0f, 12f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL2, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 4f, 0f, 12f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL3, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 4f, 0f, 12f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL4, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 4f, 0f, 12f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL5, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 4f, 0f, 12f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL6, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 4f, 0f, 12f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL7, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 4f, 0f, 12f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL8, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 4f, 0f, 12f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL9, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 4f, -0.3f, 12f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL10, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 4f, -0.3f, 13f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL11, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 3f, -0.8f, 13f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL12, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 3f, -1.3f, 13f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL13, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 3f, -1.3f, 14f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL14, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 3f, -1.3f, 15f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL15, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 3f, -1.8f, 16f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL16, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 3f, -1.8f, 16f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL17, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 2f, -1.8f, 16f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL18, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 2f, -1.8f, 16f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL19, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 1f, -1.8f, 16f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL20, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 0f, -2.3f, 16f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL21, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 0f, -2.3f, 16f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL22, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 0f, -2.8f, 16f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL23, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 0f, -3.3f, 16f, 4.7f, "BGM_Episod1", "Bg_Episod1"), new T_World(T_WORLD.LANDMARKLEVEL24, "BaseTile_prefab", 8, 8, 1f, 0.5f, 8, 8, 8f, 3.3f, 0f, -3.8f, 16f, 4.7f, "BGM_Episod1", "Bg_Episod1") };

    public T_World(T_WORLD Key, string Prefab, int BaseTileCountX
        , int BaseTileCountY, float BaseTileSizeX, float BaseTileSizeY, int TileCountX, int TileCountY
        , float CameraStartXPos, float CameraStartYPos, float CameraMinXPos, float CameraMinYPos, float CameraMaxXPos, float CameraMaxYPos
        , string BGM_Sound, string BackgroundPrefab)
    {
        // Parameter names match the field names, so the this. prefix is needed to assign the
        // fields rather than the parameters.
        this.Key = Key;
        this.Prefab = Prefab;
        this.BaseTileCountX = BaseTileCountX;
        this.BaseTileCountY = BaseTileCountY;
        this.BaseTileSizeX = BaseTileSizeX;
        this.BaseTileSizeY = BaseTileSizeY;
        this.TileCountX = TileCountX;
        this.TileCountY = TileCountY;
        this.CameraStartXPos = CameraStartXPos;
        this.CameraStartYPos = CameraStartYPos;
        this.CameraMinXPos = CameraMinXPos;
        this.CameraMinYPos = CameraMinYPos;
        this.CameraMaxXPos = CameraMaxXPos;
        this.CameraMaxYPos = CameraMaxYPos;
        this.BGM_Sound = BGM_Sound;
        this.BackgroundPrefab = BackgroundPrefab;
    }
}
