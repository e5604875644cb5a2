/*
 * Builds an Overseer view from TankPrefab and adds a ControlledBulletCreator carrying the bullet
 * skills. The creator is linked to the view and to Instantiator, and every weapon gets that
 * creator and the Reload skill.
 */
using UnityEngine;

public class OverseerTankViewCreator : TankViewCreator
{
    public GameObject TankPrefab;
    public GameObject ControlledBulletCreator;

    public override TankView Build(Skills skills)
    {
        var go = Instantiator.Instantiate(TankPrefab);
        var tankView = go.GetComponent<OverseerTankView>();
        tankView.Skills = skills;
        var bulletGo = Instantiate(ControlledBulletCreator);
        var bulletCreator = bulletGo.GetComponent<ControlledBulletCreator>();
        bulletCreator.BulletPenetration = skills.BulletPenetration;
        bulletCreator.BulletSpeed = skills.BulletSpeed;
        bulletCreator.BulletDamage = skills.BulletDamage;
        bulletCreator.OverseerTankView = tankView;
        bulletCreator.Instantiator = Instantiator;
        // Parented under the view, so it moves with the view and is destroyed along with it.
        bulletGo.transform.parent = tankView.transform;
        foreach (var weapon in tankView.Weapons)
        {
            weapon.BulletCreator = bulletCreator;
            weapon.ReloadSkill = skills.Reload;
        }

        return tankView;
    }
}
