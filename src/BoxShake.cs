/*
 * Loops a box squeeze-and-shake animation with DOTween while stepping an Image through light
 * sprites; it starts itself and can be stopped through StartBoxScaleShake(false).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BoxShake : MonoBehaviour
{
    public Sprite[] lightSprs;
    public Image light;
    public GameObject box;

    bool played;
    Coroutine shakeRoutine;
    
    // Start is called before the first frame update
    void Start()
    {
        StartBoxScaleShake(true);
    }

    public void StartBoxScaleShake(bool play)
    {
        // Each true call starts another loop and keeps only the latest handle.
        if(play)
            shakeRoutine = StartCoroutine(BoxScaleShake());
        else if(shakeRoutine != null)
        {
            StopCoroutine(shakeRoutine);
            shakeRoutine = null;
        }
    }

    IEnumerator BoxScaleShake() 
    {
        // One cycle lasts one second: a 0.5 s squeeze to 0.9 scale, then 0.5 s covering the 0.2 s
        // restore and 0.4 s shake.
        while(Time.timeScale > 0)
        {
            // Shake light
            StartCoroutine(LightFlash());
            // Shake box
            box.transform.DOScale(Vector3.one * 0.9f, 0.5f);
            yield return new WaitForSeconds(0.5f);
            box.transform.DOScale(Vector3.one, 0.2f);
            box.transform.DOShakeRotation(0.4f, 20f, 10);
            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator LightFlash()
    {
        for(int i = 0; i < lightSprs.Length; i++)
        {
            // The last sprite stays shown until the next cycle restarts the sequence.
            light.sprite = lightSprs[i];
            yield return new WaitForSeconds(0.15f);
        }
    }
}
