/*
 * Counts coin-tagged colliders that enter this trigger, shrinks each one horizontally over 0.8 s
 * and destroys it after 0.2 s.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CoinCollector : MonoBehaviour
{
    private int collectNum;

    void OnEnable()
    {
        // The count starts again from zero each time the object is enabled.
        collectNum = 0;
    }
    //buff道具，得到金币特效
	public void OnTriggerEnter2D(Collider2D collider)
    {
        
        if (collider.CompareTag("coin"))
        {
            collectNum++;
            collider.transform.DOScaleX(0.2f , 0.8f);
            StartCoroutine(DestroyCoin(collider.transform));
        }
      
        
    }
    IEnumerator DestroyCoin(Transform tr)
    {
        yield return new WaitForSeconds(0.2f);
        Destroy(tr.gameObject);
        if (collectNum == 5)
        {
            yield return new WaitForSeconds(0.1f);
        
        }

    }
}
