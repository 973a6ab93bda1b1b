// SKELETON
using UnityEngine;
public class OpenURLWithAttemp : MonoBehaviour
{
    public string url;
    public KelasManager kelasManager;
}
