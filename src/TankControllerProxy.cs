/*
 * Gives child objects their tank's TankController, either assigned directly or looked up once on
 * the parent when unset.
 */
using UnityEngine;

public class TankControllerProxy : MonoBehaviour
{
    public TankController tankController;

    public TankController GetTankController()
    {
        if (tankController == null)
        {
            tankController = transform.parent.GetComponent<TankController>();
        }
        return tankController;
    }
}
