/*
 * Drives an enemy army vehicle on a NavMesh: it trails the convoy chain held by
 * ArmyMissionsGenerator, raycasts toward the player on a timer, and when the player is seen the
 * helicopter body or tank turret turns and fires through Shooting. Awake caches components and the
 * player from GameManager, and Start scatters the spawn and sets the first waypoint. Each Update
 * handles the dead case first and returns, otherwise runs the vision check, then StateManager,
 * then the aiming that fits the bot type. IndexInCorovan is written only by UpdateIndex, so Follow
 * uses whatever index was last stored there.
 */
using UnityEngine;

public class ArmyBot : MonoBehaviour
{
    public enum BotType {Civil = 0, Tank = 10, Helicopter = 20};
    public BotType botType;
    NavMeshAgent agent;
    Stats stats;

    /// <summary>
    /// StateManager acts on MoveToBetterPosition, Stay and Follow only; in any other state it does
    /// nothing.
    /// </summary>
    public enum State {Stay = 10, Convoy = 20, Patrol = 30, ChaoticMove = 40, MoveToBetterPosition = 50, RunAway = 60, Follow = 70}
    public State state = State.Follow;
    /// <summary>
    /// Stay returns to this state once StayTimer reaches StayTimerMax seconds.
    /// </summary>
    public State InitiateState = State.Follow;
    float StayTimer;
    float StayTimerMax = 10f;

    public Transform VisionPoint;
    /// <summary>
    /// CheckVision never sets NeverSaw back, so that value lasts only until the first sighting.
    /// </summary>
    public enum canSeePlayer {NeverSaw = 0, SawBefore = 10, CanSee = 20}
    public canSeePlayer seePlayer;

    public bool HasTower;
    public Transform Tower;

    Shooting shooting;

    public Transform Helicopter;
    Vector3 HelicopterGround;

    public GameObject[] ConvoyTargets;
    public GameObject[] PatrolPoints;
    public Vector3 ConvoyVectorOffset;

    public int ChosenConvoyTarget;

    GameObject Player;
    Transform pltr;
    Vector3 playerGround;
    Quaternion targetRotation;

    /// <summary>
    /// For ground vehicles this is their own slot in CorovanVehicles; for the helicopter it is a
    /// random vehicle to escort.
    /// </summary>
    int IndexInCorovan;

    Transform tr;

    int CurrentWayPoint;
    float VisionTimer;
    float VisionTimerMax;
    /// <summary>
    /// The local height the helicopter body drifts toward; it is re-rolled between 5 and 40
    /// whenever the body comes within 5 units of it.
    /// </summary>
    float TargetHeight = 20f;


    /// <summary>
    /// Each component is drawn from -1 to 1, so the offset fills a cube rather than a sphere;
    /// HorizontalOnly zeroes y to keep the offset on the ground plane.
    /// </summary>
    Vector3 RandomDispersion(bool HorizontalOnly)
    {
        if (HorizontalOnly)
            return new Vector3(Random.Range(-1f, 1f), 0f, Random.Range(-1f, 1f));
        else
            return new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
    }

    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        Player = GameManager.instance.Player;
        pltr = Player.transform;
        shooting = GetComponent<Shooting>();
        stats = GetComponent<Stats>();

        tr = transform;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Translate works in local space here, moving the bot up to 10 units on x and z so bots
        // spawned at one point do not stack.
        transform.Translate(RandomDispersion(true)*10f);
        SetNewWayPoint();

