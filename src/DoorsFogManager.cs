/*
 * Keeps, for each room, its neighbouring rooms and whether the passage to each is open, and uses
 * that to show or hide room objects. Awake first replaces tagged door placeholders with door
 * prefabs. UpdateRoom shows the player's room plus only the neighbours whose passage is open, and
 * does nothing while the ebook is active. OnAll reveals every room.
 */
using UnityEngine;
using System;

[Serializable]
public struct DoorMatrix
{
    public int[] near;
    public bool[] nearStatus;

    public void Init()
    {
        // All entries start false, so every passage counts as closed until a door opens it.
        nearStatus = new bool[near.Length];
    }
}

public class DoorsFogManager : MonoBehaviour
{
    private static DoorsFogManager _instance;
    public bool[] doorsStatus;
    public GameObject[] rooms;
    public int currentPlayerRoom;
     public DoorMatrix[] doorMatrix;
    public GameObject lockDoor;
    public GameObject unlockDoor;
    public static DoorsFogManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<DoorsFogManager>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        ReplaceDoorPlaceholders();
    }

    void Start()
    {
        for (int i=0; i<doorMatrix.Length; i++)
        {
            // Runs after Awake, so nearStatus is null until this Start has run.
            doorMatrix[i].Init();
        }
    }

    public void ReplaceDoorPlaceholders()
    {
        GameObject[] placeholders = GameObject.FindGameObjectsWithTag("doorsObj");
        for (int i = 0; i < placeholders.Length; i++)
        {
            placeholders[i].GetComponent<MeshRenderer>().enabled = false;
            // The match is case-sensitive: a name containing "UnLock" gets the unlocked prefab,
            // and every other name gets the locked one.
            if (placeholders[i].name.Contains("UnLock"))
            {
                GameObject obj = Instantiate(unlockDoor,placeholders[i].transform);
                obj.transform.localPosition = Vector3.zero;
            }
            else
            {
                GameObject obj = Instantiate(lockDoor, placeholders[i].transform);
                obj.transform.localPosition = Vector3.zero;
            }
        }
    }

    public void UpdateRoom()
    {
        if (EbookControl.Instance.IsActive == false)
        {
            for (int i = 0; i < doorMatrix.Length; i++)
            {
                // rooms is indexed like doorMatrix, so it needs at least as many entries.
                rooms[i].SetActive(false);
            }

            for (int i = 0; i < doorMatrix[currentPlayerRoom].near.Length; i++)
            {
                // Example: current room 3 with near {2, 5} and status {true, false} leaves rooms 2
                // and 3 visible and 5 hidden.
                rooms[doorMatrix[currentPlayerRoom].near[i]].SetActive(doorMatrix[currentPlayerRoom].nearStatus[i]);

            }
            rooms[currentPlayerRoom].SetActive(true);
        }
    }

    public void OnAll()
    {
        for (int i = 0; i < doorMatrix.Length; i++)
        {
            rooms[i].SetActive(true);
        }
    }
}
