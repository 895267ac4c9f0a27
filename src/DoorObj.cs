/*
 * Controls one door between rooms room1 and room2. Each frame it shows the locked or open
 * interaction icon while the player is within distance and hides both beyond it. An open door
 * counts down timer and then closes itself. When the player opens or closes the door, the matching
 * nearStatus entries in DoorsFogManager's matrix are set for both rooms, and only closing calls
 * UpdateRoom to refresh which rooms are visible.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class DoorObj : MonoBehaviour
{
    public int room1;
    public int room2;
    public Animator animator;
    public GameObject[] roomsFog;
    public bool isLock;
    public bool isOpen;
    public float interactTime;
    public Transform player;
    public int needKeyNumber;
    public GameObject openObj;
    public GameObject closeObj;
    public List<Transform> currentOpenObj;
    public float distance;
    /// <summary>
    /// Records who last opened the door, so the automatic close passes the same flag and undoes a
    /// player-opened link.
    /// </summary>
    private bool isPlayer;
    [SerializeField]
    private float timer;
    void Start()
    {
        // Both icon objects get a link back to this door, so their InteractObj components can
        // reach it.
        openObj.GetComponent<InteractObj>().door = this;
        closeObj.GetComponent<InteractObj>().door = this;
        player = PlayerController.Instance.transform;
        Init();
    }

    void Update()
    {
        // SpawnIcon runs every frame while the player is in range, so a change to isLock switches
        // the icon on the next frame.
        if ((player.position - transform.position).magnitude < distance)
            SpawnIcon();
        else
            DeSpawnIcon();

        if (isOpen)
        {
            if (timer > 0)
                timer -= Time.deltaTime;
            else
                CloseDoor(isPlayer);
        }
    }

    void Init()
    {
        SpawnIcon();
    }

    public void DeSpawnIcon()
    {
        closeObj.SetActive(false);
        openObj.SetActive(false);

        // Only InteractObj components under closeObj are checked; any mid-interaction one is
        // cleared and the shared progress bar closed, so leaving the door's range cancels a held
        // interaction.
        foreach (var t in closeObj.GetComponentsInChildren<InteractObj>())
        {
            if (t.isInteract == true)
            {
                t.isInteract = false;
                CanvasManager.Instance.CloseBar();
                StopCoroutine(t.DelayInterract());
            }
        }
    }

    public void SpawnIcon()
    {
        // A locked door shows only closeObj and an unlocked one only openObj, so exactly one icon
        // is active.
        if (isLock)
        {
            closeObj.SetActive(true);
            openObj.SetActive(false);
        }
        else
        {
            closeObj.SetActive(false);
            openObj.SetActive(true);
        }

    }

    public void OpenDoor(bool byPlayer, int t)
    {
        isPlayer = byPlayer;
        // The sound only plays when the player is within distance, so doors opened elsewhere stay
        // silent.
        if ((player.position - transform.position).magnitude < distance)
            SoundManager.Instance.sndDoor.Play();    
        timer = t;
        animator.SetTrigger("Open");
        // Clearing the pending Close trigger keeps a queued close from firing right after the open
        // animation.
        animator.ResetTrigger("Close");
        isOpen = true;

        if (byPlayer)
        {
            // Sets the entry for room2 in room1's neighbour list, then the mirror entry for room1
            // in room2's list; a room not listed leaves its side unchanged.
            for (int i = 0; i < DoorsFogManager.Instance.doorMatrix[room1].near.Length; i++)
            {
                if (room2 == DoorsFogManager.Instance.doorMatrix[room1].near[i])
                {
                    DoorsFogManager.Instance.doorMatrix[room1].nearStatus[i] = true;
                }
            }

            for (int i = 0; i < DoorsFogManager.Instance.doorMatrix[room2].near.Length; i++)
            {

                if (room1 == DoorsFogManager.Instance.doorMatrix[room2].near[i])
                {

                    DoorsFogManager.Instance.doorMatrix[room2].nearStatus[i] = true;
                }
            }
        }
    }
    public void CloseDoor(bool byPlayer)
    {
        isPlayer = byPlayer;
        animator.ResetTrigger("Open");
        animator.SetTrigger("Close");

        if ((player.position - transform.position).magnitude<distance)
            SoundManager.Instance.sndDoor.Play();

        if (byPlayer)
        {
            for (int i = 0; i < DoorsFogManager.Instance.doorMatrix[room1].near.Length; i++)
            {
                if (room2 == DoorsFogManager.Instance.doorMatrix[room1].near[i])
                {
                    DoorsFogManager.Instance.doorMatrix[room1].nearStatus[i] = false;
                }
            }

            for (int i = 0; i < DoorsFogManager.Instance.doorMatrix[room2].near.Length; i++)
            {

                if (room1 == DoorsFogManager.Instance.doorMatrix[room2].near[i])
                {

                    DoorsFogManager.Instance.doorMatrix[room2].nearStatus[i] = false;
                }
            }
            // Only a player close redraws the rooms; opening just marks the link, and the change
            // shows on the next UpdateRoom.
            DoorsFogManager.Instance.UpdateRoom();
        }
        isOpen = false;
    }
}
