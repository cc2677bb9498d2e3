/*
 * Changes scenes as a static singleton kept across loads. LoadLevel starts FadeScene, which waits
 * out the delay, raises alpha from 0 to 1 over interval seconds, loads the scene, then lowers
 * alpha back to 0. Meanwhile OnGUI draws a full-screen texture in fadeColor at that alpha.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class FadeManager : MonoBehaviour
{
    public static FadeManager Instance;

    public float interval = 0.5f;
    public Color fadeColor = Color.black;

    private float alpha;
    private bool isFading;

    /// <summary>
    /// False from the start of FadeScene until it ends, so LoadLevel calls made during a fade, its
    /// delay included, are dropped rather than queued.
    /// </summary>
    private bool canLoadLevel = true;

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }

        DontDestroyOnLoad(this);
    }

    public void OnGUI()
    {
        if (isFading == false)
        {
            return;
        }

        fadeColor.a = alpha;
        GUI.color = fadeColor;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
    }

    public void LoadLevel(string scene)
    {
        if (canLoadLevel)
        {
            StartCoroutine(FadeScene(scene, 0));
        }
    }

    public void LoadLevel(string scene, float delay)
    {
        if (canLoadLevel)
        {
            StartCoroutine(FadeScene(scene, delay));
        }
    }

    IEnumerator FadeScene(string scene, float delay)
    {
        canLoadLevel = false;

        yield return new WaitForSeconds(delay);

        isFading = true;
        for (float time = 0; time <= interval; time += Time.deltaTime)
        {
            // With interval 0.5, a frame at time 0.25 gives alpha 0.5; yield return 0 then waits
            // one frame.
            alpha = Mathf.Lerp(0f, 1f, time / interval);
            yield return 0;
        }
        SceneManager.LoadScene(scene);
        for (float time = 0; time <= interval; time += Time.deltaTime)
        {
            alpha = Mathf.Lerp(1f, 0f, time / interval);
            yield return 0;
        }
        isFading = false;

        canLoadLevel = true;
    }
}
