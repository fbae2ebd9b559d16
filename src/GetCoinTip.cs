using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
public class GetCoinTip : MonoBehaviour
{
	public Text numText;
	/// <summary>
	/// Plays clip 25 and shows the bonus amount; the tip hides itself two seconds later.
	/// </summary>
	public void GetCoin(int num)
	{
		InputControllClip.Instance.audioPlayer.AudioPlay(25);
		numText.text = "Congratulation !\n Get Bonus:" + num.ToString() + "coin";
		StopAllCoroutines();
		StartCoroutine(SetActiveFalse());
	}


	public void SetText(string str)
	{
		numText.text = str;	
		StopAllCoroutines();
		StartCoroutine(SetActiveFalse());
	}


	/// <summary>
	/// Each call restarts the timer, so the tip hides two seconds after the latest message.
	/// </summary>
	IEnumerator SetActiveFalse()
	{
		yield return new WaitForSeconds(2);
		gameObject.SetActive(false);
	}
}
