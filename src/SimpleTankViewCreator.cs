/*
 * Builds a standard tank view from TankPrefab and gives it the Skills. A BulletCreator child
 * carries the bullet skills, and every weapon gets that creator and the Reload skill.
 */
using UnityEngine;

public class SimpleTankViewCreator : TankViewCreator
{
    public GameObject TankPrefab;
    public GameObject BulletCreator;

    public override TankView Build(Skills skills)
    {
        var go = Instantiator.Instantiate(TankPrefab);
        var tankView = go.GetComponent<TankView>();
        tankView.Skills = skills;
        var bulletGo = Instantiate(BulletCreator);
        var bulletCreator = bulletGo.GetComponent<BulletCreator>();
        bulletCreator.BulletPenetration = skills.BulletPenetration;
        bulletCreator.BulletSpeed = skills.BulletSpeed;
        bulletCreator.BulletDamage = skills.BulletDamage;
        // As a child of the view, the creator follows the tank and is destroyed along with it.
        bulletGo.transform.parent = tankView.transform;
        foreach (var weapon in tankView.Weapons)
        {
            weapon.BulletCreator = bulletCreator;
            weapon.ReloadSkill = skills.Reload;
        }

        return tankView;
    }
}
