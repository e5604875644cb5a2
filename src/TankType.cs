/*
 * Declares the tank classes and a display-name lookup for them. GetDescription is an extension
 * method that reads the member's DescriptionAttribute by reflection: MachineGun gives Machine Gun,
 * and Simple gives Tank.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using UnityEngine;

public static class TankType
{
    public static string GetDescription(this Types value)
    {
        Type type = value.GetType();

        string name = Enum.GetName(type, value);
        if (name != null)
        {
            FieldInfo field = type.GetField(name);
            if (field != null)
            {
                DescriptionAttribute attr = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;
                if (attr != null)
                {
                    return attr.Description;
                }
            }
        }
        // Returns null for a value with no member name, such as an int cast out of range, or for a
        // member without a Description.
        return null;
    }

    /// <summary>
    /// Unity stores enum fields as integers, and TankViewFactory steps keys with ++, so inserting
    /// or reordering members shifts saved inspector choices.
    /// </summary>
    public enum Types
    {
        [Description("Tank")]
        Simple,
        [Description("Twin")]
        Twin,
        [Description("Sniper")]
        Sniper,
        [Description("Machine Gun")]
        MachineGun,
        [Description("Flank Guard")]
        FlankGuard,
        [Description("Triple Shot")]
        TripleShot,
        [Description("Twin Flank")]
        TwinFlank,
        [Description("Triplet")]
        Triplet,
        [Description("Penta Shot")]
        PentaShot,
        [Description("Octo Tank")]
        OctoTank,
        [Description("Assassin")]
        Assassin,
        [Description("Overseer")]
        Overseer,
        [Description("Overlord")]
        Overlord,
        [Description("Necromancer")]
        Necromancer,
        [Description("Destroyer")]
        Destroyer,
        [Description("Quad Tank")]
        QuadTank,
        [Description("Tri-Angle")]
        TriAngle,
    }
}
