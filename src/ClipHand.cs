/*
 * Holds a Rigidbody2D reference, left and right flags and inspector-tuned swing settings; its
 * Update does nothing.
 */
using UnityEngine;
using DG.Tweening;

public class ClipHand : MonoBehaviour 
{
    public Rigidbody2D rigd;
    public bool left;
    public bool right;

	public float swingForce = 4f;
	public float shakeSpeed = 4f;
	public float drag = 4.0f;
	public float stopDrag = 20.0f;

	// Update is called once per frame
	void Update () 
	{
	}
}
