using UnityEngine;

namespace Solnemex.Extension.Standard {
	public static class QuaternionExtension_Standard {
		/// <summary>
		/// The forward direction (Vector3.forward) turned by the rotation: a unit vector, e.g. a
		/// move direction to scale by a speed.
		/// </summary>
		public static Vector3 ToNormalizeDirection(this Quaternion instance) { return ToNormalizeDirection(instance, Vector3.forward); }

		/// <summary>
		/// direction turned by the normalized rotation; its length is kept, so a local offset
		/// becomes the same offset in the rotated frame.
		/// </summary>
		public static Vector3 ToNormalizeDirection(this Quaternion instance, Vector3 direction) { return Quaternion.Normalize(instance) * direction; }
	}
}
