/*
 * Base tank visual that holds its weapons and skills. Setting IsShooting passes each change on to
 * every weapon, while subclasses override it and fire weapons themselves. Deinitialize clears each
 * weapon's bullet creator and reload skill.
 */
using System.Collections.Generic;
using UnityEngine;

public class TankView : MonoBehaviour
{
    public List<Weapon> Weapons;
    public Skills Skills;

    protected bool isShooting;
    public virtual bool IsShooting
    {
        get { return isShooting; }
        set
        {
            if (isShooting != value)
            {
                isShooting = value;
                for (int i = 0; i < Weapons.Count; i++)
                {
                    Weapon weapon = Weapons[i];
                    weapon.IsShooting = value;
                }
            }
        }
    }

    public virtual void Deinitialize()
    {
        foreach (var weapon in Weapons)
        {
            weapon.BulletCreator = null;
            weapon.ReloadSkill = null;
        }
    }
}
