using UnityEngine;
using Xunit;
using ZENVITEC.Algorithm;

namespace Game.Tests
{
	// The battle's hit tests (ZENVITEC/Algorithm/HitTest.cs) on the shapes of Sphere.cs, Capsule.cs and Cone.cs.
	public class HitTestTests
	{
		[Fact]
		public void SpheresHitOnlyWhenTheyOverlap()
		{
			Vector3? hit = HitTest.Sphere_Sphere(new Sphere3(Vector3.zero, 1f), new Sphere3(new Vector3(1.5f, 0f, 0f), 1f));
			// The centres are 1.5 apart against radii summing to 2; with equal radii the hit point
			// lies halfway, at 0.75.
			Assert.Equal(new Vector3(0.75f, 0f, 0f), hit.Value);
			// Centres exactly 2 apart only touch, and touching is no hit.
			Assert.Null(HitTest.Sphere_Sphere(new Sphere3(Vector3.zero, 1f), new Sphere3(new Vector3(2f, 0f, 0f), 1f)));
		}

		[Fact]
		public void CapsuleHitsAlongItsCoreAndAtItsRoundedEnds()
		{
			var capsule = new Capsule3(Vector3.zero, new Vector3(0f, 0f, 4f), 0.5f);
			// 0.9 from the core line against a reach of 0.5 + 0.5 = 1.0 hits; 1.1 misses.
			Assert.NotNull(HitTest.Sphere_Capsule(new Sphere3(new Vector3(0.9f, 0f, 2f), 0.5f), capsule));
			Assert.Null(HitTest.Sphere_Capsule(new Sphere3(new Vector3(1.1f, 0f, 2f), 0.5f), capsule));
			// The round end is centred at z 4: 0.9 away hits, 1.1 away misses.
			Assert.NotNull(HitTest.Sphere_Capsule(new Sphere3(new Vector3(0f, 0f, 4.9f), 0.5f), capsule));
			Assert.Null(HitTest.Sphere_Capsule(new Sphere3(new Vector3(0f, 0f, 5.1f), 0.5f), capsule));
		}

		[Fact]
		public void ConeHitsInsideItsAngleAndReachButNotBehindItsVertex()
		{
			// 60 degrees is the full opening, 30 on each side: (1, 0, 3) at about 18 degrees is
			// in, and (3, 0, 1) at about 72 degrees is out.
			var cone = new Cone3(Vector3.zero, Vector3.forward, 60f * Mathf.Deg2Rad, 5f);
			Assert.NotNull(HitTest.Sphere_Cone(new Sphere3(new Vector3(0f, 0f, 3f), 0.1f), cone));
			Assert.NotNull(HitTest.Sphere_Cone(new Sphere3(new Vector3(1f, 0f, 3f), 0.1f), cone));
			// The sphere's near edge is at 5.1, beyond the reach of 5.
			Assert.Null(HitTest.Sphere_Cone(new Sphere3(new Vector3(0f, 0f, 5.2f), 0.1f), cone));
			Assert.Null(HitTest.Sphere_Cone(new Sphere3(new Vector3(0f, 0f, -3f), 0.1f), cone));
			Assert.Null(HitTest.Sphere_Cone(new Sphere3(new Vector3(3f, 0f, 1f), 0.1f), cone));
			// 40 degrees off the axis, 3 from the vertex: 0.52 from the cone's side, so a sphere of 0.6 reaches into it.
			Assert.NotNull(HitTest.Sphere_Cone(new Sphere3(new Vector3(3f * Mathf.Sin(40f * Mathf.Deg2Rad), 0f, 3f * Mathf.Cos(40f * Mathf.Deg2Rad)), 0.6f), cone));
		}
	}
}
