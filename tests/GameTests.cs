/*
 * Tests cover the GameManager's day and night switch and its pause ads, car bots on a small
 * looping road with a police chase, damage to and self-removal of cars, and the base trigger that
 * finishes the police mission. Scenes come either from Scene.Chopper or from Host.Clear plus
 * objects built here. Time advances only through Host.Frame.
 */
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void KeyURollsDayOrNight()
    {
        Scene.Chopper();
        GameManager game = GameManager.instance;
        // Scene.Chopper leaves the fields the day and night switch writes to unset, so they are
        // filled in here.
        game.skybox_day = new Material();
        game.DirLight = Scene.Make("Sun", Vector3.zero).AddComponent<Light>();
        game.FogColorDay = new Color(0.8f, 0.9f, 1f);
        game.FogColorNight = new Color(0.1f, 0.1f, 0.2f);
        game.Water = Scene.Make("Water", Vector3.zero);
        game.Water.AddComponent<Renderer>();
        game.WaterDay = new Texture();
        game.WaterNight = new Texture();
        bool day = false, night = false;
        // Under the fixed random seed from Scene.Chopper, twenty presses must land on day and on
        // night at least once each.
        for (int i = 0; i < 20; i++)
        {
            Host.PressKey(KeyCode.U);
            Host.Frame(0.02f);
            Texture water = game.Water.GetComponent<Renderer>().material.GetTexture("_ReflectiveColor");
            // An ambient intensity of exactly 1 marks day, and anything else must match the full
            // night setting.
            if (RenderSettings.ambientIntensity == 1f)
            {
                day = true;
                Assert.Same(game.skybox_day, RenderSettings.skybox);
                Assert.Equal(0.6f, game.DirLight.intensity);
                Assert.Equal(game.FogColorDay, RenderSettings.fogColor);
                Assert.Same(game.WaterDay, water);
            }
            else
            {
                night = true;
                Assert.Equal(0.1f, RenderSettings.ambientIntensity);
                Assert.Equal(0.25f, game.DirLight.intensity);
                Assert.Equal(game.FogColorNight, RenderSettings.fogColor);
                Assert.Same(game.WaterNight, water);
            }
        }
        Assert.True(day && night);
    }

    [Fact]
    public void EveryThirdPauseShowsAnAdAndEnteringTheBaseFreezesTime()
    {
        Scene.Chopper();
        GameManager game = GameManager.instance;
        // The count is read first so the checks are relative to whatever was shown earlier.
        int shown = GBNHZshow.Instance.Shown;
        game.ShowPauseAds();
        game.ShowPauseAds();
        Assert.Equal(shown, GBNHZshow.Instance.Shown);
        // Only the third call adds one to the count.
        game.ShowPauseAds();
        Assert.Equal(shown + 1, GBNHZshow.Instance.Shown);

        game.ReturnToBaseTube = Scene.Make("ReturnToBaseTube", Vector3.zero);
        game.BTN_EnterBase();
        Assert.False(game.ReturnToBaseTube.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    /// <summary>
    /// Builds a car bot tagged "car" with a kinematic rigidbody, a 2 by 2 by 4 trigger box, a
    /// NavMeshAgent, 100 health and a starting waypoint, which may be null.
    /// </summary>
    static Car MakeCar(string name, Vector3 position, Car.BotType type, Transform wp)
    {
        GameObject go = Scene.Make(name, position, "car");
        go.AddComponent<Rigidbody>().isKinematic = true;
        Scene.Box(go, new Vector3(2f, 2f, 4f), true);
        go.AddComponent<NavMeshAgent>();
        Car car = go.AddComponent<Car>();
        car.botType = type;
        car.current_wp = wp;
        car.health = 100;
        return car;
    }

    /// <summary>
    /// Clears the world and lays out a road whose first three waypoints loop from 0 to 1 to 2 and
    /// back to 0. The fourth sits far off at (-300, 0, 300) with no successor. A
    /// PoliceMissionGenerator receives all four.
    /// </summary>
    static WP[] Road()
    {
        Host.Clear();
        var wps = new WP[4];
        Vector3[] at = { new Vector3(0f, 0f, 0f), new Vector3(50f, 0f, 0f), new Vector3(50f, 0f, 50f), new Vector3(-300f, 0f, 300f) };
        for (int i = 0; i < 4; i++) wps[i] = Scene.Make("WP" + i, at[i], "WP").AddComponent<WP>();
        wps[0].next_wps.Add(wps[1]);
        wps[1].next_wps.Add(wps[2]);
        wps[2].next_wps.Add(wps[0]);
        PoliceMissionGenerator police = Scene.Make("PoliceMissionGenerator", Vector3.zero).AddComponent<PoliceMissionGenerator>();
        police.wp = wps;
        return wps;
    }

    [Fact]
    public void CarsDriveTheRoadAndPoliceChaseTheCriminal()
    {
        WP[] wps = Road();
        Car civil = MakeCar("Civil", wps[0].transform.position, Car.BotType.Civil, wps[0].transform);
        Car braking = MakeCar("Braking", new Vector3(0f, 0f, -30f), Car.BotType.Civil, wps[0].transform);
        braking.inBrakeZone = true;
        Car criminal = MakeCar("Criminal", wps[3].transform.position, Car.BotType.Criminal, wps[3].transform);
        // The police car is given no waypoint, so it relies on the criminal registered here.
        PoliceMissionGenerator.instance.Criminal = criminal.gameObject;
        Car cop = MakeCar("Police", new Vector3(-300f, 0f, 200f), Car.BotType.Police, null);
        Scene.Run(1f);
        // After 50 frames the speeds by role are civil 8, braking civil 4, criminal 20 and police
        // 9.
        Assert.Equal(8f, civil.agent.speed);
        Assert.Equal(4f, braking.agent.speed);
        Assert.Equal(20f, criminal.agent.speed);
        Assert.Equal(9f, cop.agent.speed);
        Assert.Same(wps[1].transform, civil.current_wp);
        // The civil car starts on WP0, already heading for WP1 at x = 50, and covers 5 to 8 units
        // in one second. The police car starts 100 units south of the criminal and has moved 5 to
        // 8 units north toward it.
        Assert.InRange(civil.transform.position.x, 5f, 8f);
        Assert.InRange(cop.transform.position.z, 205f, 208f);

        // Seven more seconds carry the civil car past WP1, 50 units away, so its target becomes
        // WP2.
        Scene.Run(7f);
        Assert.Same(wps[2].transform, civil.current_wp);
    }

    [Fact]
    public void HitsCostHealthAndACarWithNoWalkableAreaRemovesItself()
    {
        WP[] wps = Road();
        Car car = MakeCar("Civil", new Vector3(0f, 0f, -100f), Car.BotType.Civil, wps[0].transform);
        // An area mask of zero leaves the agent no walkable area, so within five frames the car
        // destroys itself and Unity's equality then reports it as null.
        car.GetComponent<NavMeshAgent>().areaMask = 0;
        Car other = MakeCar("Other", new Vector3(0f, 0f, 100f), Car.BotType.Civil, wps[3].transform);
        Scene.Run(0.1f);
        Assert.True(car == null);

        GameObject truck = Scene.Make("Truck", new Vector3(20f, 0f, 100f), "car");
        truck.AddComponent<Rigidbody>().velocity = new Vector3(-5f, 0f, 0f);
        Scene.Box(truck, Vector3.one);
        GameObject barrier = Scene.Make("collider", new Vector3(-20f, 0f, 100f));
        Scene.Box(barrier, Vector3.one);
        Scene.Run(0.1f);
        // Truck and barrier are moved onto the car together so one frame brings both contacts, and
        // health falls from 100 to 37.
        truck.transform.position = other.transform.position;
        barrier.transform.position = other.transform.position;
        Scene.Run(0.02f);
        Assert.Equal(37, other.health);
    }

    [Fact]
    public void ThePlayerInTheBaseFinishesThePoliceMission()
    {
        Host.Clear();
        GameObject player = Scene.Make("Player", new Vector3(0f, 10f, -30f), "Player");
        Scene.Box(player, new Vector3(2f, 2f, 2f));
        MenuManagerPolice menu = Scene.Make("MenuManagerPolice", Vector3.zero).AddComponent<MenuManagerPolice>();
        GameObject station = Scene.Make("Base", new Vector3(0f, 10f, 0f));
        Scene.Box(station, new Vector3(10f, 10f, 10f), true);
        BaseTrigger trigger = station.AddComponent<BaseTrigger>();
        trigger.ButtonEnterBase = Scene.Make("ButtonEnterBase", Vector3.zero);
        trigger.MissionPanel = Scene.Make("MissionPanel", Vector3.zero);
        // The panel starts hidden and must stay hidden while the player is 30 units away, outside
        // the base's 10-unit box.
        trigger.MissionPanel.SetActive(false);
        Scene.Run(0.1f);
        Assert.False(trigger.MissionPanel.activeSelf);

        // Entering the base trigger finishes the police mission, opens the panel and sets the time
        // scale to zero.
        player.transform.position = station.transform.position;
        Scene.Run(0.1f);
        Assert.Equal(GameManager.MissionStatePolice.Finished, menu.missionState);
        Assert.True(trigger.MissionPanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);

        // Unpausing and flying out again hides the enter-base button and restores normal time.
        menu.SetPause(false);
        player.transform.position = new Vector3(0f, 10f, -30f);
        Scene.Run(0.1f);
        Assert.False(trigger.ButtonEnterBase.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }
}
