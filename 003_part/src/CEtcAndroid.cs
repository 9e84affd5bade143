/*
 * Implements the Android side of CEtcBase by forwarding alerts, web pages, progress dialogs, album
 * photo prompts and review prompts to Prime31.EtceteraAndroid. Texture loading runs synchronously
 * and reports its outcome through callbacks, and the asynchronous path is reported as unsupported.
 * The event methods subscribe or unsubscribe caller delegates on static EtceteraAndroidManager
 * events, so album choices, cancellations and alert button clicks come back through those handlers
 * rather than through return values.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class CEtcAndroid : CEtcBase 
{

    public CEtcAndroid()
        : base()
    {
    }
    public override void ShowAlertWithTitleMessageAndButton(string title, string message, string buttonTitle)
    {
        Prime31.EtceteraAndroid.showAlert(title, message, buttonTitle);
    }

    public override void ShowAlertWithTitleMessageAndButtons(string title, string message, string[] buttons)
    {
        // Only one or two buttons produce an alert; zero or more than two show nothing, and a null
        // array throws here.
        if (buttons.Length == 1)
        {
            // A single button shows an alert with that button alone.
            Prime31.EtceteraAndroid.showAlert(title, message, buttons[0]);
        }
        else if (buttons.Length == 2)
        {
            Prime31.EtceteraAndroid.showAlert(title, message, buttons[0], buttons[1]);
        }
    }

    public override void ShowWebPage(string url, bool showControls)
    {
        // Only the url reaches the web view; showControls has no effect on Android.
        Prime31.EtceteraAndroid.showWebView(url);
    }

    public override void HideActivityView()
    {
        Prime31.EtceteraAndroid.hideProgressDialog();
    }

    public override void PromptForPhoto(float scaledToSize, E_PHOTO_TYPE promptType)
    {
        // Requests an album image under the fixed name albumImage.jpg; scaledToSize and promptType
        // are not used here.
        Prime31.EtceteraAndroid.promptForPictureFromAlbum("albumImage.jpg");
    }

    public override void AskForReview(string title, string message, string iTunesAppId)
    {
        // The iTunesAppId argument is not passed on.
        Prime31.EtceteraAndroid.askForReviewNow(title, message, false);
    }



    public override bool IsAsyncTextureLoadingSupported()
    {
        return false;
    }

    /// <summary>
    /// Loading is synchronous: success or failure is reported through del or errorDel before
    /// returning, and the return value is always null, so callers must take the texture from del.
    /// </summary>
    public override Texture2D TextureFromFileAtPath(string filePath, Action<Texture2D> del, Action<string> errorDel)
    {
        var res = Prime31.EtceteraAndroid.textureFromFileAtPath(filePath);
        if (res != null)
        {
            del(res);
        }
        else
        {
            errorDel("etc_android: file is not be loaded " + filePath);
        }
        return null;
    }

    /// <summary>
    /// Returns null rather than an enumerator, matching IsAsyncTextureLoadingSupported returning
    /// false, so callers should use TextureFromFileAtPath instead.
    /// </summary>
    public override IEnumerator TextureFromFileAtPathAsync(string filePath, Action<Texture2D> del, Action<string> errorDel)
    {
        return null;
    }

    /// <summary>
    /// Removal needs the same delegate instance that was added; removing one that was never added
    /// leaves the event unchanged.
    /// </summary>
    public override void AddRemoveImagePickerChoseEvent(Action<string> func, bool add)
    {
        if (add)
        {
            Prime31.EtceteraAndroidManager.albumChooserSucceededEvent += func;
        }
        else
        {
            Prime31.EtceteraAndroidManager.albumChooserSucceededEvent -= func;
        }
    }

    public override void AddRemoveImagePickerChoseCancelledEvent(Action func, bool add)
    {
        if (add)
        {
            Prime31.EtceteraAndroidManager.albumChooserCancelledEvent += func;
        }
        else
        {
            Prime31.EtceteraAndroidManager.albumChooserCancelledEvent -= func;
        }
    }

    public override void AddRemoveEtcAlertButtonClickedEvent(Action<string> func, bool add)
    {
        if (add)
        {
            Prime31.EtceteraAndroidManager.alertButtonClickedEvent += func;
        }
        else
        {
            Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= func;
        }
    }

	public override void ShowBezelActivityViewWithLabel (string label)
	{
        // Uses an empty title with the label as the message; HideActivityView dismisses this
        // dialog.
        Prime31.EtceteraAndroid.showProgressDialog(string.Empty, label);
    }
}
