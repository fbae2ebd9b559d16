/*
 * Leaves the scene through GameManager when Escape is pressed.
 */
using UnityEngine;

public class GameSuccessPanel : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameManager.instance.ExitScene();
        }
    }
}
