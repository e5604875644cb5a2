/*
 * Turns joystick axes into movement, aiming and shooting for the tank on the same object. It also
 * manages a separate aim marker for the tank types that use one. The marker is created or removed
 * when the tank's type changes and is pushed by the look stick. Once it leaves the camera view, it
 * drifts back to the tank until the stick moves it again.
 */
using UnityEngine;

[RequireComponent(typeof(TankController))]
public class UserInput : MonoBehaviour {

    const float aimSpeed = 5;
    const float followSpeed = 5;

    [SerializeField]
    GameObject aimPrefab;

    TankController tankController;

    Vector3 moveDirection, lookDirection;

    public GameObject aim = null;
    bool follow = true;

    void OnEnable ()
    {
        tankController = GetComponent<TankController>();
        tankController.TypeChanged += OnTypeChanged;
    }

    void OnDisable()
    {
        // Disabling also removes the marker; after the next enable, one is only created on a type
        // change.
        tankController.TypeChanged -= OnTypeChanged;
        if (aim != null)
        {
            Destroy(aim);
        }
    }

    private void OnTypeChanged(TankType.Types type)
    {
        Debug.Log("type changed,: " + type.ToString());
        switch (type)
        {
            case TankType.Types.Overseer:
            case TankType.Types.Overlord:
            case TankType.Types.Necromancer:
                if (aim == null)
                {
                    // Only Overseer, Overlord and Necromancer get a marker, which starts on the
                    // tank and follows it.
                    aim = Instantiate(aimPrefab);
                    aim.transform.position = tankController.transform.position;
                    follow = true;
                }
                break;
            default:
                if (aim != null) 
                {
                    Destroy(aim);
                }
                break;
        }
    }

    // Update is called once per frame
    void Update ()
    {
        moveDirection.x = CnControls.CnInputManager.GetAxis("Horizontal");
        moveDirection.y = CnControls.CnInputManager.GetAxis("Vertical");
        lookDirection.x = CnControls.CnInputManager.GetAxis("LookHorizontal");
        lookDirection.y = CnControls.CnInputManager.GetAxis("LookVertical");

        tankController.SetLookDirection(lookDirection);

        if (moveDirection != Vector3.zero)
        {
            tankController.Move(moveDirection);
        }

        // Shooting lasts only while the look stick is off center.
        if (lookDirection != Vector3.zero)
        {
            tankController.SetLookDirection(lookDirection);
            tankController.Shoot(true);
            if (aim != null)
            {
                // Translate works in the marker's local space; with direction (1,0) and a 0.02 s
                // frame, it moves 0.1 units.
                MoveAim(lookDirection);
                follow = false;
            }
        }
        else
        {
            tankController.Shoot(false);
        }

        if (aim != null && !follow)
        {
            var screenPoint = Camera.main.WorldToViewportPoint(aim.transform.position);
            // Viewport coordinates run from 0 to 1 across the main camera's view, so this fires
            // once the marker is off screen.
            if (screenPoint.x < 0 || screenPoint.x > 1 || screenPoint.y < 0 || screenPoint.y > 1)
            {
                follow = true;
            }
        }

        if (aim != null && follow)
        {
            // Moves at followSpeed, 5 units per second, toward the tank; the last step ends on the
            // tank, and there it stops.
            aim.transform.Translate(Vector3.ClampMagnitude(tankController.transform.position - aim.transform.position, followSpeed * Time.deltaTime));
        }
    }

    private void MoveAim(Vector3 direction)
    {
        aim.transform.Translate(direction * aimSpeed * Time.deltaTime);
    }
}
