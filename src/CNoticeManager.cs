using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Downloads the notice banners once. loadingProcess is -1 before, the number of images still
/// loading while they load, and 0 when done (at once when the list can't be read).
/// </summary>
public class CNoticeManager : MonoBehaviour {
	public static int loadingProcess = -1;
	public static List<Texture2D> texList = new List<Texture2D>();
	public string noticeUrl;
	private bool isShown = false;

	void Show(bool isShow) {
		if (isShown) return;
		isShown = true;
		StartCoroutine("Load_co");
	}

	IEnumerator Load_co() {
		WWW www = new WWW(noticeUrl);
		yield return www;

		if (!string.IsNullOrEmpty(www.error)) {
			loadingProcess = 0;
			yield break;
		}

		string[] urls = www.text.Split(new char[] {'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);
		loadingProcess = urls.Length;
		for (int i = 0; i < urls.Length; i++) {
			WWW img = new WWW(urls[i].Trim());
			yield return img;

			if (string.IsNullOrEmpty(img.error)) {
				texList.Add(img.texture);
			}
			loadingProcess--;
		}
	}
}
