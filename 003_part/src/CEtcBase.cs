/*
 * Declares the IFEtc contract as abstract members only: alerts, web pages, activity views, photo
 * prompts, review requests, loading textures from file paths, and adding or removing handlers for
 * picker and alert events. A concrete subclass supplies every body.
 */
using UnityEngine;
using System.Collections;
using System;

public abstract class CEtcBase : IFEtc
{
	public abstract void ShowAlertWithTitleMessageAndButton( string title, string message, string buttonTitle );
	public abstract void ShowAlertWithTitleMessageAndButtons( string title, string message, string[] buttons );
	public abstract void ShowWebPage( string url, bool showControls );
	public abstract void HideActivityView();
	public abstract void PromptForPhoto( float scaledToSize, E_PHOTO_TYPE promptType );
	public abstract void AskForReview( string title, string message, string iTunesAppId );

	public abstract bool IsAsyncTextureLoadingSupported();
	public abstract Texture2D TextureFromFileAtPath( string filePath, Action<Texture2D> del, Action<string> errorDel ); // WARNING: this blocks while loading!  Use the async version instead.
	/// <summary>
	/// Returns an IEnumerator so it can be run as a coroutine; the loaded texture or an error
	/// string comes back through del or errorDel, not as a return value.
	/// </summary>
	public abstract IEnumerator TextureFromFileAtPathAsync( string filePath, Action<Texture2D> del, Action<string> errorDel );

	#region Event Stuff

	public abstract void AddRemoveImagePickerChoseEvent( Action<string> func, bool add );

	public abstract void AddRemoveEtcAlertButtonClickedEvent( Action<string> func, bool add );

	public abstract void AddRemoveImagePickerChoseCancelledEvent( Action func, bool add );

	#endregion

	public abstract void ShowBezelActivityViewWithLabel( string label );
	
}
