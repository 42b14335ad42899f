/*
 * Picks a platform-specific way to ask for an app review or open the store rating page. The base
 * class does nothing. NativePluginInstance returns the editor variant inside the editor and the
 * Android variant everywhere else, and callers then use the two virtual methods on the object it
 * returns.
 */
using EPPZ.Rate;
using System.Runtime.InteropServices;
using UnityEngine;

namespace EPPZ.Rate.Plugin
{
	public class Rate
	{
		public static Rate NativePluginInstance()
		{
			if (Application.isEditor)
				return new Rate_Editor();
			return new Rate_Android();
		}

		public virtual void RequestReviewIfAppropriate()
		{

		}

		public virtual void OpenAppStoreRatingPage()
		{

		}
	}

	public class Rate_Android : Rate
	{
		public override void RequestReviewIfAppropriate()
		{

		}

		public override void OpenAppStoreRatingPage()
		{
			// Always print out
			UnityEngine.Debug.Log("EPPZ.Rate.Plugin.Rate_Android.OpenAppStoreRatingPage()");
			// The {0} slot is filled with the result of EPPZ.Rate.Rate.Android_App_ID(), and the
			// URL is logged before it is opened.
			string url = "https://play.google.com/store/apps/details?id={0}";
			url = string.Format(url, global::EPPZ.Rate.Rate.Android_App_ID());
			UnityEngine.Debug.Log("Application.OpenURL(`" + url + "`)");
			Application.OpenURL(url);
		}
	}

	public class Rate_Editor : Rate
	{
		public override void RequestReviewIfAppropriate()
		{

		}

		public override void OpenAppStoreRatingPage()
		{
			// Always print out
			UnityEngine.Debug.Log("EPPZ.Rate.Plugin.Rate_Editor.OpenAppStoreRatingPage()");
			// Inside the editor the iOS store page is opened, built from iOS_App_ID() the same way
			// as the Android URL.
			string url = "https://itunes.apple.com/us/app/id{0}";
			url = string.Format(url, global::EPPZ.Rate.Rate.iOS_App_ID());
			UnityEngine.Debug.Log("Application.OpenURL(`" + url + "`)");
			Application.OpenURL(url);
		}
	}

	public class Rate_iOS : Rate
	{
		/// <summary>
		/// __Internal binds to a native function linked into the iOS player itself rather than to a
		/// separate library.
		/// </summary>
		[DllImport("__Internal")]
		private static extern void EPPZ_Rate_RequestReviewIfAppropriate();

		public override void RequestReviewIfAppropriate()
		{
			EPPZ_Rate_RequestReviewIfAppropriate();
		}

		public override void OpenAppStoreRatingPage()
		{
			// Always print out
			UnityEngine.Debug.Log("EPPZ.Rate.Plugin.Rate_iOS.OpenAppStoreRatingPage()");
		}
	}

}
