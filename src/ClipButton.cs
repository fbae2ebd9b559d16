/*
 * Handles the grab button. A press is accepted only in step 1, with the rocker and both side moves
 * idle and no press already running. Without enough coins it resets the step and reports failure.
 * Otherwise a coroutine animates the button, calls ClickClip, waits, plays machine clip 3 and
 * advances InputControllClip to step two.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class ClipButton : MonoBehaviour 
{
    public Image btnIma;
    public Sprite[] btnSpr;
    private bool isPress;

	// Use this for initialization
	void Start () 
	{
       
	}
	
	// Update is called once per frame
	void Update () 
    {

	}

    public void OnClick()
    {
        if (InputControllClip.Instance.step == 1 && !DollModelGameManager.Instance.tipOp.rockerMove && !isPress && !InputControllClip.Instance.leftMove && !InputControllClip.Instance.rightMove)
        {
            if (DollModelGameManager.Instance.promptPanel.activeInHierarchy)
            {
                DollModelGameManager.Instance.promptPanel.SetActive(false);
                DollModelGameManager.Instance.tipOp.btnMove = false;
            }

            if (GameDataManager.Instance.coinNum < GameDataManager.Instance.clipCoin)
            {
                InputControllClip.Instance.step = 0;
                DollModelGameManager.Instance.GameFail();
                return;
            }

            StartCoroutine(BtnClick());
        }
    }

    IEnumerator BtnClick()
    {
        // Setting step to 0 at once stops further clicks from passing the step check while the
        // animation runs.
        InputControllClip.Instance.step = 0;
        isPress = true;
        // Shows btnSpr[1] and then btnSpr[2], for 0.05 s each.
        for (int i = 1; i < 3; i++)
        {
            btnIma.sprite = btnSpr[i];
            yield return new WaitForSeconds(0.05f);
        }
        GameDataManager.Instance.ClickClip();

        yield return new WaitForSeconds(1.05f);
        InputControllClip.Instance.audioPlayer.PlayMachineAudio(3, false);
        InputControllClip.Instance.ToStepTwo();
        isPress = false;
       
        
    }
   
}
