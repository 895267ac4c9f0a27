/*
 * Scene-wide instance holding the KeyStatus integer array, found once through FindObjectOfType and
 * cached; its Start and Update do nothing.
 */
using UnityEngine;

public class MissionController : MonoBehaviour
{
    private static MissionController _instance;
    public int[] KeyStatus;
    public static MissionController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MissionController>();
            }
            return _instance;
        }
    }
    void Start()
    {
    }

    void Update()
    {
    }
}
