/*
 * Handles the ebook camera view's energy and time limit. While Time.timeScale is above zero,
 * energy rises by one every two seconds up to 100. While IsActive is true, a countdown from
 * timerDelay calls GameManager.OffEbook when it reaches zero. SetCam reveals all rooms, restarts
 * the countdown, and switches to camera k only if energy can pay costClick.
 */
using UnityEngine;

public class EbookControl : MonoBehaviour
{
    private static EbookControl _instance;
    public GameObject[] cameras;
    public int currentCam;
    public float energy;
    public float costClick;
    float timer;
    float energyTimer;
    public float timerDelay;
    public bool IsActive = false;
    public static EbookControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<EbookControl>();
            }
            return _instance;
        }
    }

    void Start()
    {
    }

    void Update()
    {
        if (Time.timeScale >0)
        {
            energyTimer += Time.deltaTime;

            if (energyTimer >= 2)
            {
                energyTimer = 0;
                if (energy < 100)
                    energy++;
            }

            if (IsActive)
            {
                // The countdown keeps falling, and OffEbook is called on every frame where it is
                // zero or below while IsActive stays true.
                timer -= Time.deltaTime;
                if (timer <= 0)
                {
                    GameManager.Instance.OffEbook();
                }
            }
        }
    }

    public void SetTime()
    {
        timer = timerDelay;
    }
    public void SetCam(int k)
    {
        DoorsFogManager.Instance.OnAll();
        SetTime();
        for (int i = 0; i < cameras.Length; i++)
            cameras[i].SetActive(false);
        // Strictly greater than: with energy 10 and costClick 10 the ebook closes instead of
        // opening the camera.
        if (energy > costClick)
        {
            cameras[k].SetActive(true);
            PlayerController.Instance.cam.gameObject.SetActive(false);
            energy -= costClick;
            IsActive = true;
        }
        else
        {
            GameManager.Instance.OffEbook();
        }
    }
}
