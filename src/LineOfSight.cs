using UnityEngine;

/// <summary>
/// The maniac's eyes: it sees an active object with a tag within viewDistance and within
/// viewAngle degrees of its forward, and shows alertObj while Alerted.
/// </summary>
public class LineOfSight : MonoBehaviour
{
    public enum Status
    {
        Idle,
        Alerted
    }

    public float viewDistance;
    public float viewAngle;
    public GameObject alertObj;
    public Status status;

    public bool SeeByTag(string tag)
    {
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag(tag))
        {
            Vector3 direction = obj.transform.position - transform.position;
            if (direction.magnitude <= viewDistance && Vector3.Angle(transform.forward, direction) <= viewAngle)
                return true;
        }
        return false;
    }

    public void SetStatus(Status s)
    {
        status = s;
        alertObj.SetActive(s == Status.Alerted);
    }
}
