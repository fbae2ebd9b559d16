/*
 * Drives the exit prompt: ExitModelScene shows it, CloseExit hides it and clears the claw's exit
 * flag, and ExitScene calls Application.Quit.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public GameObject exitPanel;

    void Awake()
    {
        instance = this;
    }

    public void ExitModelScene()
    {
        exitPanel.SetActive(true);
    }

    public void CloseExit()
    {
        exitPanel.SetActive(false);
        InputControllClip.Instance.exit = false;
    }

    // Also called by the exit prompt's confirm button.
    public void ExitScene()
    {
        Application.Quit();
    }
}
