/*
 * Switches an image from an idle looping child animation to an active state. Start shows the own
 * Image, hides childAni and, when selfChildIma is set, cycles childSprGroup every 0.2 s. Setting
 * Play to true stops that loop and shows childAni. It then either hides the own Image or, on the
 * object named "mouse", plays selfSprGroup through once.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class AnimationPlayerController : MonoBehaviour 
{
    private Image selfIma;  
    public Image  selfChildIma;
    public GameObject childAni;
    private bool _play;


    public Sprite[] selfSprGroup;

    public Sprite[] childSprGroup;
    private bool childPlay = true;
    
    public bool Play
    {
        get 
        {
            return _play; 
        }
        set 
        {
            // Only a change from false to true does the switch; setting true again, or setting
            // false, just stores the value.
            if (_play == false)
            {
                if (value == true)
                {
                    childAni.SetActive(true);
                    if (selfChildIma != null)
                    {
                        // Stopping by name works because Start launched this coroutine with the
                        // same string name.
                        StopCoroutine("PlayChildAni");
                        selfChildIma.enabled = false;
                    }

                    if (transform.name != "mouse")
                    {
                        selfIma.enabled = false;
                    }
                    else 
                    {
                        StartPlay();
                    }
                   
                }
                
            }
            _play = value;
        }
    }

    void Start()
    {
        selfIma = gameObject.GetComponent<Image>();
        childAni.SetActive(false);
        selfIma.enabled = true;
        if (selfChildIma != null)
        {
            selfChildIma.enabled = true;
            StartCoroutine("PlayChildAni");
        }
    }

    public void  StartPlay()
    {
        StartCoroutine(PlayAni());
    }
    IEnumerator PlayAni()
    {

        // Clearing childPlay also ends PlayChildAni's loop at its next check.
        childPlay = false;
  
        for (int i = 0; i < selfSprGroup.Length ; i++)
        {
            selfIma.sprite = selfSprGroup[i];
            yield return new WaitForSeconds(0.1f);
        }

    }

    IEnumerator PlayChildAni()
    {
        int index = 0;
        while (childPlay)
        {
            // The post-increment modulo wraps the frames, e.g. with 3 sprites the shown indices go
            // 0, 1, 2, 0, 1.
            selfChildIma.sprite = childSprGroup[index++ % childSprGroup.Length];
            yield return new WaitForSeconds(0.2f);
        }
    }
}
