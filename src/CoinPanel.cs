/*
 * Tracks a set of coin slots. CollectCoin marks a slot and tweens its coin object to the
 * collector's position, and AllCollected reports whether every slot is marked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CoinPanel : MonoBehaviour {

    public GameObject[] coinObjs = new GameObject[5];
    public GameObject collector;
    public bool[] coinState = new bool[5];
    private Vector3 collectPoint;
	void OnEnable () {
	    for (int i = 0; i < coinState.Length; i++)
	    {
	        coinState[i] = false;
	    }
	    // The target is captured on enable, so later moves of the collector do not change where
	    // coins fly.
	    collectPoint = collector.transform.localPosition;
	}

    public void CollectCoin(int index)
    {
        if (index >= coinState.Length)
        {
            Debug.LogError("Out of Range");
            return;
        }
        // A slot that is already marked is ignored, so repeated calls do not restart its move.
        if (coinState[index] == false)
        {
            coinState[index] = true;
            coinObjs[index].transform.DOLocalMove(collectPoint, 1);
        }
    }

    public bool AllCollected()
    {
        for (int i = 0; i < coinState.Length; i++)
        {
            if (!coinState[i])
            {
                return false;
            }
        }
        return true;
    }
}
