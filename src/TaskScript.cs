using UnityEngine;
using DG.Tweening;

/// <summary>
/// On the task panel: its children are the target icons.
/// </summary>
public class TaskScript : MonoBehaviour
{
    public void ShakeEachChild()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).DOShakeRotation(0.5f, 20f, 10);
        }
    }
}
