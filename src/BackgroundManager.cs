using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
    /// <summary>
    /// The scrolling ground pieces; one is shown at a time.
    /// </summary>
    public GameObject[] bgObjects;
    public bool isChangeGround;

    // Update is called once per frame
    void Update()
    {
        // Hides the piece shown now and shows the next one, the first again after the last.
        if (isChangeGround)
        {
            int shown = System.Array.FindIndex(bgObjects, bg => bg.activeSelf);
            bgObjects[shown].SetActive(false);
            bgObjects[(shown + 1) % bgObjects.Length].SetActive(true);
            isChangeGround = false;
        }
    }
}
