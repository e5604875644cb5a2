/*
 * Holds a fixed class upgrade tree and answers which tank classes a given class can move on to.
 * The constructor builds nodes bottom-up so each child exists before its parent. AddTree then
 * walks from Simple and indexes every reachable node by type, and GetNextFor reads that index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ClassHierarchy : IHierarchy
{
    /// <summary>
    /// Nodes can be shared: TwinFlank is a child of both Twin and FlankGuard, and OctoTank of both
    /// TwinFlank and QuadTank.
    /// </summary>
    private class Node
    {
        public readonly TankType.Types Type;
        public List<Node> NextTanks = new List<Node>();

        public Node(TankType.Types type, params Node[] nextTypes)
        {
            Type = type;
            foreach (var node in nextTypes)
            {
                NextTanks.Add(node);
            }
        }
    }

    private Dictionary<TankType.Types, Node> tree = new Dictionary<TankType.Types, Node>();
    private TankType.Types[] empty = new TankType.Types[0];

    public ClassHierarchy()
    {
        var triplet = new Node(TankType.Types.Triplet);
        var pentaShot = new Node(TankType.Types.PentaShot);
        var octoTank = new Node(TankType.Types.OctoTank);
        var tripleShot = new Node(TankType.Types.TripleShot, triplet, pentaShot);
        var twinFlank = new Node(TankType.Types.TwinFlank, octoTank);
        var quadTank = new Node(TankType.Types.QuadTank, octoTank);
        var triangle = new Node(TankType.Types.TriAngle);
        var assassin = new Node(TankType.Types.Assassin);
        var destroyer = new Node(TankType.Types.Destroyer);
        var twin = new Node(TankType.Types.Twin, tripleShot, twinFlank);
        var flankGuard = new Node(TankType.Types.FlankGuard, twinFlank, quadTank, triangle);
        var sniper = new Node(TankType.Types.Sniper, assassin);
        var machineGun = new Node(TankType.Types.MachineGun, destroyer);
        var simple = new Node(TankType.Types.Simple, twin, flankGuard, sniper, machineGun);

        AddTree(simple);
    }

    /// <summary>
    /// A shared node is visited more than once, but each visit writes the same node under the same
    /// key.
    /// </summary>
    private void AddTree(Node node)
    {
        tree[node.Type] = node;
        foreach (var t in node.NextTanks)
        {
            AddTree(t);
        }
    }

    /// <summary>
    /// Returns a fresh array of direct children; for example, Simple gives Twin, FlankGuard, Sniper
    /// and MachineGun. A leaf such as Triplet gives an empty fresh array, and a type outside the
    /// tree, such as Overseer, gets the shared empty array.
    /// </summary>
    public TankType.Types[] GetNextFor(TankType.Types type)
    {
        if (tree.ContainsKey(type))
        {
            var values = tree[type].NextTanks.Select(t => t.Type);
            return values.ToArray();
        }
        return empty;
    }
}
