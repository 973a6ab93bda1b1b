// SKELETON
using UnityEngine;
public class ButtonEmoteHelper : MonoBehaviour
{
    public PlayerStat playerStat;
}
