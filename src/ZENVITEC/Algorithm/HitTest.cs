using System.Runtime.CompilerServices;
using UnityEngine;

namespace ZENVITEC.Algorithm
{
	/// <summary>
	/// Static geometry tests that work on squared distances where they can, so a square root is
	/// taken only when a true distance is asked for.
	/// </summary>
	public abstract class HitTest
	{
		//始点と終点からなる線分と点との距離を求める
		public static float Distance_Point_Line3(Vector3 lineStart, Vector3 lineEnd, Vector3 point, float eps = 1e-10f)
		{
			return Distance3(new Line3(lineStart, lineEnd), point, eps);
		}

		// 始点と終点からなる線分と点との距離を求める
		public static float Distance_Point_Line3_SqrMagnitude(Vector3 lineStart, Vector3 lineEnd, Vector3 point, float eps = 1e-10f)
		{
			return Distance3SqrMagnitude(new Line3(lineStart, lineEnd), point, eps);
		}

		// 線分と点との距離を求める
		public static float Distance3(Line3 line, Vector3 point, float eps = 1e-10f)
		{
			return Mathf.Sqrt(Distance3SqrMagnitude(line, point, eps));
		}

		// 線分と点との距離を求める
		public static float Distance3SqrMagnitude(Line3 line, Vector3 point, float eps = 1e-10f)
		{
			var AB = line.end - line.start;
			var AP = point - line.start;
			var BA = line.start - line.end;
			var BP = point - line.end;

			// 片方の端点から見てもう一方の端点が反対側に、点 P が外側にある場合
			if (Vector3.Dot(AB, AP) < eps) {
				// 距離は一方の端点と点 P のあいだの距離
				return AP.sqrMagnitude;
			}

			// 対になるもう一方
			if (Vector3.Dot(BA, BP) < eps) {
				return BP.sqrMagnitude;
			}

			// The cross product's squared length divided by |AB|² is the squared perpendicular
			// distance. For example, A=(0,0,0), B=(2,0,0) and P=(1,3,0) give |AB×AP|²=36 and
			// |AB|²=4, so the result is 9 (distance 3).
			return Vector3.Cross(AB, AP).sqrMagnitude / AB.sqrMagnitude;
		}

		//始点と終点からなる線分と点との距離を求める
		public static float Distance_Point_Line2(Vector2 start, Vector2 end, Vector2 point, float eps = 1e-10f)
		{
			// The Vector2 arguments are widened to Vector3 with z = 0, so the 3D routine gives the
			// planar result.
			return Distance3(new Line3(start, end), point, eps);
		}

		// 始点と終点からなる線分と点との距離を求める
		public static float Distance_Point_Line2_SqrMagnitude(Vector2 start, Vector2 end, Vector2 point, float eps = 1e-10f)
		{
			return Distance3SqrMagnitude(new Line3(start, end), point, eps);
		}

		// 線分と点との距離を求める
		public static float Distance2(Line2 line, Vector2 point, float eps = 1e-10f)
		{
			return Mathf.Sqrt(Distance2SqrMagnitude(line, point, eps));
		}

		// 線分と点との距離を求める
		public static float Distance2SqrMagnitude(Line2 line, Vector2 point, float eps = 1e-10f)
		{
			var AB = line.end - line.start;
			var AP = point - line.start;
			var BP = point - line.end;

			// A segment with both ends at one point has no direction, and dividing by its length
			// would fail. It is treated as a single point.
			if (Mathf.Abs(AB.x) < eps && Mathf.Abs(AB.y) < eps) {
				return AP.sqrMagnitude;
			}

			var abSqrMagnitude = AB.sqrMagnitude;

			// t is P's projection onto the segment, with 0 at start and 1 at end. Values outside
			// 0..1 clamp to the nearer endpoint.
			var t = Vector2.Dot(AB, AP) / abSqrMagnitude;

			if (t < 0f) {
				return AP.sqrMagnitude;
			}
			else if (t > 1f) {
				return BP.sqrMagnitude;
			}
			else {
				var tm = 1f - t;
				var crossPoint = line.start * tm + line.end * t;
				return (point - crossPoint).sqrMagnitude;
			}
		}

