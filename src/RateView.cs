/*
 * A star-rating popup: tapping a star fills it and every lower star, and Submit either shakes the
 * stars if none was picked or reports the rating and branches by score. Index 4 opens the store
 * invitation and closes. Any lower score hides the view, captures a screenshot, then opens a
 * support email with device and game details and the image attached before closing. Enabling
 * pushes the view on UIViewController's presenting stack, and CloseView pops it.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityAndroidTookit;
using UnityEngine.UI;

public class RateView : MonoBehaviour, IPopupView {
    [SerializeField]
    private Sprite star;
    [SerializeField]
    private Sprite noStar;
    [SerializeField]
    private Image[] starImages;

    [SerializeField]
    private GUIRotateSeqenceAnimation[] starRotationController;

    [SerializeField]
    private GameObject waitASecondObj;
    [SerializeField]
    private GameObject mainViewObj;
    private bool didSelectStar;
    int rateStar;
    void OnEnable(){
        SingleInstance<UIViewController>.Instance.PushViewToPresendingStack(gameObject);
    }

    /// <summary>
    /// idx is zero-based. Example: idx 2 fills stars 0 to 2, empties the rest and stores rateStar
    /// 2.
    /// </summary>
    public void SetStarNumber(int idx){
        didSelectStar = true;
        for(int i = 0 ; i<= idx ; i++){
            starImages[i].sprite = star;
        }

        for(int i = idx+1; i < starImages.Length ; i++){
            starImages[i].sprite = noStar;
        }

        rateStar = idx;
    }

    public void Submit(){
        if(!didSelectStar){
            ShakeStars();
            return;
        }

        SingleInstance<GUIEventHandler>.Instance.RateCompleted();

        // Only rateStar 4 takes the invitation path; every other value takes the screenshot path.
        if(rateStar == 4){
            ShowInvitationView();

            CloseView();
        }else{
            StartCoroutine(waitForScreenShot());
        }
    }

    public void CloseView(){
        SingleInstance<UIViewController>.Instance.PopPresendingViewMatchGameObject(gameObject);
        gameObject.SetActive(false);
    }

    void ShowInvitationView(){
        InviteToGooglePlay.rtUs();
    }

    /// <summary>
    /// The old file is deleted so the wait loop ends only once the new capture exists. The main
    /// view is hidden and a frame passes so it stays out of the image. The loop polls each frame
    /// with no timeout.
    /// </summary>
    IEnumerator waitForScreenShot(){
        mainViewObj.SetActive(false);
        if(File.Exists(Application.persistentDataPath + "/ScreenShot.png")){
            File.Delete(Application.persistentDataPath + "/ScreenShot.png");
        }

        yield return new WaitForEndOfFrame();

        ScreenCapture.CaptureScreenshot("ScreenShot.png");

        yield return new WaitForEndOfFrame();

        waitASecondObj.SetActive(true);

        while(!File.Exists(Application.persistentDataPath + "/ScreenShot.png")){
            yield return null;
        }

        waitASecondObj.SetActive(false);

        ShowSuggestionView();

        CloseView();
    }

    void ShowSuggestionView(){
        var androidTookitMgr = new TookitManager ();
        string version = SystemInfo.operatingSystem;
        string model = SystemInfo.deviceModel;
        string resolution = string.Format("{0} * {1}",Screen.width,Screen.height); 
        string level = SingleInstance<GameData>.Instance.UnlockLevel.ToString();

        string AppVersion = Application.version;

        string code = SingleInstance<GameData>.Instance.CountryCode;

        string iapCount = SingleInstance<GameData>.Instance.IAPCount.ToString();

        string emailBody=string.Empty;
        // A marker and ten blank lines come before the device details.
        emailBody += "-_-";

        for(int i = 0 ; i < 10 ; i++){
            emailBody += System.Environment.NewLine;
        }

        emailBody += string.Format ("Please don't delete the important info below!" + System.Environment.NewLine +
         "Version:" + version + System.Environment.NewLine +
         "Model:" + model + System.Environment.NewLine +
         "Resolution:" + resolution + System.Environment.NewLine +
         "Level:" + level + System.Environment.NewLine +
         "App Version:" + AppVersion + System.Environment.NewLine +
         "Code:" + code + System.Environment.NewLine+
         "IAP:" + iapCount);

        Debug.LogError(emailBody);

        androidTookitMgr.SendEmailWithImage (
            "Game Support (Word Cross)",
            emailBody,
            Application.persistentDataPath + "/ScreenShot.png"
        );
    }

    void ShakeStars(){
        // An enabled last controller means a shake is already running, so the call is ignored;
        // otherwise all are enabled and switched off after 0.5 s.
        if(starRotationController[starRotationController.Length - 1].enabled){
            return;
        }
        for(int i = 0; i < starRotationController.Length ; i++){
            starRotationController[i].enabled = true;
        }

        Invoke("TrunOffSkakeStars",0.5f);
    }

    void TrunOffSkakeStars(){
        for(int i = 0; i < starRotationController.Length ; i++){
            starRotationController[i].enabled = false;
        }
    }
}
