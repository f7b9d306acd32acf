/*
 * Button handlers that load scenes asynchronously by build index, 0 through 4, or quit the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class ButtonSC : MonoBehaviour
{
    public TMP_InputField myTMPInputField;
    private int selectedButtonIndex;
    void Update()
    {
    }



    // Page System
    public void StartScene()
    {
        // The indices must follow the scene order in the build settings. Each load replaces the
        // current scene.
        SceneManager.LoadSceneAsync(0);
    }
    public void LoginScene()
    {
        SceneManager.LoadSceneAsync(1);
    }
    public void PlayScene()
    {
        SceneManager.LoadSceneAsync(2);
    }
    public void GameScene()
    {
        SceneManager.LoadSceneAsync(3);
    }
    public void GuideScene()
    {
        SceneManager.LoadSceneAsync(4);
    }
    public void ExitTheGame()
    {
        // Application.Quit has no effect inside the editor.
        Application.Quit();
    }
}
