// SKELETON
using UnityEngine;
public class MobileButtonHelper : MonoBehaviour
{
    public PlayerInput playerInput;
    public PlayerOfflineInput playerOfflineInput;
}
