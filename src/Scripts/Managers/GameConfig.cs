/*
 * Holds match settings in a static instance that Create sets and GameManager reads. Unlike the
 * other singletons, Instance does not assert, so it returns null before Create is called. The
 * tables below give the normalized screen rectangles for each player's camera, per player count.
 */
using UnityEngine;

public enum EGameMode
{
    DeathMatch,
    Survival,
    /// <summary>
    /// Count is placed after the real modes, so its value equals the number of modes.
    /// </summary>
    Count
}

/// <summary>
/// Holds one camera's screen area in normalized coordinates from 0 to 1.
/// </summary>
public class CameraScreenRatio
{
    public CameraScreenRatio(float parMinX, float parMaxX, float parMinY, float parMaxY)
    {
        MinX = parMinX;
        MaxX = parMaxX;
        MinY = parMinY;
        MaxY = parMaxY;
    }

    public float MinX { get; private set; }
    public float MaxX { get; private set; }
    public float MinY { get; private set; }
    public float MaxY { get; private set; }
}

public class GameConfig
{
    static GameConfig _instance;

    public static void Create()
    {
        _instance = new GameConfig();
    }

    public static bool HasInstance() => _instance != null;

    public static GameConfig Instance()
    {
        return _instance;
    }

    public EGameMode GameMode = EGameMode.DeathMatch;
    public int NumberPlayer = 2;
    public float GameSpeed = 1f;
    public bool isRanked = false;
    public bool playerOneIsHuman = false;

    /// <summary>
    /// These are static so they exist before any instance's ScreenRatioByNumberOfPlayer field
    /// initializer reads them.
    /// </summary>
    private static CameraScreenRatio[] OnePlayer = new CameraScreenRatio[]
    {
        new CameraScreenRatio(0f, 1f, 0f, 1f),
    };

    private static CameraScreenRatio[] TwoPlayer = new CameraScreenRatio[]
    {
        new CameraScreenRatio(0f, 0.5f, 0f, 1f),
        new CameraScreenRatio(0.5f, 1f, 0f, 1f),
    };

    /// <summary>
    /// With three players, the first two split the top half and the third fills the whole bottom
    /// half.
    /// </summary>
    private static CameraScreenRatio[] ThreePlayer = new CameraScreenRatio[]
    {
        new CameraScreenRatio(0f, 0.5f, 0.5f, 1f),
        new CameraScreenRatio(0.5f, 1f, 0.5f, 1f),
        new CameraScreenRatio(0f, 1f, 0f, 0.5f),
    };

    private static CameraScreenRatio[] FourPlayer = new CameraScreenRatio[]
    {
        new CameraScreenRatio(0f, 0.5f, 0.5f, 1f),
        new CameraScreenRatio(0.5f, 1f, 0.5f, 1f),
        new CameraScreenRatio(0f, 0.5f, 0f, 0.5f),
        new CameraScreenRatio(0.5f, 1f, 0f, 0.5f)
    };

    /// <summary>
    /// Indexed by player count minus one, and each inner array has exactly that many entries. A
    /// NumberPlayer outside 1 to 4 indexes out of range.
    /// </summary>
    public readonly CameraScreenRatio[][] ScreenRatioByNumberOfPlayer = new CameraScreenRatio[][]
    {
        OnePlayer,
        TwoPlayer,
        ThreePlayer,
        FourPlayer
    };
}
