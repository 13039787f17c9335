/*
 * Moves one convoy vehicle along ArmyMissionsGenerator's looping ConvoyPointsChain. In
 * LinearConvoy mode each vehicle past the first follows the one ahead of it in CorovanVehicles,
 * and the lead vehicle takes the next point once within 15 units. In other modes every vehicle
 * follows the chain itself. UpdateIndex must run after the vehicle list changes.
 */
using UnityEngine;

public class ConvoyBot : MonoBehaviour
{
    
    
    int CurrentWayPoint;
    NavMeshAgent agent;
    public Transform CurrentTarget;
    public Transform TargetToFollow;
    
    int IndexInCorovan;

    public Vector3 DestinationOffset = Vector3.zero;

    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    // Start is called before the first frame update
    void Start()
    {
        SetNewWayPoint();
        
    }

    private void SetNewWayPoint()
    {



        
        // The offset moves only the agent's destination. CurrentTarget keeps the unshifted point.
        agent.SetDestination(ArmyMissionsGenerator.instance.ConvoyPointsChain[CurrentWayPoint].position + DestinationOffset);
        CurrentTarget = ArmyMissionsGenerator.instance.ConvoyPointsChain[CurrentWayPoint];
        // Wraps at ChainLength. With 4 points the order is 0,1,2,3,0…
        CurrentWayPoint++;
        if (CurrentWayPoint >= ArmyMissionsGenerator.instance.ChainLength)
            CurrentWayPoint = 0;
    }

    public void UpdateIndex()
    {
        IndexInCorovan = ArmyMissionsGenerator.instance.CorovanVehicles.IndexOf(transform);
        // Lower avoidance values have priority, so the lead vehicle (1) pushes through and
        // followers give way. If the vehicle is missing from the list, IndexOf gives -1, the
        // priority becomes 0 and the vehicle acts as a leader.
        agent.avoidancePriority = 1 + IndexInCorovan;
    }

    // Update is called once per frame
    void Update()
    {
        
        
        if (ArmyMissionsGenerator.instance.CurrentMissionType == ArmyMissionsGenerator.ArmyMissionType.LinearConvoy)
        {
            if (IndexInCorovan > 0)
            {
                agent.SetDestination(ArmyMissionsGenerator.instance.CorovanVehicles[IndexInCorovan - 1].position);
            }
            else
            {
                // hasPath avoids reading remainingDistance before a path exists, so a waypoint
                // isn't skipped right after it is set.
                if (agent.hasPath && agent.remainingDistance < 15)
                {
                    SetNewWayPoint();
                }
            }

        } else
        {
            if (agent.hasPath && agent.remainingDistance < 15)
            {
                SetNewWayPoint();
            }
        }

    }
}
