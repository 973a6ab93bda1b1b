/*
 * Cycles through a set of video objects so one at a time is visible, audible and playing. Start
 * shows the first entry. NextVid and PreVideo step index with wraparound, then hide, mute and
 * pause every entry before enabling the chosen one, so each object needs a MeshRenderer, an
 * AudioSource and a VideoPlayer.
 */
using UnityEngine;
using UnityEngine.Video;

public class MultipleVideoEnable : MonoBehaviour
{
    public GameObject[] BaseGO;
    public int index;

    // Start is called before the first frame update
    void Start()
    {
        foreach(GameObject GO in BaseGO)
        {
            GO.GetComponent<MeshRenderer>().enabled = false;
            GO.GetComponent<AudioSource>().enabled = false;
            GO.GetComponent<VideoPlayer>().Pause();
        }
        // Element 0 is shown even if index was set to another value, so BaseGO must hold at least
        // one object.
        BaseGO[0].GetComponent<MeshRenderer>().enabled = true;
        BaseGO[0].GetComponent<AudioSource>().enabled = true;
        BaseGO[0].GetComponent<VideoPlayer>().Play();
    }

    public void NextVid()
    {
        index++;
        // Wraps past the end: with three videos, index 2 becomes 3 and resets to 0.
        if(index > BaseGO.Length - 1)
        {
            index = 0;
        }
        foreach(GameObject GO in BaseGO)
        {
            GO.GetComponent<MeshRenderer>().enabled = false;
            GO.GetComponent<AudioSource>().enabled = false;
            GO.GetComponent<VideoPlayer>().Pause();
        }
        BaseGO[index].GetComponent<MeshRenderer>().enabled = true;
        BaseGO[index].GetComponent<AudioSource>().enabled = true;
        BaseGO[index].GetComponent<VideoPlayer>().Play();
    }

    public void PreVideo()
    {
        index--;
        // Wraps before the start: with three videos, index 0 becomes -1 and resets to 2.
        if(index < 0)
        {
            index = (BaseGO.Length - 1);
        }
        foreach(GameObject GO in BaseGO)
        {
            GO.GetComponent<MeshRenderer>().enabled = false;
            GO.GetComponent<AudioSource>().enabled = false;
            GO.GetComponent<VideoPlayer>().Pause();
        }
        BaseGO[index].GetComponent<MeshRenderer>().enabled = true;
        BaseGO[index].GetComponent<AudioSource>().enabled = true;
        BaseGO[index].GetComponent<VideoPlayer>().Play();
    }
}
