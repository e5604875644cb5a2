/*
 * Maps tank classes to icon sprites set in the inspector, for use on the class upgrade buttons.
 * Awake fills the map from the fields, and GetSpriteFor looks types up in it. A type with no
 * entry, such as Simple, Assassin or Overseer, gets null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TankIcons : MonoBehaviour
{
    public Sprite TwinTank;
    public Sprite FlankGuard;
    public Sprite Sniper;
    public Sprite MachineGun;
    public Sprite TripleShot;
    public Sprite TwinFlank;
    public Sprite QuadTank;
    public Sprite TriAngle;
    public Sprite Assassin;
    public Sprite Overseer;
    public Sprite Hunter;
    public Sprite Gunner;
    public Sprite Destroyer;
    public Sprite Triplet;
    public Sprite PentaShot;
    public Sprite TripleTwin;
    public Sprite OctoTank;
    public Sprite Stalker;
    public Sprite Overlord;
    public Sprite Necromancer;

    private Dictionary<TankType.Types, Sprite> map = new Dictionary<TankType.Types, Sprite>();

    /// <summary>
    /// Awake fills the map once per instance, before any lookup can find entries; map.Add would
    /// throw on a repeated key.
    /// </summary>
    public void Awake()
    {
        map.Add(TankType.Types.Twin, TwinTank);
        map.Add(TankType.Types.FlankGuard, FlankGuard);
        map.Add(TankType.Types.Sniper, Sniper);
        map.Add(TankType.Types.MachineGun, MachineGun);
        map.Add(TankType.Types.TripleShot, TripleShot);
        map.Add(TankType.Types.TwinFlank, TwinFlank);
        map.Add(TankType.Types.QuadTank, QuadTank);
        map.Add(TankType.Types.TriAngle, TriAngle);
        map.Add(TankType.Types.Destroyer, Destroyer);
        map.Add(TankType.Types.Triplet, Triplet);
        map.Add(TankType.Types.PentaShot, PentaShot);
        map.Add(TankType.Types.OctoTank, OctoTank);
        map.Add(TankType.Types.Overlord, Overlord);
        map.Add(TankType.Types.Necromancer, Necromancer);
    }

    public Sprite GetSpriteFor(TankType.Types type)
    {
        if (map.ContainsKey(type))
        {
            return map[type];
        }
        return null;
    }
}
