/*
 * A button that opens a YouTube channel page; each LANRIDORCloud finish callback shows or hides it
 * by GBNHZinit.IsYoutubeEnabled(), ignoring success.
 */
using UnityEngine;

public class ButtonYouTube : MonoBehaviour {
	// Use this for initialization
	void Start () {
		LANRIDORCloud.RegisterOnFinishCallback(AdsLoaded);
	}
	
	void OnDestroy(){
		LANRIDORCloud.UnregisterOnFinishCallback(AdsLoaded);
	}
	
	void AdsLoaded(bool success){
		gameObject.SetActive(GBNHZinit.IsYoutubeEnabled());
	}

	public void OpenUrlYouTube(){
	Application.OpenURL("https://www.youtube.com/channel/CHANNEL_ID?sub_confirmation=1");
	}
}
