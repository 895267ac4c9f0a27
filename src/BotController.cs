/*
 * Drives a NavMesh enemy that patrols waypoint zones and chases the player when near or seen.
 * Start enables a random body model, takes its Animator and heads for a random waypoint. Each
 * unpaused frame, Update runs MoveControl to pick targets, then sets animation and agent speed
 * from LineOfSight. StateControl turns currentState into animator triggers.
 */
using UnityEngine;
using UnityEngine.AI;

public class BotController : MonoBehaviour {
	
	
	 public Animator animator;
	 [HideInInspector] public NavMeshAgent agent;
	 public float speed;


	public int curZone;
	public float needPointCount;
	public float curPointCount;
	public Transform[] wpZones;
	/// <summary>
	/// Filled by GetComponentsInChildren, whose index 0 is the zone's own transform, so random
	/// picks start at 1.
	/// </summary>
	public Transform[] curWP;
	public Transform target;

	public LineOfSight lineOfSight;
	public State currentState;

	public float killRadius;
	public float searchRadius;

	public GameObject[] person;

	void Start() {
		int rand=Random.Range(0,person.Length);
		person[rand].SetActive(true);
		animator =person[rand].GetComponent<Animator> ();
		currentState = State.run;
		agent = GetComponent<NavMeshAgent>();
		StateControl ();

		changeZone ();
		target = curWP[Random.Range (1, curWP.Length)];
		agent.SetDestination(target.position); 
	}
	protected bool pathComplete()
	{
		if (Vector3.Distance(agent.destination, agent.transform.position) <= agent.stoppingDistance)
		{
			if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f)
			{
				return true;
			}
		}
		return false;
	}
	
	public void MoveControl(){
		if(Time.deltaTime>0){
		if(currentState==State.run){
		// Gives up the chase once the player is more than 15 units away and returns to a random
		// waypoint.
		if(target==PlayerController.Instance.transform&&Vector3.Distance(transform.position,PlayerController.Instance.transform.position)>15){
			target = curWP[Random.Range (1, curWP.Length)];
			agent.SetDestination(target.position); 
			return;
			}


		if(target!=PlayerController.Instance.transform){
			if(Vector3.Distance(transform.position,PlayerController.Instance.transform.position)<searchRadius){
				target = PlayerController.Instance.transform;
				agent.SetDestination(target.position); 
				return;
			}


		// After needPointCount arrivals within 1 unit, the zone may change; for example, with 3,
		// every third arrival rolls for a new zone.
		if(agent.remainingDistance <1){
			curPointCount++;

			if(curPointCount>=needPointCount){
				curPointCount=0;
				int rand=Random.Range(0,100);

				// Rolls of 0..64 out of 0..99, a 65% chance, advance the zone. At the last zone it
				// wraps to 0 and reverses wpZones through SwapWP. Other rolls step back, never
				// below 0.
				if(rand<65){
					if(curZone<wpZones.Length-1){curZone++;}else {curZone=0;SwapWP();}
					// change zone next
				}
				else{
					if(curZone>0){curZone--;}
				}


			}
			try{
			changeZone();}
			catch{}



			target = curWP[Random.Range (1, curWP.Length)];
			agent.SetDestination(target.position); 
			return;
		}
		}
		else{
			GameManager.Instance.OffEbook();
			// Outside the run state the bot keeps chasing target and switches to hit once it is
			// within killRadius on a path.
			if( agent.remainingDistance < killRadius && agent.hasPath){
			
				currentState=State.hit;
				StateControl();
				
			}
			agent.SetDestination(target.position);
		}
	}
	}
	}
void changeZone(){
	curWP = wpZones[curZone].gameObject.GetComponentsInChildren<Transform>(); 
}
void StateControl(){
	animator.SetFloat ("speed", speed);
	switch(currentState){
	case State.run:
		break;
	case State.walk:
		break;
	case State.sit:
		break;
	case State.death:
		animator.SetTrigger("Die");
		break;
	case State.opendoor:
		animator.SetTrigger("OpenDoor");
			break;
case State.hit:
		animator.SetTrigger("Hit");
		// Leaves hit for walk straight away and sets the player's state to death.
		currentState=State.walk;
		PlayerController.Instance.currentState=State.death;
		break;
	default:
		break;
	}
}

void SwapWP(){
		Transform[] swaped=new Transform[wpZones.Length];
		for(int i=0;i<swaped.Length;i++){
			swaped[i]=wpZones[wpZones.Length-i-1];
		}
		wpZones=swaped;
	}

void Update(){

		if(Time.timeScale>0){
		MoveControl();
		
		if(currentState!=State.hit){
		if(lineOfSight.SeeByTag("Player"))
		{
			lineOfSight.SetStatus(LineOfSight.Status.Alerted);
			target =PlayerController.Instance.transform;
			// Seeing the player gives animation speed 1 and agent speed 2; otherwise they are 0.1
			// and 1.
			speed=1f;
			agent.speed=2f;
			GameManager.Instance.OffEbook();
			StateControl();
		}
		else
		{
			speed=0.1f;
			agent.speed=1;
			StateControl();
			lineOfSight.SetStatus(LineOfSight.Status.Idle);
		}
		}}

	}

	 void OnTriggerEnter(Collider other){
		if(other.gameObject.CompareTag("room")){
			// Climbs two parents from the room trigger and opens the DoorObj found below that
			// ancestor.
			DoorObj d=other.gameObject.transform.parent.parent.GetComponentInChildren<DoorObj>();
			d.OpenDoor(false,1);
		}
	}


}
