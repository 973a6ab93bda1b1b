/*
 * One second after start, a client restores the position and rotation saved as JSON in PlayerPrefs
 * under the active scene's name. It then deletes that key, so the restore happens only once.
 */
using UnityEngine;
using FishNet;
using UnityEngine.SceneManagement;

public class PlayerLoadPossitionHelper : MonoBehaviour
{
    private void Start()
    {
        // After PlayerStat's move to the spawn point (0.7 s after spawning), which would undo it.
        Invoke(nameof(LoadPossition), 1f);
    }

    private void LoadPossition()
    {
        if(InstanceFinder.IsClient)
        {
            string json = PlayerPrefs.GetString(SceneManager.GetActiveScene().name, "");
            // When no data is saved, the default empty string leaves the position and controls
            // untouched.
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
