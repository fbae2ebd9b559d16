/*
 * Controls a doll's physics body. After each SetSpeed call it freezes the doll in place for one
 * second, starting two seconds later. While the doll is parented to an object named ClipHand, it
 * keeps the doll locked at the local pose it had when picked up.
 */
using UnityEngine;
using System.Collections;

public class DollSpeed : MonoBehaviour
{
    public float downSpeed = 200;

    private bool isHand;

    public Vector3 rigidAngle;

    public Vector3 rigidPos;

    void Start()
    {
        SetSpeed();
    }

    public void SetSpeed()
    {
        StartCoroutine(SetGravity());
    }

    IEnumerator SetGravity()
    {
        yield return new WaitForSeconds(2);
        transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        // Kinematic for one second holds the doll still; each SetSpeed call runs its own timer.
        transform.GetComponent<Rigidbody2D>().isKinematic = true;
        yield return new WaitForSeconds(1);
        transform.GetComponent<Rigidbody2D>().isKinematic = false;
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("bottom"))
        {
            // The other collider becomes a trigger, so later contacts with it no longer block the
            // doll.
            collision.collider.GetComponent<Collider2D>().isTrigger = true;
        }

    }

    private void Update()
    {
        if (transform.parent.name == "ClipHand") //夹子
        {
            if (!isHand)
            {
                isHand = true;
                rigidAngle = transform.localEulerAngles;
                rigidPos = transform.localPosition;
            }

            if (isHand)
            {
                // Only a rotation change triggers the restore, and position is reset with it.
                if (transform.localEulerAngles != rigidAngle)
                {
                    transform.localEulerAngles = rigidAngle;
                    transform.localPosition = rigidPos;
                }
            }
        }

        if (transform.parent.name != "ClipHand")
        {
            // Clearing the flag makes the next grab take a fresh snapshot.
            if (isHand)
                isHand = false;
        }
    }

}
