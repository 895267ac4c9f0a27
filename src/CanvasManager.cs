/*
 * Drives the game's on-screen UI from one scene-wide instance: panel switching, a timed
 * interaction progress bar, fading info messages, key icons, money and timer labels, the ebook
 * camera screens and a looping loading bar. Update runs the per-frame parts: it rewrites money
 * labels, sweeps the loading bar, and, only while Time.timeScale is above zero, refreshes the
 * energy fills and counts the interaction bar down. Info messages run as a named Delay coroutine
 * that then starts a TextAnimator fade. Fades and key-icon animations store their coroutine
 * handles in animCoroutine, which Start creates, so those paths must not run before Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CanvasManager : MonoBehaviour
{
    /// <summary>
    /// Cached by Instance; FindObjectOfType fills it on first use and returns null if no
    /// CanvasManager is in the scene.
    /// </summary>
    private static CanvasManager _instance;
    [Header("GameUI")]
    public GameObject gameUI;
    public Image barInteract;
    public GameObject interactObj;
    public GameObject interactWindow;
    public Text interactText;
    public Image interactImage;
    public Sprite[] keySprites;
    public Text screenInfoText;
    public Image screenInfoPanel;
    public Text[] moneyText;
    public Image[] keysImage;
    public Sprite moneySprite;
    public Text timerText;
    public Image[] energyFill;
    [Header("LoseUI")]
    public GameObject loseUI;
    [Header("WinUI")]
    public GameObject winUI;
    [Header("PauseUI")]
    public GameObject PauseUI;
    [Header("menuUI")]
    public GameObject menuUI;
    [Header("LoadingUI")]
    public GameObject loadingUI;
    public Image fillBar;
    /// <summary>
    /// While true, Loading sweeps fillBar every frame; StopLoading clears it.
    /// </summary>
    public bool isLoading;
    [Header("EbookUI")]
    public GameObject ebookUI;
    public Sprite[] onCam;
    public Sprite[] offCam;
    public Image[] camImages;
    public GameObject mapObj;
    public GameObject camObj;
    public Image camImage;
    [Header("ShopUI")]
    public GameObject shopUI;
    public Text nameText;
    public Text bonusText;
    public Text costText;
    public GameObject buyBtn;
    public GameObject SelectBtn;
    [Header("Paremets")]
    float timer = 0;
    /// <summary>
    /// Full duration for the bar; fillAmount is timer / curValue.
    /// </summary>
    float curValue;

    List<Coroutine> animCoroutine;

    public static CanvasManager Instance	{ 
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<CanvasManager>();
			}
			return _instance;
		}
	}

	void Start()
    {
        animCoroutine = new List<Coroutine>();
        // StopLoading is registered once here and removes itself when it fires, so the finish
        // callback runs it once; OnDestroy removes it again in case it never fired.
        LANRIDORCloud.RegisterOnFinishCallback(StopLoading);
    }

    void Update()
    {
        ScoreTextUpdate();

        Loading();

        if (Time.timeScale > 0)
        {
            RefillEnergy();
            // Example: DisplayBar(2, 2) drains the bar from 1 to 0 over two seconds, then the else
            // branch hides interactObj on the next frame.
            if (timer > 0f)
            {

                timer -= Time.deltaTime;
                barInteract.fillAmount = timer / curValue;
            }
            else if (interactObj.activeSelf)
            {
                interactObj.SetActive(false);
            }
        }
    }

    public void StopLoading(bool success)
    {
        loadingUI.SetActive(false);

        isLoading = false;
        LANRIDORCloud.UnregisterOnFinishCallback(StopLoading);
    }

    public void Loading()
    {
        if (isLoading == true)
        {
            // Each frame moves 10–30% of the remaining gap towards 1, so the bar fills quickly and
            // then slows down.
            fillBar.fillAmount = Mathf.Lerp(fillBar.fillAmount, 1, Random.Range(0.1f, 0.3f));
            if (Mathf.Approximately(fillBar.fillAmount, 1))
                fillBar.fillAmount = 0f;
        }
    }

    public void DisplayBar(float value, float time)
    {
        // If value and time differ the bar starts part-full: value 4 with time 2 starts at 0.5.
        interactObj.SetActive(true);
        curValue = value;
        timer = time;
    }

    public void CloseBar()
    {
        // A negative timer makes the next Update with a running time scale hide the bar.
        timer = -1;
    }

    /// <summary>
    /// area indexes both keySprites and keysImage, so it must be valid in both arrays for key
    /// results; a type outside the switch opens the window with the previous text and image.
    /// </summary>
    public void InteractWindow(ObjType type, int area)
    {
        GameManager.Instance.SetTimeScale(0);
        interactWindow.SetActive(true);
        switch (type)
        {
            case ObjType.empty:
                SoundManager.Instance.sndEmpty.Play();
                interactText.text = "Empty!";
                // A clear colour hides the image, because an empty result has no sprite to show.
                interactImage.color = Color.clear;
                break;
            case ObjType.key:
                SoundManager.Instance.sndKeyTag.Play();
                interactText.text = "The Key!";
                interactImage.color = Color.white;
                interactImage.sprite = keySprites[area];
                KeyIconUpdate(area);
                break;
            case ObjType.money:
                SoundManager.Instance.sndKeyTag.Play();
                interactText.text = "The Tag!";
                interactImage.color = Color.white;
                interactImage.sprite = moneySprite;
                break;
        }
    }

    public void NoKeyText()
    {
        screenInfoText.color = Color.white;
        screenInfoPanel.color = Color.white;
        screenInfoText.text = "Locked, find the Key";
        screenInfoText.resizeTextForBestFit = false;
        // Stopping the pending Delay and fade by name restarts the countdown, so a new message
        // gets its full display time before it fades.
        StopCoroutine("Delay");
        StopCoroutine("TextAnimator");
        StartCoroutine("Delay", 2);
    }
    public void TutorText()
    {
        screenInfoText.color = Color.white;
        screenInfoPanel.color = Color.white;
        screenInfoText.text = "You've find yourself in the house of horrific murderer Search for keys, hide from maniac and find the way out";
        screenInfoText.resizeTextForBestFit = true;
        StopCoroutine("Delay");
        StopCoroutine("TextAnimator");
        StartCoroutine("Delay", 6);
    }

    public IEnumerator Delay(int time)
    {
        yield return new WaitForSeconds(time);
        // animCoroutine.Count is read before Add, so the index passed in is the slot the handle
        // lands in: with 2 entries, the fade gets index 2 and is stored at slot 2.
        animCoroutine.Add(StartCoroutine("TextAnimator", animCoroutine.Count));
        StopCoroutine("Delay");
    }

    public IEnumerator TextAnimator(int index)
    {
        // Lerping by deltaTime shrinks alpha gradually; the loop stops at 0.2 and snaps to clear
        // below, because the lerp only approaches zero.
        while (screenInfoText.color.a > 0.2)
        {
            screenInfoText.color = Color.Lerp(screenInfoText.color, Color.clear, Time.deltaTime);
            screenInfoPanel.color = Color.Lerp(screenInfoPanel.color, Color.clear, Time.deltaTime * 2);
            yield return 0;
        }

        screenInfoText.color = Color.clear;
        screenInfoPanel.color = Color.clear;

        StopCoroutine(animCoroutine[index]);
        // The slot is cleared, not removed, so the indices held by later coroutines stay valid.
        animCoroutine[index] = null;
    }

    public void SelectGameStage(int i)
    {
        // 0 shows the menu, 1 the shop and 2 the game UI; any other value leaves all three panels
        // as they are.
        switch (i)
        {
            case 0:
                menuUI.SetActive(true);
                gameUI.SetActive(false);
                shopUI.SetActive(false);
                break;
            case 1:
                menuUI.SetActive(false);
                gameUI.SetActive(false);
                shopUI.SetActive(true);
                break;
            case 2:
                menuUI.SetActive(false);
                gameUI.SetActive(true);
                shopUI.SetActive(false);
                break;
        }
    }

    public void CloseInteractWindow()
    {
        GameManager.Instance.SetTimeScale(1);
        interactWindow.SetActive(false);
    }

    public void LoseScreen(bool on)
    {
        loseUI.SetActive(on);
    }

    public void WinScreen(bool on)
    {
        winUI.SetActive(on);
    }

    public void GameScreen(bool on)
    {
        gameUI.SetActive(on);
    }
    public void PauseScreen(bool on)
    {
        // Pausing swaps the music track for sndFind and resuming swaps back; the game UI is always
        // set to the opposite of the pause panel.
        if (on)
        {
            GBNHZshow.Instance.Show("pause");
            SoundManager.Instance.sndTrack.Stop();
            SoundManager.Instance.sndFind.Play();
        }
        else
        {
            SoundManager.Instance.sndTrack.Play();
            SoundManager.Instance.sndFind.Stop();
        }
        PauseUI.SetActive(on);
        GameScreen(!on);
    }

    public void ScoreTextUpdate()
    {
        foreach (Text t in moneyText)
        {
            t.text = GameManager.Instance.money.ToString();
        }
    }

    public void KeyIconUpdate(int i)
    {
        // The handle goes into animCoroutine at index Count, matching the index KeyAnim receives.
        animCoroutine.Add(StartCoroutine(KeyAnim(i, animCoroutine.Count)));
    }

    IEnumerator KeyAnim(int i, int index)
    {
        // Fades the key icon up to white; it stops at alpha 0.99 because the lerp only approaches
        // 1.
        while (keysImage[i].color.a < 0.99)
        {
            keysImage[i].color = Color.Lerp(keysImage[i].color, Color.white, Time.deltaTime);
            yield return 0;
        }
        StopCoroutine(animCoroutine[index]);
    }

    public void DisplayTimer(float t)
    {
        // Minutes and seconds are floored and zero-padded: t = 125.7 gives "02:05".
        timerText.text = string.Format("{0:00}:{1:00}", Mathf.FloorToInt(t / 60), Mathf.FloorToInt(t % 60));
    }

    #region ebook opeartions

    public void TurnEbook(bool on)
    {
        gameUI.SetActive(!on);
        ebookUI.SetActive(on);
    }

    public void CameraClick(int k)
    {
        // Every button is reset to its onCam sprite, then only the chosen one gets offCam, so
        // onCam and offCam need at least as many entries as camImages.
        for (int i = 0; i < camImages.Length; i++)
            camImages[i].sprite = onCam[i];

        camImages[k].sprite = offCam[k];
        camObj.SetActive(true);
        mapObj.SetActive(false);
        camImage.sprite = onCam[k];
        // The ebook side makes the chosen camera live, or closes the ebook if energy is too low.
        EbookControl.Instance.SetCam(k);
    }

    public void BackToMap()
    {
        camObj.SetActive(false);
        mapObj.SetActive(true);

    }

    public void RefillEnergy()
    {
        for (int i = 0; i < energyFill.Length; i++)
            energyFill[i].fillAmount = Mathf.Clamp01(EbookControl.Instance.energy / 100);
    }
    #endregion
    public void OnDestroy()
    {
        LANRIDORCloud.UnregisterOnFinishCallback(StopLoading);
    }
}