        VisionTimerMax *= Random.Range(0.9f, 1.1f);
    }

    public void SetConvoyTargetVector()
    {
        // The integer Random.Range excludes its upper bound, so the index stays within
        // ConvoyTargets.
        ChosenConvoyTarget = Random.Range(0, ConvoyTargets.Length);
        // Retries until the horizontal offset is at least about 15.5 units long, e.g. (0.9, 0,
        // 0.8) times 20 gives (18, 0, 16) with square length 580, which passes 240. An offset that
        // already passes is kept as it is.
        while (ConvoyVectorOffset.sqrMagnitude < 20f * 12f)
        {
            ConvoyVectorOffset = RandomDispersion(true)*20f;
        }
        
    }

    public void UpdateIndex()
    {
        if (botType != BotType.Helicopter)
        {
            IndexInCorovan = ArmyMissionsGenerator.instance.CorovanVehicles.IndexOf(transform);
            // In Unity a lower avoidance priority is more important, so the leader gets 1 and each
            // vehicle behind gives way to those ahead; a transform missing from the list gives
            // index -1 and priority 0.
            agent.avoidancePriority = 1 + IndexInCorovan;
        }
        else
        {
            IndexInCorovan = Random.Range(0, ArmyMissionsGenerator.instance.CorovanVehicles.Count);
        }
        
        
    }

    void CheckVision()
    {
        RaycastHit hit;

        // The ray reaches 150 units, and the player counts as seen only if the first collider hit
        // sits on the player's own transform.
        if (Physics.Raycast(VisionPoint.position, pltr.position - VisionPoint.position, out hit, 150f))
        {
            if (hit.collider.transform == pltr)
            {
                seePlayer = canSeePlayer.CanSee;
            }
            else
            {
                // An obstacle between bot and player drops CanSee to SawBefore, while NeverSaw
                // stays as it is.
                if (seePlayer == canSeePlayer.CanSee)
                    seePlayer = canSeePlayer.SawBefore;
            }
        }
        else
        {
            // Nothing was hit within 150 units, so a bot that has seen the player before falls
            // back to SawBefore.
            if(seePlayer != canSeePlayer.NeverSaw)
            seePlayer = canSeePlayer.SawBefore;
        }

    }

    void FindBetterPosition()
    {
        playerGround = new Vector3(pltr.position.x, 0f, pltr.position.z);
        // Picks a point 100 units from the player on the side of the bot, e.g. player at the
        // origin and bot at (30, 0, 40) gives the direction (0.6, 0, 0.8) and the destination (60,
        // 0, 80).
        agent.SetDestination(playerGround + (transform.position - playerGround).normalized * 100f);
    }

    void SetNewWayPoint()
    {
        agent.SetDestination(ArmyMissionsGenerator.instance.ConvoyPointsChain[CurrentWayPoint].position);
        // Advances only after setting the destination and wraps at ChainLength, so the chain is
        // driven in a loop.
        CurrentWayPoint++;
        if (CurrentWayPoint >= ArmyMissionsGenerator.instance.ChainLength)
            CurrentWayPoint = 0;
    }

    void StateManager()
    {
        if (state == State.MoveToBetterPosition)//ПЕРЕДИСЛОЦИРОВАНИЕ Смогла ли перетечь в другое состояние
        {
            // Repositioning counts as done within 5 units of the goal, and the bot then waits in
            // Stay.
            if (agent.remainingDistance < 5f)
            {
                state = State.Stay;
            }
        }
        else if (state == State.Stay)//Подождать
        {
            StayTimer += Time.deltaTime;
            if (StayTimer >= StayTimerMax)
            {
                state = InitiateState;
                StayTimer = 0f;
            }
        }
        else if(state == State.Follow) //Следование за другими
        {

            if (botType != BotType.Helicopter)
            {
                // Each follower steers toward the vehicle one slot ahead, so only the leader at
                // index 0 follows the waypoint chain.
                if (IndexInCorovan > 0)
                {
                    agent.SetDestination(ArmyMissionsGenerator.instance.CorovanVehicles[IndexInCorovan - 1].position);
                }
                else
                {
                    // The leader compares remainingDistance only while it has a path, and moves on
                    // to the next waypoint 15 units before reaching the current one.
                    if (agent.hasPath)
                    {
                        if (agent.remainingDistance < 15f)
                        {
                            SetNewWayPoint();
                            //KOROVAN ДОЕХАЛ ДО ТОЧКИ
                        }
                    }

                }


            }
            else
            {
                // With no convoy vehicles left, the helicopter has nothing to escort and moves off
                // to a point away from the player.
                if (ArmyMissionsGenerator.instance.CorovanVehicles.Count > 0)
                {
                    agent.SetDestination(ArmyMissionsGenerator.instance.CorovanVehicles[IndexInCorovan].position);
                }
                else
                {
                    FindBetterPosition();
                    state = State.MoveToBetterPosition;
                }
                    
            }
            




        }

    }
    // Update is called once per frame
    void Update()
    {
        if (stats.isDead)
        {
            if (botType == BotType.Helicopter)
            {
                // A dead helicopter spins at 100 degrees per second and sinks 2 units per second
                // until its local height reaches -7, and the return skips all other logic.
                if (Helicopter.localPosition.y > -7f)
                {
                    Helicopter.Rotate(Vector3.up * 100f * Time.deltaTime, Space.World);
                    Helicopter.Translate(Vector3.down * 2f* Time.deltaTime);
                }
            }
            return;
        }

        /////////////////Main PART
        VisionTimer += Time.deltaTime;
        if(VisionTimer>= VisionTimerMax)
        {
            CheckVision();
            VisionTimer = 0f;
        }

        StateManager();


        if (botType == BotType.Helicopter)//ВЕРТОЛЕТ
        {
            HelicopterGround = new Vector3(Helicopter.position.x, 0f, Helicopter.position.z);
            playerGround = new Vector3(pltr.position.x, 0f, pltr.position.z);
            
            // The body climbs or sinks 1 unit per second; e.g. at height 12 with target 20 it
            // climbs, and past 15 a new target is drawn, so the height keeps wandering.
            if (Helicopter.localPosition.y > TargetHeight)
            {
                Helicopter.Translate(Vector3.down * Time.deltaTime);
            }
            else 
            {
                Helicopter.Translate(Vector3.up * Time.deltaTime);
            }

            if(Mathf.Abs(Helicopter.localPosition.y - TargetHeight) < 5f)
            {
                TargetHeight = Random.Range(5f, 40f);
            }


            if (seePlayer == canSeePlayer.CanSee)
            {
                //Проверить на пройду уже примерно на цель - если да стрелять. если нет, доварачивать

                if (Vector3.Dot(Helicopter.forward, (playerGround - HelicopterGround).normalized) > 0.9f)
                {
                    targetRotation = Quaternion.LookRotation(pltr.position + RandomDispersion(false) * 0.5f - Helicopter.position);
                    shooting.ShootOneRocket(targetRotation);//Произвести выстрел из другого класса из данного направления
                }
                // This flat rotation replaces the firing direction, so the body itself turns only
                // about the vertical axis.
                targetRotation = Quaternion.LookRotation(playerGround - HelicopterGround);
            }
            else
            {
                // Without sight of the player, the body turns back to the rotation of the bot's
                // root object.
                targetRotation = transform.rotation;
            }

            // Using deltaTime as the Slerp fraction covers a share of the remaining angle each
            // frame, so turning slows as it nears the target.
            Helicopter.rotation = Quaternion.Slerp(Helicopter.rotation, targetRotation, Time.deltaTime);

        }

        if (botType == BotType.Tank && HasTower)
        {
            if(seePlayer == canSeePlayer.CanSee)
            {
                //Повернуть башню в сторону игрока КРОМЕ ОСИ ВЕРТИКАЛЬНОЙ(ТАК КАК)
                playerGround = new Vector3(pltr.position.x, Tower.position.y, pltr.position.z);

                targetRotation = Quaternion.LookRotation(playerGround - Tower.position);
                Tower.rotation = Quaternion.Slerp(Tower.rotation, targetRotation, Time.deltaTime);


                targetRotation = Quaternion.LookRotation(pltr.position + RandomDispersion(false) * 0.5f - Tower.position);


                // This check uses the full 3D direction to the player, so a large height
                // difference can keep the value under 0.9 even when the turret faces the player;
                // that outcome sends the tank into MoveToBetterPosition rather than firing.
                if (Vector3.Dot(Tower.forward, (pltr.position - Tower.position).normalized) > 0.9f)
                {
                    shooting.ShootOneRocket(targetRotation);//Произвести выстрел из другого класса из данного направления
                }
                else//НЕ ВИДИМ ЦЕЛЬ, ВОЗМОЖНО НАС ОБОШЛИ, ИЛИ ОШИБКА, ПОПРОБУЕМ ПЕРЕДИСЛОЦИРОВАТЬСЯ
                {
                    FindBetterPosition();
                    state = State.MoveToBetterPosition;
                }

            }

        }

    }
}
