/*
 * Drives the army side of the game through short simulated runs: a convoy of NavMeshAgent vehicles
 * following a chain of points, tanks and a helicopter that spot, aim and fire rockets at the
 * player, and a health bar over a bot. Helpers build each setup from plain objects and wire their
 * fields, and each test then runs the scene for set spans and checks positions, avoidance
 * priorities, current targets, bot states and the rockets it finds by tag.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ArmyTests
{
    /// <summary>
    /// Makes one point object per position; ChainLength starts at the full count, and a test may
    /// lower it so that only the first points are driven.
    /// </summary>
    static ArmyMissionsGenerator Army(params Vector3[] chain)
    {
        ArmyMissionsGenerator army = Scene.Make("Army", Vector3.zero).AddComponent<ArmyMissionsGenerator>();
        army.ConvoyPointsChain = new Transform[chain.Length];
        for (int i = 0; i < chain.Length; i++) army.ConvoyPointsChain[i] = Scene.Make("Point" + i, chain[i]).transform;
        army.ChainLength = chain.Length;
        army.CorovanVehicles = new List<Transform>();
        return army;
    }

    static ConvoyBot Vehicle(ArmyMissionsGenerator army, Vector3 position)
    {
        GameObject go = Scene.Make("Vehicle", position);
        // Speed 10 turns distance into time for the checks: a 100-unit leg takes 10 s.
        go.AddComponent<NavMeshAgent>().speed = 10f;
        // The order of this list sets rank: the first test expects the first vehicle added to get
        // avoidance priority 1 and the second 2.
        army.CorovanVehicles.Add(go.transform);
        return go.AddComponent<ConvoyBot>();
    }

    [Fact]
    public void ALinearConvoyFollowsItsLeaderAroundTheChain()
    {
        Host.Clear();
        ArmyMissionsGenerator army = Army(new Vector3(0f, 0f, 100f), new Vector3(100f, 0f, 100f), new Vector3(100f, 0f, 0f));
        // Only the first two of the three points form the loop, so the leader should visit points
        // 0 and 1 and never reach (100, 0, 100)'s successor at (100, 0, 0).
        army.ChainLength = 2;
        ConvoyBot leader = Vehicle(army, Vector3.zero);
        ConvoyBot follower = Vehicle(army, new Vector3(0f, 0f, -20f));
        Scene.Run(0.1f);
        Assert.Equal(1, leader.GetComponent<NavMeshAgent>().avoidancePriority);
        Assert.Equal(2, follower.GetComponent<NavMeshAgent>().avoidancePriority);

        var visited = new HashSet<Transform>();
        // Thirty one-second runs cover 300 units at speed 10, about three 100-unit legs, and the
        // follower must stay within 25 of the leader throughout.
        for (int i = 0; i < 30; i++)
        {
            Scene.Run(1f);
            visited.Add(leader.CurrentTarget);
            Assert.True(Vector3.Distance(leader.transform.position, follower.transform.position) < 25f);
        }
        Assert.Equal(new HashSet<Transform> { army.ConvoyPointsChain[0], army.ConvoyPointsChain[1] }, visited);
    }

    [Fact]
    public void OutsideALinearConvoyEachVehicleDrivesTheChainWithItsOffset()
    {
        Host.Clear();
        ArmyMissionsGenerator army = Army(new Vector3(0f, 0f, 100f), new Vector3(100f, 0f, 100f));
        army.CurrentMissionType = ArmyMissionsGenerator.ArmyMissionType.FreeConvoy;
        Vehicle(army, Vector3.zero);
        ConvoyBot second = Vehicle(army, new Vector3(30f, 0f, 0f));
        // The test expects this vehicle to aim at each point shifted by its offset: driving from
        // (30, 0, 0) toward (30, 0, 100), its x is still 30 after 5 s.
        second.DestinationOffset = new Vector3(30f, 0f, 0f);
        Scene.Run(5f);
        Assert.Equal(30f, second.transform.position.x, 3);
        // Ten seconds in total is the 100-unit first leg at speed 10, after which the vehicle
        // should already be heading for the second point.
        Scene.Run(5f);
        Assert.Same(army.ConvoyPointsChain[1], second.CurrentTarget);
    }

    static ArmyBot Bot(ArmyBot.BotType type, Vector3 position, out Transform turret)
    {
        GameObject go = Scene.Make(type.ToString(), position);
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Stats>();
        turret = Scene.Make("Turret", position + new Vector3(0f, 2f, 0f), parent: go.transform).transform;
        Shooting shooting = go.AddComponent<Shooting>();
        shooting.FirePoint = turret;
        GameObject prefabs = Scene.Make("Prefabs", Vector3.zero);
        // The rocket template sits under an inactive parent, so the tag searches in these tests
        // find only fired copies, not the template.
        prefabs.SetActive(false);
        shooting.Rocket = Scene.Make("Rocket", Vector3.zero, "Rocket", prefabs.transform);
        shooting.Rocket.AddComponent<Rigidbody>();
        ArmyBot bot = go.AddComponent<ArmyBot>();
        bot.botType = type;
        bot.VisionPoint = turret;
        // One transform serves as vision point, tower and helicopter body, so the turret checks
        // and the helicopter's bobbing checks both read it.
        bot.Tower = bot.Helicopter = turret;
        bot.HasTower = true;
        return bot;
    }

    static ChopperControls Battlefield()
    {
        ChopperControls chopper = Scene.Chopper(2f);
        // A single far-off chain point gives the army generator its setup; the helicopter test
        // then reaches it through ArmyMissionsGenerator.instance.
        Army(new Vector3(0f, 0f, 500f));
        return chopper;
    }

    [Fact]
    public void ATankThatSeesThePlayerTurnsItsTurretAndFires()
    {
        Transform player = Battlefield().transform;
        ArmyBot tank = Bot(ArmyBot.BotType.Tank, new Vector3(0f, 0f, -60f), out Transform turret);
        Scene.Run(2.5f);
        Assert.Equal(ArmyBot.canSeePlayer.CanSee, tank.seePlayer);
        // A dot above 0.99 keeps the turret within about 8 degrees of the line to the player; the
        // rocket check at 0.95 allows about 18 degrees.
        Assert.True(Vector3.Dot(turret.forward, (player.position - turret.position).normalized) > 0.99f);
        GameObject[] rockets = GameObject.FindGameObjectsWithTag("Rocket");
        Assert.Single(rockets);
        Assert.True(Vector3.Dot(rockets[0].GetComponent<Rigidbody>().velocity.normalized, (player.position - turret.position).normalized) > 0.95f);
    }

    [Fact]
    public void ATankAimedAwayMovesToABetterPosition()
    {
        Battlefield();
        ArmyBot tank = Bot(ArmyBot.BotType.Tank, new Vector3(0f, 0f, -60f), out Transform turret);
        // A 180-degree turn about y points the turret along -z, away from the origin as seen from
        // z = -60.
        turret.rotation = Quaternion.Euler(0f, 180f, 0f);
        Scene.Run(0.1f);
        Assert.Equal(ArmyBot.State.MoveToBetterPosition, tank.state);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Rocket"));
    }

    [Fact]
    public void BotsSeeThePlayerOnlyInAClearLineWithin150()
    {
        Battlefield();
        // This tank stands 180 units from the origin, past the 150 of the test name; the next one
        // has a 2-unit-thick wall at x = 250 between it and the origin.
        ArmyBot far = Bot(ArmyBot.BotType.Tank, new Vector3(0f, 0f, -180f), out _);
        ArmyBot blocked = Bot(ArmyBot.BotType.Tank, new Vector3(300f, 0f, 0f), out _);
        Scene.Box(Scene.Make("Wall", new Vector3(250f, 0f, 0f)), new Vector3(2f, 100f, 100f));
        Scene.Run(0.5f);
        Assert.Equal(ArmyBot.canSeePlayer.NeverSaw, far.seePlayer);
        Assert.Equal(ArmyBot.canSeePlayer.NeverSaw, blocked.seePlayer);
    }

    [Fact]
    public void AHelicopterEscortsTheConvoyBobsAndFiresAtThePlayer()
    {
        Transform player = Battlefield().transform;
        ArmyMissionsGenerator.instance.CorovanVehicles.Add(Scene.Make("Truck", new Vector3(0f, 0f, -100f)).transform);
        ArmyBot heli = Bot(ArmyBot.BotType.Helicopter, new Vector3(0f, 0f, -60f), out Transform body);
        body.localPosition = new Vector3(0f, 20f, 0f);
        // Both extremes start at the body's starting height of 20; 150 steps of 0.02 s make 3 s of
        // flight, and any vertical movement shifts one of them.
        float low = 20f, high = 20f;
        for (int i = 0; i < 150; i++)
        {
            Scene.Run(0.02f);
            low = Mathf.Min(low, body.localPosition.y);
            // Mathf here has Min but no Max, hence System.Math.Max.
            high = System.Math.Max(high, body.localPosition.y);
        }
        Assert.True(high > 20f || low < 20f);
        Assert.InRange(low, 4f, 41f);
        Assert.InRange(high, 4f, 41f);
        Assert.True(Vector3.Distance(heli.transform.position, new Vector3(0f, 0f, -100f)) < 40f);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Rocket"));

        // With HP at zero the body is expected to come down and settle at a local height between
        // -7.1 and -7 within 20 s.
        heli.GetComponent<Stats>().HP = 0f;
        Scene.Run(20f);
        Assert.InRange(body.localPosition.y, -7.1f, -7f);
    }

    [Fact]
    public void TheHPBarShowsHealthFacingTheCameraAndHidesOnDeath()
    {
        Host.Clear();
        GameObject camera = Scene.Make("Camera", new Vector3(0f, 10f, -10f), "MainCamera");
        camera.AddComponent<Camera>();
        // The bar is expected to copy this 30-degree pitch exactly, not just point toward the
        // camera.
        camera.transform.rotation = Quaternion.Euler(30f, 0f, 0f);
        Stats stats = Scene.Make("Bot", Vector3.zero).AddComponent<Stats>();
        // With HP 25 the test expects a red scale of 0.25 and a white scale of 0.75, the two parts
        // summing to 1.
        stats.HP = 25f;
        BotHPBar bar = Scene.Make("HPBar", new Vector3(0f, 3f, 0f), parent: stats.transform).AddComponent<BotHPBar>();
        bar.stats = stats;
        bar.redBar = Scene.Make("Red", Vector3.zero, parent: bar.transform).transform;
        bar.whiteBar = Scene.Make("White", Vector3.zero, parent: bar.transform).transform;
        bar.redBar.gameObject.AddComponent<Renderer>();
        Scene.Run(0.02f);
        Assert.Equal(0.25f, bar.redBar.localScale.x);
        Assert.Equal(0.75f, bar.whiteBar.localScale.x);
        Assert.Equal(camera.transform.rotation, bar.transform.rotation);

        stats.HP = 0f;
        Scene.Run(0.02f);
        Assert.False(bar.gameObject.activeSelf);
    }
}
