/*
 * Keeps one object alive across scene loads that holds settings and run statistics, and stores
 * them as JSON in two rotating save files. Awake makes the first instance the shared one and gives
 * stats five entries. It then loads savefile1 and savefile2 in that order, so the newer file's
 * values win. Scenes write stats and timePlayed before SaveDataInFile is called.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EternalScript : MonoBehaviour
{
    public static EternalScript eternalInstance { get; private set; }

    /// <summary>
    /// Must hold five entries before any load or save, because both index up to stats[4]; Awake
    /// adds them.
    /// </summary>
    public List<int> stats = new List<int> { };

    public int currLoreidx;

    public float bgVolume;
    public float uiVolume;

    public float movSensi;

    public string dateCreated;
    public float timePlayed;

    // Have save data structure
    [System.Serializable]
    private class SaveData
    {
        public string dateCreated;
        public float movSensi;
        public int[] stats = new int[5];
    }

    void Awake()
    {
        // A second instance destroys itself, so eternalInstance keeps pointing at the first one.
        if (eternalInstance != null)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            eternalInstance = this;
        }
        DontDestroyOnLoad(gameObject);

        StartMenu startMenuScript = GameObject.Find("StartMenuCanvas").GetComponent<StartMenu>();
        // Sensitivity defaults to 1 when unset; a value from a save file loaded below replaces it.
        if (startMenuScript != null && movSensi == 0)
        {
            startMenuScript.MovSensi.value = 1;
            movSensi = 1;
        }


        stats.Add(0); stats.Add(0); stats.Add(0); stats.Add(0); stats.Add(0);

        LoadDataInFile();
        LoadDataInFile(2);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public IEnumerator delayCoroutine(float delayTime) {
        yield return new WaitForSeconds(delayTime);
    }
    public void SaveDataInFile()
    {
        SaveData saveDataObj = new SaveData();

        DateTime currDateTime = DateTime.Now;
        dateCreated = currDateTime.ToString("yyyy-MM-dd HH:mm:ss");

        saveDataObj.dateCreated = dateCreated;
        saveDataObj.movSensi = movSensi;
        // The file keeps four stats: stats[3] is skipped, stats[4] is stored in slot 3, and slot 4
        // holds play time.
        saveDataObj.stats[0] = stats[0]; saveDataObj.stats[1] = stats[1]; saveDataObj.stats[2] = stats[2];
        // Floor keeps whole hours only, so 2.75 hours is saved as 2.
        saveDataObj.stats[3] = stats[4]; saveDataObj.stats[4] = (int) Mathf.Floor(timePlayed);

        string jsonData = JsonUtility.ToJson(saveDataObj);
        string savefilePath2 = Application.persistentDataPath + "/savefile2.json";

        // Rotation: the previous savefile2 text becomes savefile1 and the new data goes to
        // savefile2, which leaves the last two saves on disk.
        if (File.Exists(savefilePath2))
        {
            string savefile2Text = File.ReadAllText(savefilePath2);
            File.Delete(savefilePath2);

            string savefilePath1 = Application.persistentDataPath + "/savefile1.json";
            File.Delete(savefilePath1);
            File.WriteAllText(Application.persistentDataPath + "/savefile1.json", savefile2Text);
        }
        File.WriteAllText(Application.persistentDataPath + "/savefile2.json", jsonData);
    }

    public void LoadDataInFile(int idx = 1)
    {
        string savefilepath = Application.persistentDataPath + "/savefile" + idx.ToString() + ".json";
        if (File.Exists(savefilepath))
        {
            string fileData = File.ReadAllText(savefilepath);
            SaveData saveDataObj = JsonUtility.FromJson<SaveData>(fileData);

            dateCreated = saveDataObj.dateCreated;
            movSensi = saveDataObj.movSensi;
            stats[0] = saveDataObj.stats[0]; stats[1] = saveDataObj.stats[1]; stats[2] = saveDataObj.stats[2];
            stats[4] = saveDataObj.stats[3]; timePlayed = saveDataObj.stats[4];
        }
    }

    /// <summary>
    /// Each frame lowers the volume by startVolume * deltaTime / FadeTime, so it reaches zero after
    /// about FadeTime seconds. The source is then stopped, its volume restored, and the object
    /// named Music destroyed. A source that starts at zero skips the loop.
    /// </summary>
    public static IEnumerator FadeOut(AudioSource audioSource, float FadeTime) {
        float startVolume = audioSource.volume;
        
        while (audioSource.volume > 0) {
            audioSource.volume -= startVolume * Time.deltaTime / FadeTime;

            yield return null;
        }
        audioSource.Stop();
        audioSource.volume = startVolume;
        Destroy(GameObject.Find("Music"));
        
    }
}
