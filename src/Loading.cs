/*
 * Loading screen that starts fetching the config, then animates the progress bar and loads the
 * main scene.
 */
using UnityEngine;
using GUI;
using DG.Tweening;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    [SerializeField]
    private Image loadingprocess;

    [SerializeField]
    private GameObject canvas;

    // Use this for initialization
    void Start()
    {
        // Subscribed before the fetch starts, so a completion raised during
        // TryFetchConfigFileWithInit is not missed.
        GameConfig.Instance.onInitCompleted += () =>
        {
            Invoke("loadToHome", 0.5f);
        };
        GameConfig.Instance.TryFetchConfigFileWithInit();
    }

    void loadToHome()
    {
        // The bar fills to a random point over 0.5 seconds, waits a random 0 to 0.5 seconds, then
        // fills to 1 over 0.5 seconds before loading. For example, target 0.3 and delay 0.2 reach
        // 0.3 at 0.5 s and a full bar at 1.2 s.
        float targetValue = Random.Range(0.0f, 1.0f);
        float randomDelay = Random.Range(0f, 0.5f);
        loadingprocess.DOFillAmount(targetValue, 0.5f)
        .OnComplete(()=> {
            loadingprocess.DOFillAmount(1, 0.5f)
            .SetDelay(randomDelay)
            .OnComplete(()=> {
                UnityEngine.SceneManagement.SceneManager.LoadScene ("Scene/main");
            });

        });
    }

    void ondownload(float progress)
    {
        loadingprocess.fillAmount = progress;
    }

    void loadToHomeDelay()
    {
        ApplicationSceneManager.Instance.SwitchToHomeScene();
        Destroy(canvas);
    }

}
