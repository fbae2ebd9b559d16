/*
 * Reacts to what the claw's detection point touches while the claw is lowering (step 2). A doll
 * becomes a trigger and is handed to InputControllClip as the grabbed object, with step moved to
 * 3. Touching the bottom stops the descent at the current length.
 */
using UnityEngine;

public class DetectPoint : MonoBehaviour
{
    public AudioPlyer audioPlayer;

    public HingeJoint2D detectJoint;

    private void OnEnable()
    {
    }

    public void OnTriggerEnter2D(Collider2D collision)//触碰检测进入
    {
        if (InputControllClip.Instance.step == 2)
        {
            if (collision.CompareTag("doll"))
            {
                collision.GetComponent<PolygonCollider2D>().isTrigger = true;
                RandomDollByPos.Instance.DollIsTarget(collision.gameObject);
                InputControllClip.Instance.SetChildObj(collision.gameObject);
                InputControllClip.Instance.step = 3;
            }
            if (collision.CompareTag("bottomCollider"))
            {
                float origin = 400;
                float target = InputControllClip.Instance.slingRectTrandform.sizeDelta.y;
                // With MAX_CLIP_LENGTH equal to the current length, the step-2 check in
                // InputControllClip.Update opens the jaws next frame.
                InputControllClip.Instance.MAX_CLIP_LENGTH = target;
                // Scales speed by current length over 400, e.g. a stop at 600 multiplies moveSpeed
                // by 1.5.
                InputControllClip.Instance.moveSpeed *= target / origin;
            }
        }
    }
}
