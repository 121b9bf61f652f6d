/*
 * Drives the start menu. Start caches child panels and audio sources, pushes the saved volume and
 * sensitivity from EternalScript.eternalInstance into the sliders, fills the stats text from both
 * saves and unlocks lore entries by book count. While isInSettings is true, Update copies the
 * slider values back into the audio sources and the shared instance every frame. Button handlers
 * play the click sound and then show or hide panels found by child name, run the timed loading bar
 * before loading the game scene, play the credits, or quit after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class StartMenu : MonoBehaviour
{
    /// <summary>
    /// Build index of the scene that LoadingScreen loads.
    /// </summary>
    int mainSceneIdx = 3;
    /// <summary>
    /// Seconds CreditAnimation waits before hiding the credits and clearing isCredits.
    /// </summary>
    float animationTime = 9.5f;

    GameObject creditGmObj;
    GameObject loadingObj;
    Animator creditAnimator;

    [SerializeField] public AudioClip clickButtonAudio;

    protected AudioSource menuAudioSource;
    protected AudioSource bgSource;
    [SerializeField] public Slider volSlider;
    [SerializeField] public Slider uiVolSlider;
    [SerializeField] public Slider MovSensi;
    [SerializeField] public Scrollbar vertSlider;
    [SerializeField] public ScrollRect scrollRect;

    [SerializeField] public bool isInSettings;
    [SerializeField] public bool showAbtme;
    [SerializeField] public bool isViewingStats;

    [SerializeField] protected Button controlsButton;
    [SerializeField] protected Button returnCtrlButton;

    /// <summary>
    /// Book totals needed to unlock each lore entry, in ascending order. Entry i pairs with child i
    /// of Lore/Scroll/Panel, so that panel needs at least this many children.
    /// </summary>
    protected List<int> loreLevelScore = new List<int> { 30, 50, 80, 100, 150, 220, 280, 350 };
    /// <summary>
    /// -1 means no entry is unlocked yet; UpdateLore raises it to the highest unlocked index.
    /// </summary>
    protected int currLoreidx = -1;
    [SerializeField] public TextMeshProUGUI datecreatedSave1;
    [SerializeField] public TextMeshProUGUI datecreatedSave2;
    [SerializeField] public TextMeshProUGUI viewstats;

    protected void Start()
    {
        creditAnimator = GetComponent<Animator>();
        creditGmObj = transform.Find("Credits").gameObject;
        menuAudioSource = GetComponent<AudioSource>();
        loadingObj = transform.Find("Loading_Screen").gameObject;
        bgSource = GameObject.Find("Main Camera").GetComponent<AudioSource>();

        // The sliders are filled from saved values before the first Update, so UpdateVolume never
        // copies slider defaults over the saved settings.
        SetDefaultVolume();
        IntialiseSettings();

        // Each call loads that save into the shared instance. Save 2 is loaded last, so stats[4]
        // below and later reads come from save 2.
        SetStats(1);
        SetStats(2);

        UpdateLore(EternalScript.eternalInstance.stats[4]);
        EternalScript.eternalInstance.currLoreidx = currLoreidx;

        GameObject mainMusic = GameObject.Find("Music");

        if (mainMusic != null)
        {
            AudioSource aud = mainMusic.GetComponent<AudioSource>();
            // Fades out any object named "Music" over 2.2 s.
            StartCoroutine(EternalScript.FadeOut(aud, 2.2f));
        }
    }

    public void Update()
    {
        UpdateVolume();
        // Runs every frame, but ControlsButton removes each listener before adding it, so every
        // button keeps exactly one listener.
        ControlsButton();
    }

    public void ChangeScrollPos()
    {
        // Inverts the scrollbar: a value of 0 gives position 1 (top), and 0.25 gives 0.75.
        scrollRect.verticalNormalizedPosition = 1 - vertSlider.value;
    }

    void SetStats(int idx)
    {
        // set the data created texts 
        if (idx == 1)
        {
            // LoadDataInFile replaces the shared dateCreated and stats, which are read straight
            // after; any idx other than 1 loads save 2.
            EternalScript.eternalInstance.LoadDataInFile(idx);
            
            if (datecreatedSave1 != null)
            {
                datecreatedSave1.text = EternalScript.eternalInstance.dateCreated;
            }
        }
        else
        {
            EternalScript.eternalInstance.LoadDataInFile(2);
            if (datecreatedSave2 != null)
            {
                datecreatedSave2.text = EternalScript.eternalInstance.dateCreated;
            }
        }

        string scoreText = "Total Coins Collected: " + EternalScript.eternalInstance.stats[0].ToString();
        string powerupsText = "Total Powerups Collected: " + EternalScript.eternalInstance.stats[1].ToString();
        string levelText = "Maximum Level: " + EternalScript.eternalInstance.stats[2].ToString();
        string booksScoreText = "Total Books Collected: " + EternalScript.eternalInstance.stats[4].ToString();
        string timePlayedText = "Time Played: " + EternalScript.eternalInstance.timePlayed.ToString() + " hrs ";

        // Both saves write to the same viewstats label, so the last call decides what it shows;
        // lines are ordered coins, powerups, books, level, time.
        viewstats.text = scoreText + "\n" + powerupsText + "\n" + booksScoreText + "\n" + levelText + "\n" + timePlayedText;
    }

    public void IntialiseSettings()
    {
        if (MovSensi != null)
        {
            MovSensi.value = EternalScript.eternalInstance.movSensi;
        }
    }

    public void SetDefaultVolume()
    {
        bgSource.volume = EternalScript.eternalInstance.bgVolume;
        
        if (volSlider != null)
        {
            volSlider.value = bgSource.volume;
        }

        menuAudioSource.volume = EternalScript.eternalInstance.uiVolume;
       
        if (uiVolSlider != null)
        {
            uiVolSlider.value = menuAudioSource.volume;
        }      
    }

    protected void UpdateVolume()
    {
        if (isInSettings)
        {
            // volSlider, uiVolSlider and MovSensi are read without checks, so all three must be
            // assigned whenever isInSettings is true.
            bgSource.volume = volSlider.value;
            menuAudioSource.volume = uiVolSlider.value;
            EternalScript.eternalInstance.bgVolume = bgSource.volume;
            EternalScript.eternalInstance.uiVolume = menuAudioSource.volume;
            EternalScript.eternalInstance.movSensi = MovSensi.value;
        }

    }

    protected void ControlsButton()
    {
        // Removing first keeps the per-frame AddListener from stacking duplicate handlers.
        controlsButton.onClick.RemoveListener(OnClickControls);
        controlsButton.onClick.AddListener(OnClickControls);
        returnCtrlButton.onClick.RemoveListener(OnReturnControls);
        returnCtrlButton.onClick.AddListener(OnReturnControls);
    }

    public virtual void OnClickExit()
    {
        OnClickAnyButton();
        StartCoroutine(QuitAfterDelay());
    }

    IEnumerator QuitAfterDelay()
    {
        // Waiting for the delay lets the click sound play before the application quits.
        yield return StartCoroutine(EternalScript.eternalInstance.delayCoroutine(3));
        Application.Quit();
    }

    public void OnClickStart()
    {
        OnClickAnyButton();
        // This delay is not yielded on, so LoadingScreen starts in the same frame.
        StartCoroutine(EternalScript.eternalInstance.delayCoroutine(1.0f));
        StartCoroutine(LoadingScreen());
    }

    IEnumerator LoadingScreen()
    {
        loadingObj.SetActive(true);
        GameObject loadingBar = loadingObj.transform.Find("loading_bar").gameObject;
        TextMeshProUGUI tips_text = loadingObj.transform.Find("tips_text").gameObject.GetComponent<TextMeshProUGUI>();

        // The int overload returns 1 to 9, so values 1–4 (4 of 9) show the first tip.
        if (Random.Range(1, 10) < 5)
        {
            tips_text.text = "Default Senstivity is set to 1, you can change it during play time!";
        }
        else
        {
            tips_text.text = "Force Quitting the game won't save your scores!";
        }

        // i takes 0, 2, 4 and 6, setting the bar's x scale to each with a 1.5 s wait after each
        // step, about 6 s before the scene loads.
        for (int i = 0; i <= 6; i = i + 2)
        {
            loadingBar.transform.localScale = new Vector3(i, loadingBar.transform.localScale.y, loadingBar.transform.localScale.z);
            yield return new WaitForSeconds(1.5f);
        }
        SceneManager.LoadScene(mainSceneIdx);
    }

    public void ShowCredits()
    {
        OnClickAnyButton();
        creditGmObj.SetActive(true);
        creditAnimator.SetBool("isCredits", true);
        StartCoroutine(CreditAnimation());
    }

    IEnumerator CreditAnimation()
    {
        yield return new WaitForSeconds(animationTime);
        creditGmObj.SetActive(false);
        creditAnimator.SetBool("isCredits", false);
    }

    public virtual void OnClickSettings()
    {
        OnClickAnyButton();
        isInSettings = true;
        GameObject settingsObj = transform.Find("Settings").gameObject;
        settingsObj.SetActive(true);
    }

    public virtual void ReturnFromSettings()
    {
        OnClickAnyButton();
        isInSettings = false;
        GameObject settingsObj = transform.Find("Settings").gameObject;
        settingsObj.SetActive(false);
    }

    protected void OnClickAnyButton()
    {
        menuAudioSource.clip = clickButtonAudio;
        menuAudioSource.Play();
    }

    protected virtual void OnClickControls()
    {
        OnClickAnyButton();
        // The controls panel reuses isInSettings, so volumes keep syncing while it is open.
        isInSettings = true;
        GameObject controlsObj = transform.Find("Controls").gameObject;
        controlsObj.SetActive(true);
    }

    protected virtual void OnReturnControls()
    {
        OnClickAnyButton();
        isInSettings = false;
        GameObject controlsObj = transform.Find("Controls").gameObject;
        controlsObj.SetActive(false);
    }

    public void OnClickVHighScore()
    {
        OnClickAnyButton();
        GameObject vhsObj = transform.Find("ViewHighScore").gameObject;
        vhsObj.SetActive(true);
    }

    public void OnReturnVHighScore()
    {
        OnClickAnyButton();
        GameObject vhsObj = transform.Find("ViewHighScore").gameObject;

        // While a stats page is open, this only plays the click and leaves the high-score panel
        // showing.
        if (!isViewingStats)
            vhsObj.SetActive(false);
    }

    public void OnClickViewStats(int idx)
    {
        OnClickAnyButton();
        SetStats(idx);
        // SetStats loads the viewed save; the newest one is loaded back so play goes on from it.
        EternalScript.eternalInstance.LoadDataInFile(2);
        // Blocks OnReturnVHighScore from closing the parent panel until OnReturnViewStats clears
        // this flag.
        isViewingStats = true;
        GameObject statsPageObj = transform.Find("StatsPage").gameObject;
        statsPageObj.SetActive(true);
    }

    public void OnReturnViewStats()
    {
        OnClickAnyButton();
        isViewingStats = false;
        GameObject statsPageObj = transform.Find("StatsPage").gameObject;
        statsPageObj.SetActive(false);
    }

    public void OnClickAboutMe()
    {
        OnClickAnyButton();

        // Each click flips the flag, and the panel's active state follows it.
        if (showAbtme)
            showAbtme = false;
        
        else
            showAbtme = true;

        GameObject abtmeObj = transform.Find("AboutMe").gameObject;
        abtmeObj.SetActive(showAbtme);
    }

    public void OnClickTwitter()
    {
        Application.OpenURL("https://twitter.com/ExampleDeveloper");
    }

    public void OnClickYoutube()
    {
        Application.OpenURL("https://www.youtube.com/channel/UC00000000000000000000");
    }

    public void OnClickLinkedin()
    {
        Application.OpenURL("https://www.linkedin.com/in/example-developer/");
    }

    public void ShowLore()
    {
        GameObject loreObj = transform.Find("Lore").gameObject;
        OnClickAnyButton();
        loreObj.SetActive(true);
        // Refreshes the entries with the current book total each time the panel opens.
        UpdateLore(EternalScript.eternalInstance.stats[4]);
    }

    public void HideLore()
    {
        GameObject loreObj = transform.Find("Lore").gameObject;
        OnClickAnyButton();
        loreObj.SetActive(false);
    }

    public void UpdateLore(int totalBookScore)
    {
        Transform scroll_panel = transform.Find("Lore").Find("Scroll").Find("Panel");

        // For each threshold that is met, this hides that entry's content_wrapper and records i.
        // Because the thresholds ascend, currLoreidx ends on the highest met. For 40 books, entry
        // 0 is unlocked, currLoreidx becomes 0 and entry 1 reads "Collect Books to unlock 40/50".
        for (int i = 0; i < loreLevelScore.Count; i++)
        {
            Transform cwrap = scroll_panel.GetChild(i);
            if (cwrap == null)
            {
                Debug.Log("null");
            }

            GameObject collect_text = cwrap.Find("content_wrapper").gameObject;

            if (totalBookScore >= loreLevelScore[i])
            {
                collect_text.SetActive(false);
                currLoreidx = i;
            }
            else
            {
                // Only entries not yet reached get the progress text; entries already hidden are
                // not reactivated here.
                collect_text.transform.Find("collect_text").gameObject.GetComponent<TextMeshProUGUI>().text = "Collect Books to unlock " + totalBookScore.ToString() + "/" + loreLevelScore[i].ToString();
            }
        }
    }
}
