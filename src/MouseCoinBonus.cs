/*
 * Shows a counter as a row of digit images. numList holds one decimal digit per image in
 * numberList, with index 0 being the ones, and SetBonusNum counts it up one step every 0.05 s.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MouseCoinBonus : MonoBehaviour
{
    public GameObject bonusNumber; //加成显示

    public int bonusNum = 16;

    public List<GameObject> numberList = new List<GameObject>();

    public List<int> numList = new List<int>();

    public Sprite[] numSpr = new Sprite[10];

    void Start()
    {
        // One zero digit per image, so numberList must be filled before Start.
        for (int i = 0; i < numberList.Count; i++)
        {
            numList.Add(0);
        }
    }

    public void AddNum()
    {
        numList[0]++;
        // One ascending pass carries the tens, e.g. 099 becomes 100 and shows the hundreds image.
        // The top digit wraps to 0 without a carry, so two digits go from 99 to 00.
        for (int i = 0; i < numList.Count; i++)
        {
            if (numList[i] == 10)
            {
                numList[i] = 0;
                if(i < numList.Count - 1)
                {
                    numList[i + 1]++;
                    if(!numberList[i+1].activeSelf)
                    {
                        numberList[i + 1].SetActive(true);
                    }
                }
            }
        }
        for(int i = 0; i < numberList.Count; i++)
        {
            SetNumSpr(numberList[i], numList[i]);
        }
    }

    public void SetBonusNum(int num)
    {
        StartCoroutine(SetBonusAni(num));
    }

    IEnumerator SetBonusAni(int num)
    {
        yield return 0;
        while (num > 0)
        {
            AddNum();
            num--;
            // Each step takes 0.05 s, so 16 steps take 0.8 s.
            yield return new WaitForSeconds(0.05f);
        }
    }

    public void SetNumSpr(GameObject target, int index)
    {
        // index is a digit from 0 to 9, so numSpr needs ten sprites.
        target.GetComponent<Image>().sprite = numSpr[index];
    }
}
