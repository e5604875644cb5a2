using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// Drives one bot. It runs the current behaviour each frame, then adds bullet dodging on top.
/// </summary>
public class AIManager : MonoBehaviour
{
    public Sensor Sensor;
    public TankController TankController;
    /// <summary>
    /// The first switch happens after 2 seconds, and later waits are picked at random.
    /// </summary>
    float currentDelayForSwitching = 2f;
    Behaviour currentBehaviour;
    BehaviourSwitcher behaviourSwitcher;
    IHierarchy hierarchy;
    /// <summary>
    /// Must be called before the first Update, since Update dereferences currentBehaviour.
    /// </summary>
    public void Initialize()
    {
        SetBehaviourSwitcher(new ForwardBehaviourSwitcher());
        SetBehaviour(new EmptyBehaviour());
        StartCoroutine(SwitchBehaviour());
        hierarchy = new ClassHierarchy();
    }
    void OnDisable()
    {
        StopAllCoroutines();
    }
    // Update is called once per frame
    void Update()
    {
        // Dodging runs every frame after the behaviour, whichever behaviour is active.
        currentBehaviour.Update();
        AvoidBullets();
    }
    IEnumerator SwitchBehaviour()
    {
        while(true)
        {
            yield return Yielders.Get(currentDelayForSwitching);
            // Integer Random.Range excludes the max, so the next wait is 2, 3 or 4 seconds.
            currentDelayForSwitching = Random.Range(2, 5);
            SetBehaviour(behaviourSwitcher.GetBehaviour());
        }
    }
    /// <summary>
    /// Behaviours get the sensor and tank injected here and hold no other references to them.
    /// </summary>
    void SetBehaviour(Behaviour behaviour)
    {
        currentBehaviour = behaviour;
        currentBehaviour.Sensor = Sensor;
        currentBehaviour.TankController = TankController;
    }
    void SetBehaviourSwitcher(BehaviourSwitcher switcher)
    {
        behaviourSwitcher = switcher;
        behaviourSwitcher.Sensor = Sensor;
        behaviourSwitcher.TankController = TankController;
    }
    public void OnNewTier(Level level)
    {
        TankType.Types[] nextTypes = hierarchy.GetNextFor(TankController.Type);
    }
    /// <summary>
    /// For each dangerous bullet, adds the vector from the nearest point of its short path to this
    /// tank, then moves along the sum.
    /// </summary>
    void AvoidBullets()
    {
        Vector2 dir = Vector2.zero;

        List<Bullet> bullets = Sensor.Bullets;
        for (int i = 0; i < bullets.Count; i++)
        {
            Bullet bullet = bullets[i];
            if(IsDangerous(bullet))
            {
                // The path is always 2 units long in the bullet's heading, whatever its speed.
                Vector2 bulletEnd = new Vector2(bullet.transform.position.x, bullet.transform.position.y) + bullet.GetComponent<Rigidbody2D>().velocity.normalized * 2;
                Vector2 closestPoint = GetClosestPointOnLineSegment(bullet.transform.position, bulletEnd, TankController.transform.position);
                Vector2 tankPosition = new Vector2(TankController.transform.position.x, TankController.transform.position.y);
                dir += tankPosition - closestPoint;
            }
        }

        // With no dangerous bullet there is no extra move, so the behaviour's movement stands.
        if(dir != Vector2.zero)
        {
            TankController.Move(dir);    
        }
    }
    // Get the distance between point and line
    bool IsDangerous(Bullet bullet)
    {
        // True when the tank lies ahead of the bullet within 1 unit of the line through its
        // heading. Example: a bullet at (0,0) moving +x and a tank at (5,0.5) give
        // |2*0.5 - 5*0|/2 = 0.5 and 2*5 ahead, so it is dangerous; a tank at (-5,0.5) is behind.
        // A bullet with zero velocity gives mag 0 and a NaN distance, which compares false.
        Vector2 start = new Vector2(bullet.transform.position.x, bullet.transform.position.y);
        Vector2 end = start + bullet.GetComponent<Rigidbody2D>().velocity.normalized * 2;
        Vector3 point = TankController.transform.position;
        float minDistance = 1f;

        float dis = Mathf.Abs((end.x - start.x) * (point.y - start.y) - (point.x - start.x) * (end.y - start.y));
        float mag = Mathf.Sqrt((end.x - start.x) * (end.x - start.x) + (end.y - start.y) * (end.y - start.y));
        float distance = dis / mag;
        float ahead = (end.x - start.x) * (point.x - start.x) + (end.y - start.y) * (point.y - start.y);

        return distance < minDistance && ahead > 0;
    }
    /// <summary>
    /// distance is P's projection onto AB as a fraction of AB, and a negative fraction returns A.
    /// Example: A(0,0), B(2,0), P(1,1) give 0.5, so the result is (1,0).
    /// </summary>
    Vector2 GetClosestPointOnLineSegment(Vector2 A, Vector2 B, Vector2 P)
    {
        Vector2 AP = P - A;       //Vector from A to P   
        Vector2 AB = B - A;       //Vector from A to B  

        float magnitudeAB = AB.sqrMagnitude;     //Magnitude of AB vector (it's length squared)     
        float ABAPproduct = Vector2.Dot(AP, AB);    //The DOT product of a_to_p and a_to_b     
        float distance = ABAPproduct / magnitudeAB; //The normalized "distance" from a to your closest point  

        if (distance < 0)     //Check if P projection is over vectorAB     
        {
            return A;

        }
        else
        {
            return A + AB * distance;
        }
    }
}
