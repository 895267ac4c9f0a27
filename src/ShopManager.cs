/*
 * Runs the skin shop. skins, costs, names and bonusTexts are parallel arrays indexed by
 * selectedSkins. Load must run first because it builds the ownership array from PlayerPrefs.
 * Selecting a skin activates only that model, fills the canvas texts and shows either the buy or
 * the select button depending on ownership. ExitShop glides the shop camera toward the player
 * camera, then starts the game.
 */
using UnityEngine;
using System.Collections;

public class ShopManager : MonoBehaviour
{
	private static ShopManager _instance;
	public GameObject[] skins;
	public float[] costs;
	public string[] names;
	public string[] bonusTexts;
	public Camera shopCamera;
	/// <summary>
	/// Holds one entry per skin, where 1 means owned and 0 not. Save writes each entry under the
	/// key Skins plus its index.
	/// </summary>
	private int[] skinStatus;
	public int selectedSkins;

	public static ShopManager Instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<ShopManager> ();
			return _instance;
		}
	}

	void Start ()
	{
	}

	void Update ()
	{

	}

	public void Load ()
	{
		skinStatus = new int[skins.Length];
		for (int i = 0; i < skinStatus.Length; i++) {
			skinStatus [i] = PlayerPrefs.GetInt ("Skins" + i, 0);
		}
		// Skin 0 counts as owned whatever was saved.
		skinStatus [0] = 1;
		selectedSkins = PlayerPrefs.GetInt ("SkinSelect", 0);
		SelectSkin (selectedSkins);
	}

	public void Save ()
	{
		for (int i = 0; i < skinStatus.Length; i++) {
			PlayerPrefs.SetInt ("Skins" + i, skinStatus [i]);
		}
		PlayerPrefs.SetInt ("SkinSelect", selectedSkins);
	}

	public void SelectSkin (int k)
	{
		for (int j = 0; j < skins.Length; j++) {
			skins [j].SetActive (false);
		}
		skins [k].SetActive (true);
		CanvasManager.Instance.bonusText.text = bonusTexts [k];
		CanvasManager.Instance.nameText.text = names [k];
		CanvasManager.Instance.costText.text = costs [k].ToString ();
		CheckSkin ();
	}

	public void CheckSkin ()
	{
		if (skinStatus [selectedSkins] == 1) {
			CanvasManager.Instance.buyBtn.SetActive (false);
			CanvasManager.Instance.SelectBtn.SetActive (true);
		} else {
			CanvasManager.Instance.buyBtn.SetActive (true);
			CanvasManager.Instance.SelectBtn.SetActive (false);
		}

	}

	public void ChangeSelected (int i)
	{
		// Wraps around both ways. With 3 skins, 2 plus 1 goes to 0, and 0 minus 1 goes to 2.
		selectedSkins = selectedSkins + i;
		if (selectedSkins >= skins.Length) {
			selectedSkins = 0;
		} else if (selectedSkins < 0) {
			selectedSkins = skins.Length - 1;
		}
		SelectSkin (selectedSkins);
	}

	public void BuySkin ()
	{
		// Without enough money nothing happens.
		if (GameManager.Instance.money >= costs [selectedSkins]) {
			GameManager.Instance.money -= costs [selectedSkins];
			skinStatus [selectedSkins] = 1;
			GameManager.Instance.Save ();
			CheckSkin ();
			LANRIDORFlurry.Instance.pSetEventKeyVal ("Buy Item", selectedSkins.ToString ());
			GBNHZshow.Instance.Show ("buyitem");
		}
	}

	public void ShopCamera ()
	{

	}

	public Coroutine cameraMove;

	public void ExitShop ()
	{
		cameraMove = StartCoroutine (CameraMove ());

	}

	IEnumerator CameraMove ()
	{
		// The loop stops as soon as either the position gap or the Euler angle gap drops to 0.1.
		// Each frame Lerp closes a deltaTime fraction of the remaining gap, so the camera slows as
		// it nears.
		while ((shopCamera.transform.position - PlayerController.Instance.cam.transform.position).magnitude > 0.1f
			&& (shopCamera.transform.rotation.eulerAngles - PlayerController.Instance.cam.transform.rotation.eulerAngles).magnitude > 0.1f) {
			shopCamera.transform.position = Vector3.Lerp (shopCamera.transform.position,
				PlayerController.Instance.cam.transform.position, Time.deltaTime);
			shopCamera.transform.rotation = Quaternion.Lerp (shopCamera.transform.rotation, 
				PlayerController.Instance.cam.transform.rotation, Time.deltaTime);
			yield return 0;
		}
		GameManager.Instance.StartGame ();
		StopCoroutine (cameraMove);
	}
}
