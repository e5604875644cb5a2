/*
 * Base for components that build a TankView for given Skills with the assigned Instantiator.
 */
using UnityEngine;

public abstract class TankViewCreator : MonoBehaviour
{
    public Instantiator Instantiator;

    public abstract TankView Build(Skills skills);
}
