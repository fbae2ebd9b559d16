/*
 * Shows the target dolls before a round. PlayTaskDoll hides the task panel and shows an enlarged,
 * shaking copy of it for two seconds per target doll. It then restores the original panel and
 * starts the game through DollModelGameManager.
 */
using System.Collections;
using UnityEngine;

public class DollModelPrompt : MonoBehaviour
{
    public GameObject task;

    private GameObject tempTask;

    public GameObject[] dollIma;

    private void Start()
    {
        // Last sibling draws this prompt above the other UI under the same parent.
        transform.SetAsLastSibling();
    }

    public void PlayTaskDoll()
    {
        StartCoroutine(WaitTime());
    }

    IEnumerator WaitTime()
    {
        task.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        GetTaskObj();
        // Prompt time grows with the number of targets, e.g. 3 targets give 6 seconds.
        yield return new WaitForSeconds(RandomDollByPos.Instance.targetNum * 2);
        task.SetActive(true);
        tempTask.SetActive(false);
        DollModelGameManager.Instance.EnterGame();
        DollModelGameManager.Instance.isPrompt = false;
    }

    public void GetTaskObj()
    {
        tempTask = Instantiate(task);
        tempTask.transform.SetParent(transform);
        tempTask.transform.localScale = 1.5f * Vector3.one;
        tempTask.transform.localPosition = Vector3.zero;
        tempTask.SetActive(true);
        tempTask.GetComponent<TaskScript>().ShakeEachChild();
    }

    private void OnDisable()
    {
        if(tempTask.activeInHierarchy)
        tempTask.SetActive(false);
    }
}
