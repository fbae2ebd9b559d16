using UnityEngine;

public class GameDataManager : MonoBehaviour
{
    public static GameDataManager Instance;

    public int coinNum;

    public int clipCoin;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A paid grab starts: it costs clipCoin.
    /// </summary>
    public void ClickClip()
    {
        coinNum -= clipCoin;
    }
}
