using UnityEngine;
using UnityEngine.Video;

public class Controll_Video : MonoBehaviour
{
    //buat thumbnail
    public Texture thumbnail;
    private Texture maintext;

    //jangan diapa2in
    private VideoPlayer vidplayer;

    // Start is called before the first frame update
    void Start()
    {
        
        maintext = GetComponent<MeshRenderer>().material.mainTexture;
        if(thumbnail != null)
        {
            GetComponent<MeshRenderer>().material.mainTexture = thumbnail;
        }
   
        vidplayer = GetComponent<VideoPlayer>();
        vidplayer.Prepare();
    }

    //deteksi player masuk area trigger
    void OnTriggerEnter(Collider other)
    {
        GetComponent<MeshRenderer>().material.mainTexture = maintext;
        vidplayer.Play();
    }
    //deteksi player keluar area trigger
    void OnTriggerExit(Collider other)
    {
        vidplayer.Pause();
    }
}
