/*
 * Startup flow: logs the opening analytics events, then either shows a consent window whose
 * confirm callback records consent and starts loading, or goes straight to loading when consent
 * was stored before. Loading shows the loading window with a transparent background and loads the
 * Main scene asynchronously, hiding the window once progress reaches 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AppStarter : MonoBehaviour
{
    public TitleScreen TitleScreen;
    public GDPRWin GDPRWin;
    public LoadingWin LoadingWin;

	// Use this for initialization
	void Start () {

        SocialService.InitializeAnalytics();
        SocialService.LogAnalytics("App_Open");
        SocialService.LogAnalytics("Title");

        // Any nonzero stored value counts as consent, and 0 is the default when the key is
        // missing, so a first launch takes the window path.
        bool isGDPR = PlayerPrefs.GetInt("GDPR", 0) != 0;

        if(!isGDPR)
        {
            SocialService.LogAnalytics("Agree_Policy");
            OpenGDPRWindow(()=> 
            {
                PlayerPrefs.SetInt("GDPR", 1);
                LoadingWin.BackgroundSprite.alpha = 0;
                LoadingWin.Show();
                StartCoroutine(LoadScene());
            });
        }
        else
        {
            LoadingWin.BackgroundSprite.alpha = 0;
            LoadingWin.Show();
            StartCoroutine(LoadScene());
        }
    }

    IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(0.1f);
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync("Main");

        while (!asyncOperation.isDone)
        {
            yield return null;

            if (asyncOperation.progress >= 1f)
            {
                asyncOperation.allowSceneActivation = true;
                LoadingWin.Hide();
            }
        }
    }

    void OpenGDPRWindow(System.Action onConfirm)
    {
        if(GDPRWin != null)
        {
            GDPRWin.OnConfirm = onConfirm;
            GDPRWin.Show();
        }
    }
}
