/*
 * Drives one bot car over the NavMesh. Start resets the NavMeshAgent and sets its speed,
 * acceleration and arrival distance by BotType. Update throttles steering to about every 0.2 s
 * through next_wp. A police car heads for the criminal held by PoliceMissionGenerator. Other cars
 * hop at random along the waypoint graph and slow down in brake zones. Trigger hits lower health.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
	public enum BotType : int { Civil = 0, Criminal = 1, Police = 2};

	public Transform current_wp;
	public bool inBrakeZone = false;
	private Transform tr;
	public BotType botType = BotType.Civil; 
	public NavMeshAgent agent;
	public int i;
	public float speedRotation;
	public GameObject car;
	public Vector3 target;
	public Vector3 target2;
	public int health;
	private float distance;
	private Vector3 direction;
	private Control control;
	public bool cop;
	public AudioSource migalka_sound;
	public GameObject migalka_red;
	public GameObject migalka_blue;
	private int migalka_t;
	private bool oneshot;
	public Control cc;
	public GameObject prefab;
	public bool spawncop;
	public float tt;

    private float ChaseTimer;

    public float meleeRange = 3;
    public float rotationSpeed = 10f;
    public float speedMove = 0.1f;
    float lifeDistance = 40;
    /// <summary>
    /// Arrival distances, indexed in BotType order: Civil 4, Criminal 8, Police 6.
    /// </summary>
    float[] RDLs = { 4f, 8f, 6f };
    /// <summary>
    /// A non-police car picks its next waypoint once the agent's remaining distance falls below
    /// this value. Start sets it from RDLs.
    /// </summary>
    float RemainingDistanceLimit;
    // Use this for initialization
    void Start()
    {

        // A car placed with no waypoint starts from a random one in PoliceMissionGenerator's list.
        if (current_wp == null)
        {
            current_wp = PoliceMissionGenerator.instance.wp[Random.Range(0, PoliceMissionGenerator.instance.wp.Length)].transform;
        }
        
        
		control = cc;
		agent = GetComponent<NavMeshAgent>();
        agent.enabled = false;
        agent.enabled = true;
        agent.updateRotation = true;
        tr = transform;

		// An area mask of 0 lets the agent walk no NavMesh area, so the car is removed. Destroy is
		// deferred, so the rest of Start still runs this frame.
		if (agent.areaMask == 0)
		{
			Destroy (gameObject);
		}
        // These speeds don't all last: next_wp overwrites the police speed with 9 and the civil
        // speed with 4 or 8 on every tick. Only Criminal keeps its 20.
        if (botType == BotType.Civil)
        {
            RemainingDistanceLimit = RDLs[0];
            agent.acceleration = 40f;
        } else if (botType == BotType.Criminal)
        {
            RemainingDistanceLimit = RDLs[1];
            agent.acceleration = 80f;
            agent.angularSpeed = 200f;
            agent.speed = 20;
            
        } else if (botType==BotType.Police)
        {
            RemainingDistanceLimit = RDLs[2];
            agent.acceleration = 100f;
            agent.angularSpeed = 180f;
            agent.speed = 14;
        }
    }

    void OnTriggerEnter(Collider other)
	{
		
		// Objects named "collider" cost 3 health and objects tagged "car" cost 60. Health isn't
		// checked in this class.
		if (other.name == "collider")
		{
			health = health - 3;

		}
		if (other.tag =="car")
		{
			health = health - 60;
			// The other car must carry a Rigidbody, or the velocity read fails. Its velocity is
			// subtracted from the agent's, slowing a car that is struck from behind.
			agent.velocity = agent.velocity - other.transform.GetComponent<Rigidbody> ().velocity;

		}
		if (other.name == "FPSController")
		{
		}
	}


    /// <summary>
    /// Scans every WP-tagged object for the nearest one. The 9990 start means nothing farther is
    /// picked, and with none closer current_wp stays as it was.
    /// </summary>
    void CloserWP()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("WP");
        float dist = 9990;
        for (int i = 0; i< objs.Length; i++)
        {
            if (Vector3.Distance(objs[i].transform.position , gameObject.transform.position) < dist)
            {
                dist = Vector3.Distance(objs[i].transform.position, gameObject.transform.position);
                current_wp = objs[i].transform;
            }
        }
        agent.SetDestination (current_wp.position);
    }

    bool IsInMeleeRangeOf(Transform target)
    {
        float distance = Vector3.Distance(transform.position, target.position);
        // The comparison is strict: with the default meleeRange of 3, a target exactly 3 units
        // away is out of range.
        return distance < meleeRange;
    }

    void MoveTowards(Transform target)
    {
        agent.SetDestination(target.position);
    }

    void RotateTowards(Transform target)
    {
        Vector3 direction = (target.position - transform.position).normalized;
        Quaternion lookRotation = Quaternion.LookRotation(direction);
        // Each frame turns a fraction deltaTime*rotationSpeed of the remaining angle. At 60 fps
        // and speed 10 that is about 17% per frame, so the turn eases out.
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * rotationSpeed);
    }

    void FixedUpdate()
	{	
		migalka_t = migalka_t + 1;
	}

    void next_wp()
    {
        // Police cars re-aim at the criminal's current position on each tick and hold a fixed
        // speed of 9. They stay put when there is no criminal.
        if (botType == BotType.Police)
        {
            if (PoliceMissionGenerator.instance.Criminal != null)
            {
                agent.SetDestination(PoliceMissionGenerator.instance.Criminal.transform.position);
            }
            agent.speed = 9f;
        } else
        {
            // The car advances only when it is near the current waypoint and that waypoint has
            // successors. A waypoint with none leaves the car at its last destination.
            if ((agent.remainingDistance < RemainingDistanceLimit) && (current_wp.GetComponent<WP>().next_wps.Count > 0))
            {
                // The successor is picked uniformly at random, so a branching waypoint splits
                // traffic evenly.
                int i = Random.Range(0, current_wp.GetComponent<WP>().next_wps.Count);
                if (current_wp == null)
                {
                    current_wp = PoliceMissionGenerator.instance.wp[Random.Range(0, PoliceMissionGenerator.instance.wp.Length)].transform;

                }
                current_wp = current_wp.GetComponent<WP>().next_wps[i].transform;
                agent.SetDestination(current_wp.position);
            }

            // Criminals keep the speed set in Start. Civil cars drop to 4 inside a brake zone and
            // return to 8 outside it.
            if (!(botType == BotType.Criminal))
            {
                if (inBrakeZone)
                {
                    agent.speed = 4f;
                }
                else
                {
                    agent.speed = 8f;
                }
            }

        }

    }

    void Update()
    {
        ChaseTimer += Time.deltaTime;

        distance = direction.magnitude;
        // With ChaseTimer reset to 0 after each call, leftover time is dropped. At 60 fps next_wp
        // runs about every 12–13 frames.
        if (ChaseTimer > 0.2f)
        {
            next_wp();
            ChaseTimer = 0f;
        }

    }
}
