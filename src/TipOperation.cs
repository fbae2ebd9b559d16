using UnityEngine;

/// <summary>
/// The tip that shows a new player the rocker and the grab button.
/// </summary>
public class TipOperation : MonoBehaviour
{
    public bool rockerMove;

    public bool btnMove;
}
