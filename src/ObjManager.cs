/*
 * Collects every RoomObject in the scene at Start and counts them per areaNumber into
 * areaObjCount, an array of zoneCount entries. UpdateKeyStat recounts from the same list without
 * scanning the scene again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjManager : MonoBehaviour
{
    private static ObjManager _instance;
    public List<RoomObject> objList;
	public bool[] keySpawn;
	public int[] areaObjCount;
	public int zoneCount;

    public static ObjManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ObjManager>();
            }
            return _instance;
        }
    }

    void Start()
    {
        objList = new List<RoomObject>();
        objList.AddRange(FindObjectsOfType<RoomObject>());

        areaObjCount = new int[zoneCount];
        for (int i = 0; i < objList.Count; i++)
		{
            // areaNumber must lie between 0 and zoneCount - 1, or the increment throws.
            areaObjCount[objList[i].areaNumber]++;
		}
    }

    public void UpdateKeyStat()
    {
        areaObjCount = new int[zoneCount];
        for (int i = 0; i < objList.Count; i++)
        {
            areaObjCount[objList[i].areaNumber]++;
        }
    }
    void Update()
    {
    }
}
