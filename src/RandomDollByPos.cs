using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives each slot's doll a random kind, and picks the task's target dolls among those placed.
/// </summary>
public class RandomDollByPos : MonoBehaviour
{
    public static RandomDollByPos Instance;

    public List<DollData> dollDataList = new List<DollData>();

    // The slots, and the doll in each slot at the same index.
    public GameObject[] dollPos;

    public GameObject[] dollPosChild;

    public int targetNum;

    // The kinds still to collect, one entry per target doll.
    public List<DollData> taskDollList = new List<DollData>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // A doll is named after its kind; the other scripts match kinds by name.
        for (int i = 0; i < dollPosChild.Length; i++)
        {
            dollPosChild[i].name = dollDataList[Random.Range(0, dollDataList.Count)].Name;
        }

        // Each target is a different doll among those placed, so each can be won.
        List<GameObject> placed = new List<GameObject>(dollPosChild);
        for (int i = 0; i < targetNum; i++)
        {
            int index = Random.Range(0, placed.Count);
            taskDollList.Add(dollDataList[ReturnIndexOfDollInDataList(placed[index])]);
            placed.RemoveAt(index);
        }
    }

    public int ReturnIndexOfDollInDataList(GameObject doll)
    {
        return dollDataList.FindIndex(d => d.Name == doll.name);
    }

    public bool DollIsTarget(GameObject doll)
    {
        return taskDollList.Exists(d => d.Name == doll.name);
    }

    public void GetTaskDoll(GameObject doll)
    {
        taskDollList.RemoveAt(taskDollList.FindIndex(d => d.Name == doll.name));

        // The last target is collected: the game is won.
        if (taskDollList.Count == 0)
        {
            DollModelGameManager.Instance.gameSuccess = true;
            DollModelGameManager.Instance.successPanel.SetActive(true);
        }
    }
}
