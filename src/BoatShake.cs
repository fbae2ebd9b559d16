/*
 * Rocks the object back and forth around z each frame at shakeSpeed degrees per second, reversing
 * at about -10 and +10 degrees.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BoatShake : MonoBehaviour 
{
	public float shakeSpeed = 10;

    private bool leftShake;
    private bool rightShake;

	
	void Start () 
	{
        leftShake = true;
        rightShake = false;
	}

    void Update () 
    {

        if (leftShake && !rightShake)
        {
            transform.Rotate(0, 0, -shakeSpeed * Time.deltaTime);
            // localEulerAngles.z wraps into 0–360, so a value between 180 and 350 means the object
            // has turned past -10 degrees.
            if (transform.localEulerAngles.z > 180)
            {
                if (transform.localEulerAngles.z < 350)
                {
                    leftShake = false;
                    rightShake = true;
                }
            }
            
        }
        if (!leftShake && rightShake)
        {
            transform.Rotate(0, 0, shakeSpeed * Time.deltaTime);
			if (transform.localEulerAngles.z < 180)
			{
				if (transform.localEulerAngles.z > 10)
				{
					leftShake = true;
					rightShake = false;
				}
			}
        }
        

	}
}
