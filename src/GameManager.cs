/*
 * Holds money, the loss count and the current stage, and moves the game between stages. To change
 * stage with a fresh scene, a method writes the stage number to PlayerPrefs and reloads the scene.
 * The new instance reads it back in Load, called from Start, and applies it in SelectGameStage,
 * which sets music, time scale and cameras and informs CanvasManager. Money and the loss count are
 * saved on quit and on destroy, which every reload triggers.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    private static GameManager _instance;
    [Header("Parametrs")]
    public float money;
    public int stages;
    public float timer;
    public int losecount;
    public int pausecount;

    public static GameManager Instance
    {
        get
        {
            // Unity's null check is also true for a destroyed object, so after a reload the stale
            // reference is replaced by the new scene's manager.
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
            }

            return _instance;
        }
    }


    void Start()
    {
        Load();
    }

    private void Update()
    {
        Timer();
    }

    public void SetTimeScale(int i)
    {
        Time.timeScale = i;
    }

    public void AddMoney(int value)
    {
        money += value;
    }

    public IEnumerator DelayLose()
    {
        // WaitForSeconds counts scaled time, so the two seconds pass while the game still runs,
        // before the pause on the next line.
        yield return new WaitForSeconds(2f);
        SetTimeScale(0);
        losecount++;

        // losecount survives reloads through Save and Load, so the first loss (0 to 1) skips Show
        // and each later one (2, 3, ...) calls it.
        if (losecount > 1)
        {
            GBNHZshow.Instance.Show("lose");
        }

        CanvasManager.Instance.LoseScreen(true);
        CanvasManager.Instance.GameScreen(false);
    }

    public void Lose()
    {
        SoundManager.Instance.sndTrack.Stop();
        SoundManager.Instance.sndFind.Stop();
        SoundManager.Instance.sndLose.Play();


        LANRIDORFlurry.Instance.pSetEventStr("Lose Level");
        StartCoroutine(DelayLose());
    }

    public void LoadMenu()
    {
        PlayerPrefs.SetInt("stages", 0);

        EndGame();
    }

    public void Replay()
    {
        PlayerPrefs.SetInt("stages", 2);
        LANRIDORFlurry.Instance.pSetEventStr("Replay Level");

        EndGame();
    }

    public void LoadShop()
    {
        PlayerPrefs.SetInt("stages", 1);
        EndGame();
    }

    public void EndGame()
    {
        // Reloads the current scene; the old manager saves in OnDestroy and the new one restores
        // its state in Start.
        Application.LoadLevel(Application.loadedLevel);
    }


    public void Save()
    {
        PlayerPrefs.SetInt("Losecount", losecount);
        // Money is a float but is stored as an int, so fractions are dropped: 12.7 is saved as 12.
        PlayerPrefs.SetInt("Money", (int)money);
        ShopManager.Instance.Save();
    }

    public void Load()
    {
        money = PlayerPrefs.GetInt("Money", 0);
        losecount = PlayerPrefs.GetInt("Losecount", 0);
        // Save never writes the stage; this reads the value LoadMenu, LoadShop or Replay stored
        // just before the reload.
        stages = PlayerPrefs.GetInt("stages", 0);
        ShopManager.Instance.Load();
        SelectGameStage();
    }


    public void SetStage(int i)
    {
        stages = i;
        SelectGameStage();
    }

    public void StartGame()
    {
        SoundManager.Instance.sndTrack.Play();
        SoundManager.Instance.sndFind.Stop();

        ShopManager.Instance.shopCamera.gameObject.SetActive(false);
        PlayerController.Instance.cam.gameObject.SetActive(true);

        // The selected skin's animator becomes the one PlayerController drives, so animation
        // follows the skin chosen in the shop.
        PlayerController.Instance.animator = ShopManager.Instance.skins[ShopManager.Instance.selectedSkins].GetComponent<Animator>();

        CanvasManager.Instance.TutorText();
    }

    public void Timer()
    {
        if (Time.timeScale > 0 && stages == 2)
        {
            // Advances only in stage 2 while time runs, so pauses and the other stages leave it
            // unchanged.
            timer += Time.deltaTime;
            CanvasManager.Instance.DisplayTimer(timer);
        }
    }



    public void SelectGameStage()
    {
        switch (stages)
        {
            case 0:
                SoundManager.Instance.sndTrack.Stop();
                SoundManager.Instance.sndFind.Play();
                SetTimeScale(0);
                PlayerController.Instance.cam.gameObject.SetActive(false);
                break;
            case 1:
                SoundManager.Instance.sndTrack.Stop();
                SoundManager.Instance.sndFind.Play();
                PlayerController.Instance.cam.gameObject.SetActive(false);
                break;
            case 2:
                // StartGame runs only when ShopManager.cameraMove is null.
                if (ShopManager.Instance.cameraMove == null)
                {
                    StartGame();
                }
                SetTimeScale(1);
                break;
        }

        CanvasManager.Instance.SelectGameStage(stages);

    }

    public void Win()
    {
        LANRIDORFlurry.Instance.pSetEventStr("Win Level");
        SoundManager.Instance.sndTrack.Stop();
        SoundManager.Instance.sndFind.Stop();
        SoundManager.Instance.sndWin.Play();
        SetTimeScale(0);
        CanvasManager.Instance.WinScreen(true);
        CanvasManager.Instance.GameScreen(false);
        GBNHZshow.Instance.Show("win");
    }


    public void OffEbook()
    {
        EbookControl.Instance.IsActive = false;
        CanvasManager.Instance.TurnEbook(false);
        PlayerController.Instance.cam.gameObject.SetActive(true);
        DoorsFogManager.Instance.UpdateRoom();

    }

    public void OnEbook()
    {
        CanvasManager.Instance.BackToMap();
        EbookControl.Instance.IsActive = true;
        EbookControl.Instance.SetTime();
        CanvasManager.Instance.TurnEbook(true);
    }


    void OnApplicationQuit()
    {
        Instance.Save();
        // Resets the stage after saving, so the next launch starts in stage 0.
        PlayerPrefs.SetInt("stages", 0);
    }

    void OnDestroy()
    {
        Instance.Save();
    }
}
