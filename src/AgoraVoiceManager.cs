// SKELETON
using UnityEngine;
public class AgoraVoiceManager : MonoBehaviour
{
    public void InitAgora(string channel, string token) { }
}
