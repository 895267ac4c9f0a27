/*
 * Each LateUpdate places this object at the target's position shifted by (-height, distance,
 * widht), after the target has moved that frame.
 */
using UnityEngine;

public class FollowIzometr : MonoBehaviour
{
    public  Transform transformtomove;

	public Vector3 follow;

	private Transform otkl;

	public float height;


	public float distance;

	public float widht;

    void Start()
    {
        otkl = transform;
    }

	void LateUpdate ()
    {
        follow = transformtomove.position;
		follow += new Vector3(-height,distance,widht);
		transform.position = follow;

	}
}
