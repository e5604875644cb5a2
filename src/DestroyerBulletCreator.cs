/*
 * Gives bullets a fixed scale instead of the damage-based scale of the base creator.
 */
using UnityEngine;

class DestroyerBulletCreator : SimpleBulletCreator
{
    public float Scale = 2f;

    protected override float GetScale()
    {
        return Scale;
    }
}
