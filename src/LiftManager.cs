using UnityEngine;

/// <summary>The lift a door belongs to.</summary>
public class LiftManager : MonoBehaviour
{
}
