using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class Cutscene : MonoBehaviour
{
    private int startMenuIdx = 2;

    public VideoPlayer videoPlayer;

    // Start is called before the first frame update
    void Start()
    {
        // The music plays on into the start menu, which fades it out.
        DontDestroyOnLoad(GameObject.Find("Music"));
        videoPlayer.loopPointReached += OnVideoEnd;
    }

    void OnVideoEnd(VideoPlayer source)
    {
        SceneManager.LoadScene(startMenuIdx);
    }
}
