/*
 * Runs the in-game pause overlay. Escape toggles between paused and running by setting
 * Time.timeScale and showing the menu, unless a stats, settings or controls page is open. The flag
 * field holds what the next Escape will do, so each path that closes the menu resets it to true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseMenu : StartMenu
{
    [SerializeField] private bool flag = true;
    /// <summary>
    /// True while a sub-page is open; it blocks Escape so the game cannot resume behind that page.
    /// </summary>
    [SerializeField] private bool cantUnPause;
    private GameObject pauseMenuObj;
    public GameObject statObj;
    private int menuIdx = 2;
    public AudioClip clickPauseSound;
    public Toggle movToggle;
    // Start is called before the first frame update
    new void Start()
    {
        flag = true;
        cantUnPause = false;
        // timeScale is global and outlives scene loads, so it is reset here in case the last scene
        // was left paused.
        Time.timeScale = 1f;
        pauseMenuObj = transform.Find("PauseMenu").gameObject;
        statObj = transform.Find("StatsPage").gameObject;
        menuAudioSource = GetComponent<AudioSource>();
        bgSource = GameObject.Find("Main Camera").GetComponent<AudioSource>();
        SetDefaultVolume();
        IntialiseSettings();
    }

    // Update is called once per frame
    new void Update()
    {
        UpdateVolume();
        if (controlsButton != null)
        {
            // Runs every frame; removing the listener first keeps exactly one.
            controlsButton.onClick.RemoveListener(OnClickControls);
            controlsButton.onClick.AddListener(OnClickControls);
        }
        if (returnCtrlButton != null)
        {
            returnCtrlButton.onClick.RemoveListener(OnReturnControls);
            returnCtrlButton.onClick.AddListener(OnReturnControls);
        }

        if (Input.GetKeyDown(KeyCode.Escape) && !cantUnPause)
        {
            menuAudioSource.clip = clickPauseSound;
            menuAudioSource.Play();
            // Passes the old flag and then flips it: true pauses and leaves false, so the next
            // Escape resumes.
            checkForPause(flag);
            if (flag)
            {
                flag = false;
            }
            else
            {
                flag = true;
            }
        }

    }

    /*--------------------- Functional Methods ---------------*/
    void checkForPause(bool flag)
    {
        if (flag)
        {
            // Stopping scaled time also halts WaitForSeconds coroutines such as GameManager's
            // Timer and spawn waits.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
        GameManager.instance.isGamePaused = flag;
        pauseMenuObj.SetActive(flag);
    }

    /*--------------------- Pause Buttons ---------------*/

    public void OnClickReturn()
    {
        OnClickAnyButton();
        checkForPause(false);
        // The menu is now closed, so the next Escape must pause again.
        flag = true;
    }

    public void BackToMenu()
    {
        OnClickAnyButton();
        EternalScript.eternalInstance.SaveDataInFile();
        StartCoroutine(EternalScript.eternalInstance.delayCoroutine(1.0f));
        // Restored before loading the menu so that scene does not start frozen.
        Time.timeScale = 1f;
        SceneManager.LoadScene(menuIdx);
    }

    /*--------------------- Pause Buttons ---------------*/
    public void ShowStatsMenu()
    {
        OnClickAnyButton();
        cantUnPause = true;
        statObj.SetActive(true);

    }

    public void HideStatsMenu()
    {
        OnClickAnyButton();
        cantUnPause = false;
        statObj.SetActive(false);
    }


    /*--------------------- Inherited Methods from Start Menu ---------------*/

    public override void OnClickSettings()
    {
        base.OnClickSettings();
        cantUnPause = true;
    }

    public override void ReturnFromSettings()
    {
        base.ReturnFromSettings();
        cantUnPause = false;
    }


    protected override void OnClickControls()
    {
        base.OnClickControls();
        cantUnPause = true;
    }


    protected override void OnReturnControls()
    {
        base.OnReturnControls();
        cantUnPause = false;
    }
}
