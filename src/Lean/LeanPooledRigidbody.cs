/*
 * On despawn, clears the required Rigidbody's linear and angular velocity so no motion carries
 * over; OnSpawn is an empty virtual hook.
 */
namespace Lean
{
	[UnityEngine.RequireComponent(typeof(UnityEngine.Rigidbody))]
	public class LeanPooledRigidbody : UnityEngine.MonoBehaviour
	{
		protected virtual void OnSpawn()
		{
		}
		
		protected virtual void OnDespawn()
		{
			var rb = GetComponent<UnityEngine.Rigidbody>();
			
			rb.velocity        = UnityEngine.Vector3.zero;
			rb.angularVelocity = UnityEngine.Vector3.zero;
		}
	}
}
