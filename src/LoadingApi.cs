/*
 * Scene-wide access point for a loading panel and an info popup: Awake publishes the component
 * through the static instace, OnDestroy clears it, and callers toggle the panels or show a
 * message.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class LoadingApi : MonoBehaviour
{
    public static LoadingApi instace;
    public GameObject panel;
    public GameObject popuppanel;
    public TextMeshProUGUI tinfotext;

    private void Awake()
    {
        // If several instances wake, the last one to run Awake is the one published.
        instace = this;
    }

    private void OnDestroy()
    {
        instace = null;
    }

    public void showLoading()
    {
        panel.gameObject.SetActive(true);
    }

    public void DisableLoading()
    {

        panel.gameObject.SetActive(false);
    }

    public void showPopupinfo(string message)
    {
        tinfotext.text = message;
        popuppanel.gameObject.SetActive(true);

    }

}
