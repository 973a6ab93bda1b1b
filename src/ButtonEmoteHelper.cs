using UnityEngine;

/// <summary>The emote buttons, played by the local player's PlayerStat.</summary>
public class ButtonEmoteHelper : MonoBehaviour
{
    public PlayerStat playerStat;

    public void Wave()
    {
        playerStat.PlayWave();
    }

    public void Point()
    {
        playerStat.PlayPoint();
    }

    public void Dance()
    {
        playerStat.PlayDance();
    }
}
