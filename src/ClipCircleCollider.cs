using UnityEngine;

public class ClipCircleCollider : MonoBehaviour 
{
	// Update is called once per frame
	void Update () 
	{
		
	}

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("doll"))
        {
        }
    }
}
