/*
 * Plays the drop-into-box sequence for a doll. CollectDoll parents the doll to this box and tweens
 * it to the collect point at double scale. DestroyOneSec then freezes the claw by setting
 * InputControllClip step to 0 and shows a success or fail image with sounds, chosen by
 * RandomDollByPos.DollIsTarget. A target doll is recorded via GetTaskDoll, and finally the doll is
 * hidden and step is set to 1 to hand control back.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CollectBox : MonoBehaviour
{
    public Image successIma;

    public Sprite successSpr;

    public Sprite failSpr;

    public Transform collectPoint;

    public Sprite[] boxSpr;

    public AudioPlyer audioPlayer;

    private void Start()
    {
        successIma.enabled = false;
    }

    public void CollectDoll(GameObject obj)
    {
        obj.transform.SetParent(this.transform);
        obj.transform.localEulerAngles = Vector3.zero;
        obj.transform.DOMove(collectPoint.position, 0.5f);
        obj.transform.DOScale(2f * obj.transform.localScale, 0.5f);
        obj.GetComponent<Rigidbody2D>().gravityScale = 0;
        StartCoroutine("DestroyOneSec", obj);
    }

    private IEnumerator DestroyOneSec(GameObject obj)
    {
        InputControllClip.Instance.step = 0;
        yield return new WaitForSeconds(0.5f);
        Vector3 tempPos = obj.transform.localPosition;
        float timer = 0;
        // Pins the doll at its post-tween local position every frame for about one second, so
        // physics cannot move it while it rests in the box.
        while (timer < 1)
        {
            obj.transform.localPosition = tempPos;
            timer += Time.deltaTime;
            yield return 0;
        }
        successIma.enabled = true;
        // Moves the doll far off screen before the result is judged; it is deactivated only at the
        // end.
        obj.transform.localPosition = Vector3.one * 10000;
        if (RandomDollByPos.Instance.DollIsTarget(obj))
        {
            audioPlayer.AudioPlay(15);
            // Sound 15 or 16 plays at once, and PlayAnotherAudio follows with clip 3 or 0 half a
            // second later.
            StartCoroutine(PlayAnotherAudio(3));
            successIma.sprite = successSpr;
        }
        else
        {
            audioPlayer.AudioPlay(16);
            StartCoroutine(PlayAnotherAudio(0));
            successIma.sprite = failSpr;
        }
        yield return new WaitForSeconds(0.5f);
        successIma.enabled = false;
        if (RandomDollByPos.Instance.DollIsTarget(obj))
        {
            RandomDollByPos.Instance.GetTaskDoll(obj);
        }
        // Step 1 lets InputControllClip take input again after step 0 froze it.
        InputControllClip.Instance.step = 1;
        obj.SetActive(false);
    }

    IEnumerator PlayAnotherAudio(int index)
    {
        yield return new WaitForSeconds(0.5f);
        audioPlayer.AudioPlay(index);
    }
}
