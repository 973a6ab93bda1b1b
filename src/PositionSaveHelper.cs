/*
 * Saves the current player's position and rotation as JSON in PlayerPrefs, keyed by the active
 * scene name, so each scene keeps one pose that every save overwrites.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class PositionSaveHelper : MonoBehaviour
{
    public Vector3 targetRotation;
    public void SavePlayerPos()
    {
        PositionSaveData posSave = new PositionSaveData();

        posSave.playerPos = GameManager._instace._currentPlayer.transform.position;
        // A zero targetRotation means the player's current rotation is used; any other value
        // replaces it.
        if (targetRotation == Vector3.zero)
        {
            posSave.playerRot = GameManager._instace._currentPlayer.transform.eulerAngles;
        }
        else
        {
            posSave.playerRot = targetRotation;
        }
        PlayerPrefs.SetString(SceneManager.GetActiveScene().name, JsonUtility.ToJson(posSave));
    }
}

[System.Serializable]
public class PositionSaveData
{
    public Vector3 playerPos;
    public Vector3 playerRot;
}
