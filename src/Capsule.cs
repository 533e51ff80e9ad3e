using UnityEngine;

/// <summary>
/// カプセル。(2D)
/// </summary>
public struct Capsule2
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
    /// 半径。
    /// </summary>
    public float radius;


    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public Capsule2(Line2 line, float radius)
    {
        // Only the endpoints are copied out of the line; the capsule does not hold the Line2
        // itself.
        this.start = line.start;
        this.end = line.end;
        this.radius = radius;
    }
    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public Capsule2(Vector2 start, Vector2 end, float radius)
    {
        this.start = start;
        this.end = end;
        this.radius = radius;
    }
    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public Capsule2(float startX, float startY, float endX, float endY, float radius)
    {
        // Each component of both points is set, which the compiler requires before the constructor
        // returns.
        this.start.x = startX;
        this.start.y = startY;
        this.end.x = endX;
        this.end.y = endY;
        this.radius = radius;
    }

    /// <summary>
    /// 線分。
    /// </summary>
    public Line2 line
    {
        // Returns a new copy, so changing the result leaves this capsule unchanged. To move it,
        // assign start and end or set a whole Line2.
        get { return new Line2(this.start, this.end); }
        set
        {
            // The radius is left as it was; only the endpoints change.
            this.start = value.start;
            this.end = value.end;
        }
    }
}


/// <summary>
/// カプセル。(3D)
/// </summary>
public struct Capsule3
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
    /// 半径。
    /// </summary>
    public float radius;


    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public Capsule3(Line3 line, float radius)
    {
        this.start = line.start;
        this.end = line.end;
        this.radius = radius;
    }
    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public Capsule3(Vector3 start, Vector3 end, float radius)
    {
        this.start = start;
        this.end = end;
        this.radius = radius;
    }
    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public Capsule3(float startX, float startY, float startZ, float endX, float endY, float endZ, float radius)
    {
        this.start.x = startX;
        this.start.y = startY;
        this.start.z = startZ;
        this.end.x = endX;
        this.end.y = endY;
        this.end.z = endZ;
        this.radius = radius;
    }

    /// <summary>
    /// 線分。
    /// </summary>
    public Line3 line
    {
        // Returns a new copy, so changing the result leaves this capsule unchanged. To move it,
        // assign start and end or set a whole Line3.
        get { return new Line3(this.start, this.end); }
        set
        {
            // The radius is left as it was; only the endpoints change.
            this.start = value.start;
            this.end = value.end;
        }
    }
}
