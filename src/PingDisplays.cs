/*
 * Shows the network round-trip time in a TextMeshPro label on each OnGUI call. The FishNet
 * TimeManager is looked up lazily and, while none is found, retried at most once per second of
 * unscaled time.
 */
using FishNet;
using FishNet.Managing.Timing;
using TMPro;
using UnityEngine;

public class PingDisplays : MonoBehaviour
{
    private enum Corner
    {
        TopLeft = 0,
        TopRight = 1,
        BottomLeft = 2,
        BottomRight = 3
    }

    [Tooltip("Which corner to display ping in.")]
    [SerializeField]
    private Corner _placement = Corner.TopRight;
    private GUIStyle _style = new GUIStyle();

    private float _nextTimeManagerTime;
    private TimeManager _timeManager;
    [SerializeField]
    private TextMeshProUGUI _pingText;

    void OnGUI()
    {
        if (_timeManager == null)
        {
            if (Time.unscaledTime < _nextTimeManagerTime)
            {
                return;
            }
            // Setting the retry time before the lookup means a missing TimeManager costs one
            // lookup per second, not one per GUI event.
            _nextTimeManagerTime = Time.unscaledTime + 1f;
            _timeManager = InstanceFinder.TimeManager;
            if (_timeManager == null)
            {
                return;
            }
        }
        _pingText.text = "Ping: " + _timeManager.RoundTripTime.ToString() + " ms";
    }
}
