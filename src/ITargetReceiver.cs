using UnityEngine;

/// <summary>
/// Is told which transform to point at, such as the leading tank.
/// </summary>
public interface ITargetReceiver
{
    void SetTarget(Transform target);
}
