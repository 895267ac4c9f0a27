using UnityEngine;

/// <summary>
/// The rewarded-ad button. A click shows it loading and creates the reward object, which fetches
/// and shows the ad and calls EndLoading when its attempt ends.
/// </summary>
public class GBNHZbtnReward : MonoBehaviour {
	public GameObject rewardPrefab;
	public GameObject loadingObj;

	public void OnClick(){
		loadingObj.SetActive(true);
		GameObject reward = Instantiate(rewardPrefab);
		reward.GetComponent<GBNHZshowReward>().btn = gameObject;
	}

	public void EndLoading(){
		loadingObj.SetActive(false);
	}
}
