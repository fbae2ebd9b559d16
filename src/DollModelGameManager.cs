/*
 * Tracks the game's phase and its panels: Start marks the task preview as running and plays it,
 * EnterGame then sets the claw's step to 1, and GameFail flags the loss and shows the fail panel.
 */
using UnityEngine;

public class DollModelGameManager : MonoBehaviour
{
    public static DollModelGameManager Instance;

    public TipOperation tipOp;

    public GameObject promptPanel;

    public DollModelPrompt dollModelPrompt;

    public GameObject failPanel;

    public GameObject successPanel;

    public bool isPrompt;

    public bool gameFail;

    public bool gameSuccess;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The task preview runs first; it ends by calling EnterGame.
        isPrompt = true;
        dollModelPrompt.PlayTaskDoll();
    }

    public void EnterGame()
    {
        InputControllClip.Instance.step = 1;
    }

    public void GameFail()
    {
        gameFail = true;
        failPanel.SetActive(true);
    }
}
