using UnityEngine;

/// <summary>
/// Scene singleton found lazily through Instance. It holds the game's music and sound sources.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;
    public AudioSource sndTrack;
    public AudioSource sndFind;
    public AudioSource sndLose;
    public AudioSource sndWin;
    public AudioSource sndEmpty;
    public AudioSource sndKeyTag;
    public AudioSource sndStep;
    public AudioSource sndDoor;

    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SoundManager>();
            }
            return _instance;
        }
    }
}
