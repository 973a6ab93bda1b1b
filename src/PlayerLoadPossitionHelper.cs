using UnityEngine;
using FishNet;
using UnityEngine.SceneManagement;

public class PlayerLoadPossitionHelper : MonoBehaviour
{
    private void Start()
    {
        if(InstanceFinder.IsClient)
        {
            string json = PlayerPrefs.GetString(SceneManager.GetActiveScene().name, "");
            if(!json.Equals(""))
            {
                PositionSaveData data = JsonUtility.FromJson<PositionSaveData>(json);
                GameManager._instace.DisableLikeGalery();
                gameObject.transform.position = data.playerPos;
                gameObject.transform.eulerAngles = data.playerRot;

                PlayerPrefs.DeleteKey(SceneManager.GetActiveScene().name);
                GameManager._instace.EnableControll();
            }
        }
        
    }
}
