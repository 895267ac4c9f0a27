using UnityEngine;
using UnityEngine.UI;

public class TestAds : MonoBehaviour
{

	[System.Serializable]
	public class CharInfo
	{
		public string name;
		public int age;
		public float health;
	}

	// объект (ваш родительский объект, загрузочный экран например)
	[SerializeField]
	private GameObject loadingPanel;
	// текст о статусе операциии
	[SerializeField]
	private Text statusText;
	// текст чаров
	[SerializeField]
	private Text charText;
	// Use this for initialization
	void Start ()
	{
        // The panel stays up until OnLoad hides it, whatever the outcome.
        loadingPanel.SetActive (true);
        // подписываемся на событие готовности
		LANRIDORCloud.RegisterOnFinishCallback (OnLoad);
    }

	void OnDestroy ()
	{
        // отписываемся при удалении объекта
        LANRIDORCloud.UnregisterOnFinishCallback (OnLoad);
    }
	
	// Update is called once per frame
	void Update ()
	{
		// Refreshed every frame, so it tracks the loading state live.
		statusText.text = LANRIDORCloud.state.ToString ();
	}

    // метод вызывается после завершения загрузки
	void OnLoad (bool success)
	{
		if (success) {
			CharInfo[] chars = LANRIDORCloud.ReadSheet<CharInfo> ("characters");
			charText.text = string.Empty;
			for (int i = 0; i < chars.Length; i++) {
				// Each row reads "index - name (age) health", with health shown in red using rich
				// text.
				charText.text += i + " - " + chars [i].name + " (" + chars [i].age + ") <color=red>" + chars [i].health + "</color>\n";
			}
		} 
		else
		{
			charText.text = "Не удалось подключиться к облаку";
		}
		// Hidden on both success and failure.
		loadingPanel.SetActive (false);
	}

    // метод для кнопки
	public void UpdateData ()
	{
		LANRIDORCloud.Update ();
    }
}
