/*
 * Runs the main menu. It caps the frame rate, restores the saved player name, records an input
 * mode for the platform and shows the menu. Each load method writes the target scene name to
 * PlayerPrefs under targetScene and then opens LoaderScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    [SerializeField] private InputField _input_Name;
    [SerializeField] private GameObject MainUI;

    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    void Start()
    {

        // The avatomenu flag is used once: when it is 1 the menu is shown and the flag is reset to
        // 0.
        if (PlayerPrefs.GetInt("avatomenu", 0) == 1)
        {
            MainUI.gameObject.SetActive(true);

            PlayerPrefs.SetInt("avatomenu", 0);
        }


        _input_Name.text = PlayerPrefs.GetString("player_name", "");

        // Desktop players store InputOption 1 and mobile players 0. On any other platform, the
        // editor included, neither branch runs, so InputOption keeps its old value and the menu is
        // shown only through the avatomenu flag.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {

            PlayerPrefs.SetInt("InputOption", 1);

            MainUI.gameObject.SetActive(true);
        }
        else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            PlayerPrefs.SetInt("InputOption", 0);
            MainUI.gameObject.SetActive(true);

        }
    }

    /// <summary>
    /// LoadLoaderScene and LoadMenuUtamaSKIPFIX perform the same two steps.
    /// </summary>
    public void LoadLoaderScene()
    {
        {
            PlayerPrefs.SetString("targetScene", "Globalmain");
            SceneManager.LoadScene("LoaderScene");
        }
    }
    public void LoadMenuUtamaSKIPFIX()
    {
        {
            PlayerPrefs.SetString("targetScene", "Globalmain");
            SceneManager.LoadScene("LoaderScene");
        }
    }


    public void LoadLoaderSceneGuest()
    {
        // The name is saved before the scene changes so it is stored under player_name.
        SetPlayerName();

        // Simpan tempat mana yang mau dituju
        PlayerPrefs.SetString("targetScene", "Globalmain");

        SceneManager.LoadScene("LoaderScene");
    }

    public void LoadAvatarCust()
    {
        SceneManager.LoadScene("CharacterCustomisations2");
    }

    public void SetPlayerName()
    {
        if (_input_Name.text == "")
        {
            // Random.Range with int bounds excludes the maximum, so a blank name becomes Guest0 to
            // Guest399999, for example Guest123456.
            PlayerPrefs.SetString("player_name", "Guest" + Random.Range(0, 400000).ToString());
        }
        else
        {
            PlayerPrefs.SetString("player_name", _input_Name.text);
        }
    }
}
