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
		StartCoroutine(SetActiveFalse());
	}


	public void SetText(string str)
	{
		numText.text = str;	
		StartCoroutine(SetActiveFalse());
	}


	/// <summary>
	/// Each call starts its own timer, so an earlier call can hide a newer message early.
	/// </summary>
	IEnumerator SetActiveFalse()
	{
		yield return new WaitForSeconds(2);
		gameObject.SetActive(false);
	}
}
