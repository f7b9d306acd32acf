/*
 * Shows the pause and death panels by switching Time.timeScale between 0 and 1, and loads scenes
 * by build index for buttons.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;


public class UISC : MonoBehaviour
{
    [SerializeField]
    private GameObject DeadPanel;
    public Button[] buttons;

    private int selectedButtonIndex = 0;

    [SerializeField]
    private GameObject Panel;


    void Start()
    {
        // timeScale persists across scene loads, so without this a scene opened from the paused or
        // dead state would start frozen.
        Time.timeScale = 1f;
    }

    void Update()
    {
        // Checked every frame before Escape. Once dead, timeScale goes back to 0 on the next frame
        // even if resume sets it to 1.
        openDeadPanel();



        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Panel.activeSelf)
            {
                ResumeTheGame();

            }
            else
            {

                PauseTheGame();
            }
        }












    }
    private void openDeadPanel()
    {
        if (HealthControlSC.instance.isDead == true)
        {
            DeadPanel.SetActive(true);
            Time.timeScale = 0;


        }

    }


    void PressSelectedButton()
    {
        buttons[selectedButtonIndex].onClick.Invoke();
    }



    public void ResumeTheGame()
    {
        Panel.SetActive(false);
        Time.timeScale = 1;
    }


    public void PauseTheGame()
    {
        Panel.SetActive(true);
        Time.timeScale = 0;
    }
    public void StartScene()
    {
        // Build indices 0 to 3 load asynchronously; which scene each one opens depends on the
        // build settings.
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

}
