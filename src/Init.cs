/*
 * Instantiates each prefab in initGroup once when the scene wakes.
 */
using UnityEngine;

public class Init : MonoBehaviour
{
    public GameObject[] initGroup;

    private void Awake()
    {
        for (int i = 0; i < initGroup.Length; i++)
            Instantiate(initGroup[i]);
    }
}
