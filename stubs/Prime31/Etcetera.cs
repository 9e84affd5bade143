// Stand-in for Prime31's Etcetera plugin for Android (EtceteraAndroid, EtceteraAndroidManager):
// the phone's dialogs, web view and review prompt print their text; the album chooser's result and
// the alert's button click come only when the start or a test raises them (Raise...); a picture
// file is read from disk.
using System;
using System.IO;
using UnityEngine;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		public static void showAlert(string title, string message, string positiveButton)
		{
			Console.WriteLine("Alert: " + title + ": " + message + " [" + positiveButton + "]");
		}

		public static void showAlert(string title, string message, string positiveButton, string negativeButton)
		{
			Console.WriteLine("Alert: " + title + ": " + message + " [" + positiveButton + "] [" + negativeButton + "]");
		}

		public static void showWebView(string url) { Console.WriteLine("Web page: " + url); }
		public static void showProgressDialog(string title, string message) { Console.WriteLine("Progress: " + (string.IsNullOrEmpty(title) ? "" : title + ": ") + message); }
		public static void hideProgressDialog() { Console.WriteLine("Progress: hidden"); }
		public static void askForReviewNow(string title, string message, bool isCustomDialog) { Console.WriteLine("Review: " + title + ": " + message); }
		public static void promptForPictureFromAlbum(string name) { Console.WriteLine("Album chooser: " + name); }

		/// <summary>The image file as a texture, or null when there is no such file.</summary>
		public static Texture2D textureFromFileAtPath(string filePath)
		{
			if (!File.Exists(filePath)) return null;
			Texture2D tex = new Texture2D(1, 1);
			return tex.LoadImage(File.ReadAllBytes(filePath)) ? tex : null;
		}
	}

	public static class EtceteraAndroidManager
	{
		/// <summary>The path of the picture chosen in the album.</summary>
		public static event Action<string> albumChooserSucceededEvent;
		public static event Action albumChooserCancelledEvent;
		/// <summary>The text of the alert button pressed.</summary>
		public static event Action<string> alertButtonClickedEvent;

		// Stand-in extras: the start or a test raises each event as the phone would.
		public static void RaiseAlbumChooserSucceeded(string imagePath) { if (albumChooserSucceededEvent != null) albumChooserSucceededEvent(imagePath); }
		public static void RaiseAlbumChooserCancelled() { if (albumChooserCancelledEvent != null) albumChooserCancelledEvent(); }
		public static void RaiseAlertButtonClicked(string buttonText) { if (alertButtonClickedEvent != null) alertButtonClickedEvent(buttonText); }
	}

	/// <summary>Prime31's base for its demo scripts: a MonoBehaviour; its demo buttons are not used.</summary>
	public class MonoBehaviourGUI : MonoBehaviour { }
}
