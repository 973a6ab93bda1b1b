// SKELETON
using UnityEngine;
public class ButtonInteractHelper : MonoBehaviour
{
    public PlayerRaycast Player;
}
