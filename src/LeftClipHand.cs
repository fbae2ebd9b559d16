/*
 * Left jaw of the claw. Its collider is a trigger during reset (step 1) and solid otherwise. Its
 * contact callbacks report touched dolls to InputControllClip.leftDoll and stop this jaw closing
 * once it touches the held doll.
 */
using UnityEngine;

public class LeftClipHand : MonoBehaviour {

    public GameObject clipHand;
    
    public PolygonCollider2D selfCollider;

    private void Start()
    {
        selfCollider = transform.GetComponent<PolygonCollider2D>();
    }

    void Update()
    {
        // As a trigger during step 1, the resetting jaw passes through dolls instead of pushing
        // them.
        if (InputControllClip.Instance.step == 1)
        {
            if (selfCollider.isTrigger == false)
            {
                selfCollider.isTrigger = true;
            }
        }
        else
        {
            if (selfCollider.isTrigger == true)
            {
                selfCollider.isTrigger = false;
            }
        }
    }

    public void OnTriggerEnter2D(Collider2D collider)
    {
        if (InputControllClip.Instance.step == 1)
        {
            return;
        }

        if (collider.CompareTag("doll"))
        {
            // This jaw reports its doll to the leftDoll slot, and that setter counts a failure
            // when the two jaws touch different dolls.
            InputControllClip.Instance.leftDoll = collider.gameObject;
            // Touching the held doll ends this jaw's closing rotation in InputControllClip.Update.
            if (collider.gameObject == InputControllClip.Instance.dollObj)
            {
                InputControllClip.Instance.leftHold = false;
            }
        }
    }

    public void OnTriggerStay2D(Collider2D collider)
    {
        if (InputControllClip.Instance.step == 1)
        {
            return;
        }

        if (collider.CompareTag("doll"))
        {
            // Assigning only on change keeps the setter's failure count from running on every
            // physics step.
            if (InputControllClip.Instance.leftDoll != collider.gameObject)
            {
                InputControllClip.Instance.leftDoll = collider.gameObject;
            }
            if (collider.gameObject == InputControllClip.Instance.dollObj)
            {
                InputControllClip.Instance.leftHold = false;
            }
        }
    }

    public void OnCollisionStay2D(Collision2D collision)
    {
        if (InputControllClip.Instance.step == 1)
        {
            return;
        }

        if (collision.collider.CompareTag("doll"))
        {
            // Solid contact with the held doll stops the jaw the same way as a trigger contact.
            if (collision.collider.gameObject == InputControllClip.Instance.dollObj)
            {
                InputControllClip.Instance.leftHold = false;
            }
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (InputControllClip.Instance.step == 1)
        {
            return;
        }

        if (collision.collider.CompareTag("doll"))
        {
            if (collision.collider.gameObject == InputControllClip.Instance.dollObj)
            {
                InputControllClip.Instance.leftHold = false;
            }
        }
    }

    //离开碰撞体
    public void OnCollisionExit2D(Collision2D collision)
    {
        // Clears leftDoll whenever any collision ends, whatever the other object was.
        InputControllClip.Instance.leftDoll = null;
    }
}
