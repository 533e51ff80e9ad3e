using UnityEngine;

/// <summary>
/// 線分。(2D)
/// </summary>
public struct Line2
{
    /// <summary>
    /// 最初の点。
    /// </summary>
    public Vector2 start;
    /// <summary>
    /// 最後の点。
    /// </summary>
    public Vector2 end;


    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public Line2(Vector2 start, Vector2 end)
    {
        this.start = start;
        this.end = end;
    }
    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public Line2(float startX, float startY, float endX, float endY)
    {
        // Each component of both points is set, which the compiler requires before a struct
        // constructor returns.
        this.start.x = startX;
        this.start.y = startY;
        this.end.x = endX;
        this.end.y = endY;
    }
}


/// <summary>
/// 線分。(3D)
/// </summary>
public struct Line3
{
    /// <summary>
    /// 最初の点。
    /// </summary>
    public Vector3 start;
    /// <summary>
    /// 最後の点。
    /// </summary>
    public Vector3 end;


    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public Line3(Vector3 start, Vector3 end)
    {
        this.start = start;
        this.end = end;
    }
    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public Line3(float startX, float startY, float startZ, float endX, float endY, float endZ)
    {
        // All three components of each point are assigned, so both Vector3 fields count as fully
        // set.
        this.start.x = startX;
        this.start.y = startY;
        this.start.z = startZ;
        this.end.x = endX;
        this.end.y = endY;
        this.end.z = endZ;
    }
}
