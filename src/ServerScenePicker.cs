/*
 * Reads the process command line in Awake and, for each "-scene" flag, loads the scene named by
 * the argument that follows it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ServerScenePicker : MonoBehaviour
{
    void Awake()
    {
        Debug.Log("geting server??");
        string[] args = System.Environment.GetCommandLineArgs();
        for (int i = 0; i < args.Length; i++)
        {
            try
            {
                if (args[i] == "-scene")
                {
                    // A trailing "-scene" with no value makes this index throw, and the empty
                    // catch swallows it.
                    string scene = args[i + 1];
                    Debug.Log("loading scene:" + scene);
                    SceneManager.LoadScene(scene);
                }
            }
            catch
            {

            }

        }
    }


}
