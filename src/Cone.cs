using UnityEngine;

/// <summary>
/// 円錐。(2D)
/// </summary>
public struct Cone2
{
    /// <summary>
    /// 頂点。
    /// </summary>
    public Vector2 vertex;
    /// <summary>
    /// 軸。
    /// </summary>
    public Vector2 axis;
    /// <summary>
    /// 角度。
    /// </summary>
    public float angle;
    /// <summary>
    /// 高さ。
    /// </summary>
    public float height;


    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public Cone2(Vector2 vertex, Vector2 axis, float angle, float height)
    {
        // The axis is stored as given and is not normalised. The angle gets no unit conversion
        // here.
        this.vertex = vertex;
        this.axis = axis;
        this.height = height;
        this.angle = angle;
    }
    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public Cone2(float vertexX, float vertexY, float axisX, float axisY, float angle, float height)
    {
        // Both Vector2 fields are assigned component by component, so the struct is fully set.
        this.vertex.x = vertexX;
        this.vertex.y = vertexY;
        this.axis.x = axisX;
        this.axis.y = axisY;
        this.height = height;
        this.angle = angle;
    }
}


/// <summary>
/// 円錐。(3D)
/// </summary>
public struct Cone3
{
    /// <summary>
    /// 頂点。
    /// </summary>
    public Vector3 vertex;
    /// <summary>
    /// 軸。
    /// </summary>
    public Vector3 axis;
    /// <summary>
    /// 角度。
    /// </summary>
    public float angle;
    /// <summary>
    /// 高さ。
    /// </summary>
    public float height;


    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public Cone3(Vector3 vertex, Vector3 axis, float angle, float height)
    {
        // The axis is stored as given and is not normalised. The angle gets no unit conversion
        // here.
        this.vertex = vertex;
        this.axis = axis;
        this.height = height;
        this.angle = angle;
    }
    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public Cone3(float vertexX, float vertexY, float vertexZ, float axisX, float axisY, float axisZ, float angle, float height)
    {
        // All components of the vertex and the axis are assigned, so the struct is fully set.
        this.vertex.x = vertexX;
        this.vertex.y = vertexY;
        this.vertex.z = vertexZ;
        this.axis.x = axisX;
        this.axis.y = axisY;
        this.axis.z = axisZ;
        this.height = height;
        this.angle = angle;
    }
}
