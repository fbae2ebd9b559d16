/*
 * Sets this object's Animator speed from playSpeed once at start; a playSpeed of zero leaves the
 * Animator's own speed unchanged.
 */
using UnityEngine;
using DG.Tweening;

public class AniSpeedControler : MonoBehaviour 
{
	//动画（改变播放速度）
    private Animator aniController;
    public float playSpeed = 0.2f;


    void Start()
    {
        aniController = gameObject.GetComponent<Animator>();

        if (playSpeed != 0)
        {
            aniController.speed = playSpeed;
        }
    }
}
