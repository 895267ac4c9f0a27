using UnityEngine;

public class Rotator : MonoBehaviour {

	public float speedMove;
	public float amplituda;

	public float speedRot;
	public Vector3 rotVector;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The offset is added each frame rather than set, so amplituda is a per-frame step, not a
		// total height.
		transform.position += amplituda*Vector3.up*Mathf.Sin(speedMove*Time.timeSinceLevelLoad);
		transform.Rotate (rotVector,speedRot*Time.deltaTime);
	}
}
