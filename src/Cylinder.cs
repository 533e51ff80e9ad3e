using UnityEngine;

/// <summary>
/// 円柱。(2D)
/// </summary>
public struct Cylinder2
{
    /// <summary>
    /// 中心。
    /// </summary>
    public Vector2 center;
    /// <summary>
    /// 半径。
    /// </summary>
    public float radius;
    /// <summary>
    /// 高さ。
    /// </summary>
    public float height;


    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public Cylinder2(Vector2 center, float radius, float height)
    {
        // Radius and height are stored as given, with no sign checks. The 2D type carries a height
        // as well.
        this.center = center;
        this.radius = radius;
        this.height = height;
    }
    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public Cylinder2(float centerX, float centerY, float radius, float height)
    {
        // Setting x and y fully assigns the Vector2 center.
        this.center.x = centerX;
        this.center.y = centerY;
        this.radius = radius;
        this.height = height;
    }

    /// <summary>
    /// 高さの半分。
    /// </summary>
    public float halfHeight
    {
        // Example: height 3 gives 1.5. A negative height gives a negative half.
        get { return this.height / 2f; }
    }
}


/// <summary>
/// 円柱。(3D)
/// </summary>
public struct Cylinder3
{
    /// <summary>
    /// 中心。
    /// </summary>
    public Vector3 center;
    /// <summary>
    /// 半径。
    /// </summary>
    public float radius;
    /// <summary>
    /// 高さ。
    /// </summary>
    public float height;


    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public Cylinder3(Vector3 center, float radius, float height)
    {
        this.center = center;
        this.radius = radius;
        this.height = height;
    }
    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public Cylinder3(float centerX, float centerY, float centerZ, float radius, float height)
    {
        this.center.x = centerX;
        this.center.y = centerY;
        this.center.z = centerZ;
        this.radius = radius;
        this.height = height;
    }

    /// <summary>
    /// 高さの半分。
    /// </summary>
    public float halfHeight
    {
        // Example: height 3 gives 1.5. A negative height gives a negative half.
        get { return this.height / 2f; }
    }
}
