/*
 * When a doll-tagged collider enters this trigger, it plays effect clip 13, hands the doll to
 * collectBox and untags it so the doll is collected only once.
 */
using UnityEngine;

public class BottomEdge : MonoBehaviour 
{
    public CollectBox collectBox;
    public AudioPlyer audioPlayer;

    public void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("doll"))
        {
            audioPlayer.AudioPlay(13);
            collectBox.CollectDoll(collider.gameObject);
            collider.transform.tag = "Untagged";
        }

    }
}
