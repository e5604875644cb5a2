/*
 * Common base for components that spawn bullets for an owner tank, holding the skills and the
 * Instantiator that subclasses read.
 */
using UnityEngine;

public abstract class BulletCreator : MonoBehaviour
{
    public Skill BulletSpeed;
    public Skill BulletPenetration;
    public Skill BulletDamage;
    public Instantiator Instantiator;
    public abstract Bullet Create(Vector3 position, Vector3 direction, TankController Owner);
}
