/*
 * Moves the player from joystick axes, plays step sounds, drives the animator from a state value
 * and routes screen taps to doors and room objects. Taps are read in Update; movement and
 * animation run in FixedUpdate, which then pins the height to the value recorded in Start.
 * Entering a room trigger updates DoorsFogManager's current room, and reaching the death state
 * calls GameManager.Lose once.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
public enum State
 {
   run,
   walk,
   sit,
   death,
   opendoor,
   hit
 }
 
public class PlayerController : MonoBehaviour
{
    private static PlayerController _instance;
    public Camera cam;
    public Joystick joy;

    private CharacterController controller;
    public Vector3 moveDirection;
    Quaternion playerRot;
    float joyXsin, joyYsin;
    int focusY;
    float yNormal;
    public float speed;
    bool isDeath;

    public GameObject blood;
    public Animator animator;
    public State currentState;

    public static PlayerController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PlayerController>();
            }

            return _instance;
        }
    }

    void Start()
    {
        controller = GetComponent<CharacterController>();
        yNormal = transform.position.y;
    }

    void Update()
    {
        TouchControl();
    }


    void FixedUpdate()
    {
        UpdateMove();
        StateControl();

        // Resetting y keeps the player at its starting height whatever Move did to it.
        transform.position = new Vector3(transform.position.x, yNormal, transform.position.z);
    }

    void StateControl()
    {
        animator.SetFloat("speed", speed);

        switch (currentState)
        {
            case State.run:
                // The trigger is set again on every physics step while the state stays run.
                animator.SetTrigger("Run");
                break;
            case State.walk:

                break;
            case State.sit:

                break;
            case State.death:
                // isDeath limits this branch to one pass, so Lose, the blood and the Die trigger
                // happen once although the state stays death.
                if (!isDeath)
                {
                    isDeath = true;
                    GetComponent<CharacterController>().enabled = false;
                    animator.SetTrigger("Die");
                    Instantiate(blood, transform.position, Quaternion.identity, transform);
                    GameManager.Instance.Lose();
                }
                break;
            case State.opendoor:
                animator.SetTrigger("OpenDoor");
                break;

        }
    }

    void UpdateMove()
    {
        if (Time.timeScale > 0)
        {
            // Move takes a displacement and no deltaTime is applied, so each physics step moves at
            // most 1/15 unit along each axis.
            moveDirection = new Vector3(CrossPlatformInputManager.GetAxis("Horizontal"), 0, CrossPlatformInputManager.GetAxis("Vertical")) / 15f;

            if (!SoundManager.Instance.sndStep.isPlaying) { SoundManager.Instance.sndStep.Play(); }
            // speed still holds the previous step's value here, so pitch and volume lag one step;
            // pitch runs from 1 at rest to 1.2 at full speed.
            SoundManager.Instance.sndStep.pitch = 1 + (speed / 5);
            SoundManager.Instance.sndStep.volume = speed > 0 ? 1 : 0;
            controller.Move(moveDirection);
            speed = 0;
            if (moveDirection != Vector3.zero)
            {
                // Movement uses only x and z, so speed comes from both. For example, a full
                // horizontal stick gives 1/15 ≈ 0.067, times 10 is 0.67, and Clamp01 keeps it
                // within 0..1.
                speed = Mathf.Clamp01(Mathf.Sqrt(moveDirection.x * moveDirection.x + moveDirection.z * 15f*( 15f * moveDirection.z)) * 10);
                // Only a nonzero direction turns the player, since LookRotation of a zero vector
                // gives no usable facing.
                transform.rotation = Quaternion.LookRotation(moveDirection);
            }
          
        }
        else if (SoundManager.Instance.sndStep.isPlaying)
        {
            SoundManager.Instance.sndStep.Stop();
        }
    }

    void TouchControl()
    {
        RaycastHit hit;
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            if (Physics.Raycast(ray, out hit))
                if (hit.transform.CompareTag("doorsObj"))
                {
                    if (hit.transform.GetComponent<InteractObj>())
                    {
                        InteractObj t = hit.transform.GetComponent<InteractObj>();
                        t.Interact();
                    }
                    else
                    {
                        // The hit object may be a child, so its parent's InteractObj is used when
                        // the hit object has none.
                        hit.transform.parent.GetComponent<InteractObj>().Interact();
                    }

                    // Fog is refreshed after every door tap, even when a locked door stayed shut.
                    DoorsFogManager.Instance.UpdateRoom();

                }

                else if (hit.transform.CompareTag("interactObj"))
                {
                    if (hit.transform.parent.GetComponent<RoomObject>())
                    {
                        RoomObject t = hit.transform.parent.GetComponent<RoomObject>();
                        t.Interact();
                    }
                }

        }

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("room"))
        {
            // The room trigger carries its number in SetNumber, which the fog update then uses.
            DoorsFogManager.Instance.currentPlayerRoom = other.GetComponent<SetNumber>().roomNumber;
            DoorsFogManager.Instance.UpdateRoom();

        }
    }

}