		//球と球の当たり判定
		public static Vector3? Sphere_Sphere(Vector3 centerA, float radiusA, Vector3 centerB, float radiusB)
		{
			return Sphere_Sphere(new Sphere3(centerA, radiusA), new Sphere3(centerB, radiusB));
		}
		//球と球の当たり判定
		public static Vector3? Sphere_Sphere(Sphere3 sphereA, Sphere3 sphereB)
		{
			// Touching counts as no hit because the test is strict. The hit point is the midpoint
			// of the two centres, not the contact point.
			if (Vector3.Distance(sphereA.center, sphereB.center) < sphereA.radius + sphereB.radius) {
				return (sphereA.center + sphereB.center) / 2f;
			}
			return null;
		}

		//球とカプセルの判定
		public static Vector3? Sphere_Capsule(Vector3 sphereCenter, float sphereRadius, Vector3 capsuleStart, Vector3 capsuleEnd, float capsuleRadius)
		{
			return Sphere_Capsule(new Sphere3(sphereCenter, sphereRadius), new Capsule3(capsuleStart, capsuleEnd, capsuleRadius));
		}
		//球とカプセルの判定
		public static Vector3? Sphere_Capsule(Sphere3 sphere, Capsule3 capsule)
		{
			var dist = Distance3(capsule.line, sphere.center);
			// The capsule is its core segment inflated by its radius. On a hit the sphere centre
			// is reported as the hit point.
			if (dist < (sphere.radius + capsule.radius))
			{
				return sphere.center;
			}
			return null;
		}

		//コーンと球の当たり判定
		public static Vector3? Sphere_Cone(Vector3 sphereCenter, float sphereRadius, Vector3 coneVertex, Vector3 coneAxis, float angleCone, float coneHeight)
		{
			return Sphere_Cone(new Sphere3(sphereCenter, sphereRadius), new Cone3(coneVertex, coneAxis, angleCone, coneHeight));
		}

		// コーンと球の当たり判定
		public static Vector3? Sphere_Cone(Sphere3 sphere, Cone3 cone)
		{
			var cPos2S = sphere.center - cone.vertex;
			var distSqr = cPos2S.sqrMagnitude;
			var c_pos = (cone.vertex + sphere.center) / 2f;

			// 頂点のめり込みチェック
			if (distSqr <= sphere.radius * sphere.radius) {
				return c_pos;
			}

			var reach = sphere.radius + cone.height;
			// If the sphere is farther than height plus radius from the vertex, it cannot reach
			// the cone, so the angle tests are skipped.
			if (distSqr >= reach * reach) {
				return null;
			}

			// リゾンベース
			var coneDot = Vector3.Dot(cPos2S, cone.axis);
			var coneDot2 = coneDot * coneDot;
			var cosHalfAngleSqr = Mathf.Cos(cone.angle / 2f) * Mathf.Cos(cone.angle / 2f);
			// Comparing squared cos(angle/2) with squared magnitudes avoids a square root. coneDot
			// > 0 rejects the mirrored cone behind the vertex, which the squaring would otherwise
			// accept. This assumes the axis has unit length.
			if ((coneDot2 >= distSqr * cosHalfAngleSqr) && (coneDot > 0f)) {
				return c_pos;
			}

			// 普通に平面による当たり判定
			// コーンと球の頂点が対面するようにする
			var lp2v = sphere.center - cone.vertex;
			var axisAngle = Mathf.Acos(Mathf.Clamp(Vector3.Dot(cone.axis, lp2v.normalized), -1f, 1f));
			var halfAngle = cone.angle / 2f;
			var coneEdge = new Vector2(Mathf.Cos(halfAngle) * cone.height, Mathf.Sin(halfAngle) * cone.height);
			var dist = lp2v.magnitude;
			var pointIn2D = new Vector2(Mathf.Cos(axisAngle) * dist, Mathf.Sin(axisAngle) * dist);

			var distance = Distance_Point_Line2(Vector2.zero, coneEdge, pointIn2D);
			if (distance < sphere.radius) {
				return c_pos;
			}

			return null;
		}
	}
}
