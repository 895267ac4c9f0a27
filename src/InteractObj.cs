/*
 * Handles a tap on a door: an unlocked door toggles open or shut, and a locked one opens after a
 * timed wait only if its key is found. Each unlock then checks every key and wins the level if all
 * are found.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InteractObj : MonoBehaviour
{

    public DoorObj door;
    public bool isInteract;

    public void Interact()
    {
        if (!door.isLock)
        {
            if (door.isOpen)
            {
                door.CloseDoor(true);
            }
            else
            {

                door.OpenDoor(true, 5);
            }
        }
        else
        {
            if (ObjManager.Instance.keySpawn[door.needKeyNumber])
            {
                isInteract = true;
                CanvasManager.Instance.DisplayBar(door.interactTime, door.interactTime);
                // Restarting the coroutine makes repeated taps reset the wait instead of stacking
                // unlocks.
                StopAllCoroutines();
                StartCoroutine( DelayInterract());
            }
            else
            {
                CanvasManager.Instance.NoKeyText();
            }
        }
    }

    public IEnumerator DelayInterract()
    {

        yield return new WaitForSeconds(door.interactTime);
        // Setting isInteract false during the wait cancels the unlock.
        if (isInteract)
        {
            door.OpenDoor(true, 5);
            door.isLock = false;
            door.SpawnIcon();
            bool allKeysFound =true;
            for (int i =0; i<ObjManager.Instance.keySpawn.Length;i++)
            {
                // Any false entry makes the result false: {true, false} gives no win.
                allKeysFound &= ObjManager.Instance.keySpawn[i];
            }
            if (allKeysFound) { GameManager.Instance.Win(); }
        }
    }

    // Update is called once per frame
    void Update()
    {
       
    }
}
