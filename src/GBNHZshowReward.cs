/*
 * Fetches an incentivized ad on creation, then shows it once available or gives up after a short
 * wait. Either way it calls EndLoading on btn and destroys itself. The display listener pauses
 * game and audio while the ad shows and grants the reward when it hides.
 */
using UnityEngine;

public class GBNHZshowReward : MonoBehaviour {
	public GameObject btn;
	public int rewardType;

	private bool isPause;

	float t;
	float loadtime=3.5f;
	float updatetime=10000;

	void Awake(){
		loadtime=3.5f;
		updatetime=10000;

		ShowReward();
	}

	void GetReward(){
		if(rewardType==0){
		GameManager.Instance.AddMoney(5);
		GameManager.Instance.Save();
		LANRIDORFlurry.Instance.pSetEventStr("Reward shop reward Earned ");
		}else if(rewardType==1){

		}
	}

	// Use this for initialization
	void Start () {

		Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag) {
			if ( adState.Equals("show") ){
				PauseOn();
			}
			if ( adState.Equals("hide") ){
				PauseOff();
				GetReward();
			}
			if ( adState.Equals("click") ){
				
			}
			if ( adState.Equals("failed") ){
				
			}
			if ( adState.Equals("available") ){
				
			}
			if ( adState.Equals("fetch_failed") ){
				
			}
			if ( adState.Equals("audio_starting") ){
				
			}
			if ( adState.Equals("audio_finished") ){
				
			}
		};
		//Optional - set a listener
		Heyzap.HZIncentivizedAd.SetDisplayListener(listener);
	}

	void PauseOn(){
		// Remembers whether the game was already paused, so PauseOff puts timeScale back to 0
		// instead of 1.
		if(Time.timeScale==0){
			isPause=true;
		}

		Time.timeScale = 0.0f;
		AudioListener.volume = 0f;
	}
	void PauseOff(){
		Time.timeScale = 1.0f;
		if(isPause) {
			Time.timeScale=0f;
			isPause = false;
		}
		AudioListener.volume = 1f;
	}


	public void ShowReward(){
		t=loadtime;
		Heyzap.HZIncentivizedAd.Fetch();
	}
	
	void Update(){
		// Uses unscaled time so the countdown runs while paused. Starting from 3.5, polling begins
		// below 2, after 1.5 seconds, and it gives up below 0.
		t-=Time.unscaledDeltaTime;
		if(t<2){
			if(t<0) {
				btn.GetComponent<GBNHZbtnReward>().EndLoading();
				Destroy(gameObject);
			}
			if ( Heyzap.HZIncentivizedAd.IsAvailable() ) { 
				t=updatetime;
				Heyzap.HZIncentivizedAd.Show();
				btn.GetComponent<GBNHZbtnReward>().EndLoading();
				Destroy(gameObject);
			}
		}
	}
}
