/*
 * Captures the screen and posts the image with localized text to the current social network, and
 * keeps a logo showing which network is logged in. A capture request opens the login window when
 * logged out. Otherwise the coroutine hides the zoom and capture buttons, deletes any old file,
 * captures and waits for the file. It then restores the buttons, posts the bytes and reports the
 * outcome through WindowError.
 */
using System.Collections;
using System.IO;
using ObreDor.Social;
using UnityEngine;

public class FBScreenShot : MonoBehaviour
{
    public GameObject zoomButton;
    public GameObject captureButton;
    public UITexture socNetworkTexture;
    public Texture fbTexture;
    public Texture vkTexture;

    private void Start()
    {
        SocialNetworkManager.SocialNetworkChanged += HandleSocialNetworkChanged;
        // Called once directly so the logo reflects the network already current at Start, not only
        // later changes.
        HandleSocialNetworkChanged();
    }

    private void OnDestroy()
    {
        SocialNetworkManager.SocialNetworkChanged -= HandleSocialNetworkChanged;
    }

    private void HandleSocialNetworkChanged()
    {
        // The texture is hidden when logged out and shown again after a later login.
        if (SocialNetworkManager.CurrentSocial.IsLoggedIn)
        {
            socNetworkTexture.gameObject.SetActive(true);
            socNetworkTexture.mainTexture = (SocialNetworkManager.CurrentSocial is VKSocialNetwork) ? vkTexture : fbTexture;
        }
        else
        {
            socNetworkTexture.gameObject.SetActive(false);
        }
    }


    public void TakeScrenshot()
    {
        if (!SocialNetworkManager.CurrentSocial.IsLoggedIn)
        {
            ME.Windows.Show(ME.Windows.WindowType.SocialNetworkLoginWindow);
        }
        else
        {
            StartCoroutine(TakePicture());
        }
    }

    private IEnumerator TakePicture()
    {
        SetActiveButtons(false);
        // Waiting for the end of the frame keeps the hidden buttons out of the captured image.
        yield return new WaitForEndOfFrame();
        string filePath = Application.persistentDataPath + "/screnshot.png";
        if (File.Exists(filePath))
        {
            // Check if we have a screenshot image and delete it if it exists
            File.Delete(filePath);
        }

        if (Application.isMobilePlatform && !Application.isEditor)
        {
            // On mobile a bare file name is written under persistentDataPath, so both branches end
            // at the same filePath that the loop below polls.
            Application.CaptureScreenshot("screnshot.png");
        }
        else
        {
            // For Windows OS and other noname OS
            Application.CaptureScreenshot(filePath);
        }

        GUIWaiter.Instance.ShowLoading();
        // Capture completes asynchronously, so the file appears some frames later; the check
        // repeats every 0.1 seconds while the loading indicator shows, with no time limit.
        while (!File.Exists(filePath))
        {
            // Wait until the file is created
            yield return new WaitForSeconds(0.1f);
        }

        var bytes = File.ReadAllBytes(filePath);
        SetActiveButtons(true);

        var shareScreenshotText = Localization.Get("MyCarKey");
        if (SocialNetworkManager.CurrentSocial is VKSocialNetwork)
        {
            // For VK the share text is rewritten: the game name gains a prefix and the hashtag is
            // dropped.
            shareScreenshotText = shareScreenshotText.Replace("Traffic Nation", "@sampledrivers (Traffic Nation)");
            shareScreenshotText = shareScreenshotText.Replace("#trafficnation", string.Empty);
        }

        SocialNetworkManager.CurrentSocial.PostToWall(bytes, shareScreenshotText, (result) =>
        {
            GUIWaiter.Instance.CloseLoading();
            // A failed or false result shows WindowError's default text; success shows the
            // localized finish message with an empty first argument.
            if (result.HasError || !result.value)
            {
                WindowError.ShowText();
                return;
            }
            var successText = Localization.Get("FinishScreenshotKey");
            WindowError.ShowText(string.Empty, successText);
        });
    }

    /// <summary>
    /// Helper function
    /// </summary>
    /// <param name="state"></param>
    public void SetActiveButtons(bool state)
    {
        zoomButton.SetActive(state);
        captureButton.SetActive(state);
    }
}
