/*
 * Hands out a Rigidbody2D that is either assigned directly or looked up once on the parent; an
 * unassigned proxy needs a parent.
 */
using UnityEngine;

public class RigidbodyProxy : MonoBehaviour
{
    public Rigidbody2D RB;
    
    public Rigidbody2D GetRigidbody()
    {
        if (RB == null)
        {
            RB = transform.parent.GetComponent<Rigidbody2D>();
        }
        return RB;
    }
}
