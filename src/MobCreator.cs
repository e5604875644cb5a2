/*
 * Base for builders that make one kind of mob through Instantiator.
 */
using UnityEngine;

public abstract class MobCreator : MonoBehaviour {
	public Instantiator Instantiator;

	public abstract Mob Create ();
}
