/*
 * Plays the startup sequence. The disclaimer fades in over five seconds, and two seconds later a
 * loading screen replaces it with a bar that grows in steps. Then the cutscene scene loads on
 * first launch, or the start menu on later launches. Fade starts Loading when it finishes,
 * chaining the steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class LoadingScene : MonoBehaviour
{
    // Start is called before the first frame update
    private float fadeDuration = 5.0f;
    private GameObject disclaimerObj;
    private GameObject LoadingObj;
    private int startMenuIdx = 2;
    private int cutsceneIdx = 1;

    public VideoPlayer videoPlayer;
    void Start()
    {
        disclaimerObj = transform.Find("Disclaimer").gameObject;
        CanvasGroup disclaimerCanvasGrp = disclaimerObj.GetComponent<CanvasGroup>();
        LoadingObj = transform.Find("Loading_Screen").gameObject;

        StartCoroutine(Fade(disclaimerCanvasGrp, disclaimerCanvasGrp.alpha, 1f)); // Start Fading in


    }

    IEnumerator Loading(float disclaimerTime)
    {
        yield return new WaitForSeconds(disclaimerTime);

        disclaimerObj.SetActive(false);
        LoadingObj.SetActive(true);

        GameObject loadingBar = LoadingObj.transform.Find("loading_bar").gameObject;


        // The bar's x scale steps through 0, 2, 4 and 6, with 1.5 s after each step, about 6 s in
        // all.
        for (int i = 0; i <= 6; i += 2)
        {


            loadingBar.transform.localScale = new Vector3(i, loadingBar.transform.localScale.y, loadingBar.transform.localScale.z);
            yield return new WaitForSeconds(1.5f);
        }

        // GetInt returns 0 when the key is missing, so only the first launch shows the cutscene.
        // The key is set before that scene loads.
        if (PlayerPrefs.GetInt("HasSeenCutscene") == 0)
        {
            PlayerPrefs.SetInt("HasSeenCutscene", 1);
            Debug.Log("here");
            SceneManager.LoadScene(cutsceneIdx);
        }
        else
        {
            SceneManager.LoadScene(startMenuIdx);
        }

    }

    IEnumerator Fade(CanvasGroup canvasGrp, float start, float end)
    {
        float counter = 0f;

        while (counter < fadeDuration)
        {
            counter += Time.deltaTime;
            // Lerp clamps its fraction, so the frame that passes fadeDuration lands exactly on
            // end.
            canvasGrp.alpha = Mathf.Lerp(start, end, counter / fadeDuration);

            yield return null;
        }

        StartCoroutine(Loading(2.0f));
    }
}
