/*
 * Fills the end screen with the statistics GameManager stored in EternalScript.eternalInstance. It
 * also shows a banner when the book total summed over runs reaches the next lore threshold.
 * Exiting from this screen writes the save file before the inherited exit runs.
 */
using UnityEngine;
using TMPro;

public class EndScene : PauseMenu
{

    // Start is called before the first frame update
    public TextMeshProUGUI statsText;

    void Start()
    {
        menuAudioSource = GetComponent<AudioSource>();
        bgSource = GameObject.Find("Main Camera").GetComponent<AudioSource>();
        SetDefaultVolume();

        // The indices follow GameManager.SendDataToEternal: 0 is the score, 1 health potions, 2
        // the level, and 3 this run's books.
        StatsUpdate(EternalScript.eternalInstance.stats[0], EternalScript.eternalInstance.stats[1], EternalScript.eternalInstance.stats[2], EternalScript.eternalInstance.stats[3], EternalScript.eternalInstance.timePlayed);
        // stats[4] is the book total across runs. The bounds check skips the banner once
        // currLoreidx is already the last lore index.
        if (EternalScript.eternalInstance.currLoreidx + 1 < loreLevelScore.Count && EternalScript.eternalInstance.stats[4] >= loreLevelScore[EternalScript.eternalInstance.currLoreidx + 1])
        {
            transform.Find("notif_banner").GetComponent<Animator>().SetTrigger("isNotif");
        }

    }

    public void StatsUpdate(int score, int powerups, int level, int booksScore, float timeplayed)
    {
        string scoreText_ = "Total Maps Collected: " + score.ToString();
        string booksScoreText = "Total Books Collected: " + booksScore.ToString();
        string powerupsText = "Total Powerups Collected: " + powerups.ToString();
        string levelText = "Maximum Level: " + level.ToString();
        string timePlayedText = "Time Played: " + timeplayed.ToString() + " hrs ";
        statsText.text = scoreText_ + "\n" + powerupsText + "\n" + booksScoreText + "\n" + levelText + "\n" + timePlayedText;
    }

    public override void OnClickExit()
    {
        EternalScript.eternalInstance.SaveDataInFile();
        base.OnClickExit();
    }

}
