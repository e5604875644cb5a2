/// <summary>
/// The classes a tank type can upgrade to at its next tier.
/// </summary>
public interface IHierarchy
{
    TankType.Types[] GetNextFor(TankType.Types type);
}
