using UnityEngine;

/// <summary>
/// 球。(2D)
/// </summary>
public struct Sphere2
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
    /// コンストラクタ。
    /// </summary>
    public Sphere2(Vector2 center, float radius)
    {
        // The radius is stored as given; negative or zero values are not checked.
        this.center = center;
        this.radius = radius;
    }
    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public Sphere2(float centerX, float centerY, float radius)
    {
        // Setting x and y fully assigns the Vector2 center.
        this.center.x = centerX;
        this.center.y = centerY;
        this.radius = radius;
    }
}


/// <summary>
/// 球。(3D)
/// </summary>
public struct Sphere3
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
    /// コンストラクタ。
    /// </summary>
    public Sphere3(Vector3 center, float radius)
    {
        this.center = center;
        this.radius = radius;
    }
    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public Sphere3(float centerX, float centerY, float centerZ, float radius)
    {
        this.center.x = centerX;
        this.center.y = centerY;
        // Setting x, y and z fully assigns the Vector3 center.
        this.center.z = centerZ;
        this.radius = radius;
    }
}
