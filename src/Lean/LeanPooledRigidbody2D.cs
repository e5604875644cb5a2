/*
 * Same as the 3D variant but for Rigidbody2D, whose angular velocity is a single float reset to
 * zero on despawn.
 */
namespace Lean
{
	[UnityEngine.RequireComponent(typeof(UnityEngine.Rigidbody2D))]
	public class LeanPooledRigidbody2D : UnityEngine.MonoBehaviour
	{
		protected virtual void OnSpawn()
		{
		}

		protected virtual void OnDespawn()
		{
			var rb = GetComponent<UnityEngine.Rigidbody2D>();

			rb.velocity        = UnityEngine.Vector2.zero;
			rb.angularVelocity = 0.0f;
		}
	}
}
