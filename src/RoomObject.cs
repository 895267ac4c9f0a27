/*
 * Makes a searchable room object. Its pointObj marker shows while the player is within distance.
 * Interact picks the contents, shows a bar and starts a timed search. When interactTime passes,
 * the reward applies, and the object leaves ObjManager's objList and is destroyed. Walking out of
 * range first cancels the search.
 */
using UnityEngine;
using System.Collections;

public class RoomObject : MonoBehaviour {

	public ObjType type;
	public int areaNumber;
	public GameObject pointObj;
    public float currentProgress;
    public float interactTime;
	private bool isInteract;
	public float distance;


	private Transform player;

    private Coroutine searchCoroutine;

	public void Interact(){
		if(!isInteract) {
			InitType();
	       	CanvasManager.Instance.DisplayBar(interactTime, interactTime);
			isInteract = true;
			searchCoroutine = StartCoroutine(DelayInterract());
		}
	}

	IEnumerator DelayInterract(){
		yield return new WaitForSeconds(interactTime);
        if(isInteract){
    		switch (type) {
    			case ObjType.empty:
    				break;
    			case ObjType.key:
    				ObjManager.Instance.keySpawn[areaNumber]=true;
    			break;
    			case ObjType.money:
    				GameManager.Instance.AddMoney(1);
    			break;
    		}
    		ObjManager.Instance.objList.Remove(this);
    		Destroy(this.gameObject);
    		CanvasManager.Instance.InteractWindow(type, areaNumber);
        }
	}

	public void InitType(){
		ObjManager.Instance.UpdateKeyStat();
		// Integer division sets the odds. Four objects in the area give a key chance of 25 in 100,
		// and only while no key has spawned there. Money needs a roll below 500/objList.Count, so
		// it is certain once 5 or fewer objects are listed.
		if (Random.Range(0,100)<(100/(ObjManager.Instance.areaObjCount[areaNumber]))
			&& ObjManager.Instance.keySpawn[areaNumber]==false)
			{ type = ObjType.key; }
		else if (Random.Range(0,100)<(500/ObjManager.Instance.objList.Count)) { type = ObjType.money; }
		else { type = ObjType.empty; }

	}

	void Start () {
		player = PlayerController.Instance.transform;
	}

	void Update () {
		if ((player.position-this.transform.position).magnitude<distance) {
			if (pointObj.activeSelf == false)
				pointObj.SetActive(true);
		} else {
			// Cancelling happens only on the frame the marker is hidden. That frame resets
			// isInteract, closes the bar and stops the pending search, so the reward is never
			// granted.
			if (pointObj.activeSelf == true) 
				{ pointObj.SetActive(false); 
				if(isInteract)
					{
					isInteract = false; 
					CanvasManager.Instance.CloseBar();
					StopCoroutine(searchCoroutine);
					}
				}
				
		}
	}
}
