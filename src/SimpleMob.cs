/*
 * A mob with no behaviour beyond Mob's Destroyed event.
 */
using UnityEngine;

public class SimpleMob : Mob {
	private Health health;
}
