/*
 * Flies the player's helicopter and runs city cargo missions through short simulated spans,
 * checking controls, gauges, fuel, camera views and mission flow. Each test builds its world
 * through the Scene helpers, sets inputs such as the slider value, input axes or the player's
 * position directly, runs the scene, and then asserts on transforms, velocities, UI text and which
 * panels are active. Mission checks move the player by setting its position rather than flying, so
 * each step from load place to unload place to win panel is reached in one short run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class CityTests
{
    [Fact]
    public void SliderAndStickFlyTheHelicopter()
    {
        ChopperControls chopper = Scene.Chopper();
        Transform rotor = Scene.Make("Rotor", Vector3.zero, parent: chopper.transform).transform;
        rotor.gameObject.AddComponent<ChopperRotorAutoRotation>().RotorAxis = Vector3.up;
        Text height = Scene.Make("HeightMeter", Vector3.zero).AddComponent<Text>();
        HeightMeter meter = height.gameObject.AddComponent<HeightMeter>();
        meter.Y_Multiplier = 2f;
        meter.Y_Offset = 10f;

        // A slider of 10 with Vertical at 1 should lift the craft, push it forward and tip its
        // nose down; the next test shows that 2.9 gives no push.
        chopper.slider.value = 10f;
        // Axis values set here stay in effect for later runs, so the Horizontal input below is
        // added on top of this Vertical one.
        CrossPlatformInputManager.SetAxis("Vertical", 1f);
        Scene.Run(3f);
        Vector3 position = chopper.transform.position;
        Assert.True(position.z > 1f && position.y > 21f);
        Assert.True(chopper.transform.forward.y < -0.1f);
        Assert.NotEqual(Quaternion.identity, rotor.localRotation);
        // The meter should show height times 2 plus 10, cut to an integer: at y = 25.3 that is
        // 60.6, shown as 60.
        Assert.Equal(((int)(position.y * 2f + 10f)).ToString(), height.text);
        float speed = chopper.GetComponent<Rigidbody>().velocity.magnitude;
        // The speed text should read the speed times 6.5, with 2 either way for rounding: 10 units
        // per second reads about 65.
        Assert.InRange(int.Parse(chopper.SpeedText.text), (int)(speed * 6.5f) - 2, (int)(speed * 6.5f) + 2);

        CrossPlatformInputManager.SetAxis("Horizontal", 1f);
        Scene.Run(0.5f);
        // A forward.x above 0.5 means the craft has turned more than 30 degrees to the right in
        // half a second.
        Assert.True(chopper.QuaternionsParent.forward.x > 0.5f);
    }

    [Fact]
    public void SliderInsideTheDeadZoneGivesNoPushAndSpeedEasesBackToTheCap()
    {
        ChopperControls chopper = Scene.Chopper();
        // 2.9 lies inside the slider's dead zone, so after 3 s the craft must not have moved along
        // z at all.
        chopper.slider.value = 2.9f;
        Scene.Run(3f);
        Assert.Equal(0f, chopper.transform.position.z);

        Rigidbody body = chopper.GetComponent<Rigidbody>();
        // 30 along x is well over the speed cap; within 3 s the speed is expected to ease back to
        // between 10 and 12.
        body.velocity = new Vector3(30f, 0f, 0f);
        Scene.Run(3f);
        Assert.InRange(body.velocity.magnitude, 10f, 12f);
    }

    [Fact]
    public void FuelBurnsInFlightThenTheFallEndsInACrash()
    {
        ChopperControls chopper = Scene.Chopper();
        chopper.FuelMax = 100f;
        // Fuel 21 of 100 burns at about 1 per second: half a second leaves about 20.5 with the
        // warning still off, and one more second, about 19.5, turns it on.
        chopper.Fuel = 21f;
        Scene.Run(0.5f);
        Assert.InRange(chopper.Fuel, 20.4f, 20.6f);
        Assert.False(chopper.LowOnFuelWarning.activeSelf);

        Scene.Run(1f);
        Assert.True(chopper.LowOnFuelWarning.activeSelf);
        // 0.1 runs out within the next half-second, which starts the death sequence while the lose
        // panel waits for the fall to end.
        chopper.Fuel = 0.1f;
        Scene.Run(0.5f);
        Assert.True(MenuManagerCity.instance.DieCycle);
        Assert.False(MenuManagerCity.instance.LosePanel.activeSelf);

        Quaternion before = chopper.transform.rotation;
        Scene.Run(2f);
        // Two seconds into the fall the craft must be below 20 and tumbling; 9 s later the lose
        // panel shows and time stops with timeScale 0.
        Assert.True(chopper.transform.position.y < 20f);
        Assert.NotEqual(before, chopper.transform.rotation);
        Scene.Run(9f);
        Assert.True(MenuManagerCity.instance.LosePanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void NoFuelBurnsAndTheSliderGivesNoPushOnAHelipad()
    {
        CityMissionGenerator missions = Scene.City();
        ChopperControls chopper = ChopperControls.instance;
        // Flying first puts fuel use and the slider in play before the craft is moved onto the
        // first offer's load place.
        chopper.slider.value = 10f;
        Scene.Run(2f);
        chopper.slider.value = 0f;
        chopper.transform.position = missions.AvailableCargo[0].LoadHere.position;
        Scene.Run(0.1f);
        // Velocity is zeroed by hand so the check below shows that the slider gives no push on the
        // pad, not leftover motion.
        chopper.GetComponent<Rigidbody>().velocity = Vector3.zero;
        float fuel = chopper.Fuel;
        Scene.Run(1f);
        Assert.True(chopper.OnTheHelipad);
        Assert.Equal(fuel, chopper.Fuel);
        Assert.Equal(0f, chopper.GetComponent<Rigidbody>().velocity.magnitude);
    }

    [Fact]
    public void CameraCyclesItsViewsAndWatchesTheFall()
    {
        ChopperControls chopper = Scene.Chopper();
        // A 1-unit-thick ground box centred at -0.5 has its top at y = 0, where the ground mark is
        // expected to land.
        Scene.Box(Scene.Make("Ground", new Vector3(0f, -0.5f, 0f)), new Vector3(1000f, 1f, 1000f));
        GameObject camera = Scene.Make("Camera", new Vector3(0f, 30f, -30f), "MainCamera");
        CamLookAt look = camera.AddComponent<CamLookAt>();
        look.AimingPoint = Scene.Make("Aim", new Vector3(0f, 0f, 40f)).transform;
        look.CameraPositions = new[] { Scene.Make("Behind", new Vector3(0f, 25f, -20f)).transform, Scene.Make("Above", new Vector3(10f, 60f, 0f)).transform };
        look.MarkOnTheGround = Scene.Make("Mark", new Vector3(5f, 5f, 5f)).transform;
        look.MarkOnTheGround.gameObject.SetActive(false);
        Scene.Run(3f);
        Assert.True(Vector3.Dot(camera.transform.forward, (look.AimingPoint.position - camera.transform.position).normalized) > 0.99f);

        // The second camera position is the high Above point; from there the camera should look
        // almost straight down and the ground mark should appear.
        look.BTN_ChangeCameraPosition();
        Scene.Run(3f);
        Assert.True(look.MarkOnTheGround.gameObject.activeSelf);
        Assert.Equal(new Vector3(0f, 0f, 0f), look.MarkOnTheGround.position);
        Assert.True(Vector3.Distance(camera.transform.position, look.CameraPositions[1].position) < 1f);
        Assert.True(camera.transform.forward.y < -0.9f);

        // With two positions the next press wraps to the first view, and the mark hides at once,
        // before any run.
        look.BTN_ChangeCameraPosition();
        Assert.False(look.MarkOnTheGround.gameObject.activeSelf);
        // After death the camera is expected to leave its aiming point and track the falling
        // craft.
        MenuManagerCity.instance.Die();
        Scene.Run(3f);
        Assert.True(Vector3.Dot(camera.transform.forward, (chopper.transform.position - camera.transform.position).normalized) > 0.95f);
    }

    [Fact]
    public void OffersListLightFirstWithRewardsAndStayUntilOneIsPicked()
    {
        CityMissionGenerator missions = Scene.City();
        CityMissionGenerator.Cargo[] offers = missions.AvailableCargo;
        // Offers come light first with the heavy one at index 2, and each names cargo, load place
        // and destination and pays a positive reward.
        Assert.Equal(CityMissionGenerator.CargoType.Light, offers[0].cargoType);
        Assert.Equal(CityMissionGenerator.CargoType.Heavy, offers[2].cargoType);
        foreach (CityMissionGenerator.Cargo offer in offers)
        {
            Assert.StartsWith("Deliver " + offer.CargoName + " from " + offer.LoadHere.name + " to the ", offer.Info);
            Assert.NotEqual(offer.LoadHere, offer.UnloadHere);
            Assert.True(offer.MoneyReward > 0);
        }
        Assert.Contains(offers[1].Info, missions.MissionInfos[1].GetComponent<Text>().text);
        Assert.Contains(offers[1].MoneyReward.ToString(), missions.MissionInfos[1].GetComponent<Text>().text);
        // Opening the mission list with nothing picked keeps the same offer array; after a pick it
        // holds a new one.
        missions.BTN_MissionButton();
        Assert.Same(offers, missions.AvailableCargo);

        missions.BTN_SelectMission(0);
        missions.BTN_MissionButton();
        Assert.NotSame(offers, missions.AvailableCargo);
    }

    [Fact]
    public void WithoutPrestigeOffersPayNothing()
    {
        CityMissionGenerator missions = Scene.City(prestige: 0);
        // With prestige 0 every offer's reward is expected to be exactly 0.
        Assert.All(missions.AvailableCargo, offer => Assert.Equal(0, offer.MoneyReward));
    }

    [Fact]
    public void LightCargoIsLoadedAndDeliveredByLanding()
    {
        CityMissionGenerator missions = Scene.City();
        MenuManagerCity menu = MenuManagerCity.instance;
        Transform player = GameManager.instance.Player.transform;
        missions.BTN_SelectMission(0);
        Assert.False(menu.MissionsButton.activeSelf);
        Assert.True(menu.SelectedMissionButton.activeSelf);
        Assert.Equal(CityMissionGenerator.MissionStatus.FlyToLoadArea, missions.missionStatus);
        Scene.Run(0.1f);
        AssertArrowPointsAt(missions, missions.SelectedCargo.LoadHere);

        // Being 5 units above the load place is enough to load light cargo and turn the arrow
        // toward the unload place.
        player.position = missions.SelectedCargo.LoadHere.position + new Vector3(0f, 5f, 0f);
        Scene.Run(0.1f);
        Assert.Equal(CityMissionGenerator.MissionStatus.FlyToUnloadArea, missions.missionStatus);
        AssertArrowPointsAt(missions, missions.SelectedCargo.UnloadHere);
        Assert.False(menu.WinPanel.activeSelf);

        player.position = missions.SelectedCargo.UnloadHere.position + new Vector3(0f, 5f, 0f);
        Scene.Run(0.1f);
        Assert.True(menu.WinPanel.activeSelf);
    }

    [Fact]
    public void HeavyCargoIsHookedAndWinsOnlyAtItsDropPlace()
    {
        CityMissionGenerator missions = Scene.City();
        MenuManagerCity menu = MenuManagerCity.instance;
        Transform player = GameManager.instance.Player.transform;
        // Index 2 is the heavy offer, which shows the rope-release button and puts the cargo 2.4
        // above its load place.
        missions.BTN_SelectMission(2);
        Assert.True(menu.ReleaseRopeButton.activeSelf);
        Scene.Run(0.1f);
        Transform cargo = missions.HeavyCargo.transform;
        Vector3 load = missions.SelectedCargo.LoadHere.position;
        Assert.Equal(load + new Vector3(0f, 2.4f, 0f), cargo.position);
        Assert.False(menu.WinPanel.activeSelf);

        // Being 4 units above the cargo hooks it: the cargo becomes a child of the Hook object and
        // the goal switches to the unload place.
        player.position = cargo.position + new Vector3(0f, 4f, 0f);
        Scene.Run(0.1f);
        Assert.Equal("Hook", cargo.parent.name);
        Assert.Equal(CityMissionGenerator.MissionStatus.FlyToUnloadArea, missions.missionStatus);
        AssertArrowPointsAt(missions, missions.SelectedCargo.UnloadHere);

        // Flying away and back sets the cargo down at its load place, which must not count as a
        // delivery; only the unload place wins.
        player.position = load + new Vector3(30f, 0f, 0f);
        Scene.Run(0.1f);
        player.position = load;
        Scene.Run(0.1f);
        Assert.False(menu.WinPanel.activeSelf);
        player.position = missions.SelectedCargo.UnloadHere.position;
        Scene.Run(0.1f);
        Assert.True(menu.WinPanel.activeSelf);
    }

    /// <summary>
    /// Compares the arrow's screen direction with the goal's bearing in the player's frame: the
    /// arrow's local up in its x,y plane against the goal's local x and z, so screen up means
    /// straight ahead. A goal dead ahead at local (0, 0, d) maps to (0, 1, 0), which an unrotated
    /// arrow matches with dot 1; above 0.99 allows about 8 degrees.
    /// </summary>
    static void AssertArrowPointsAt(CityMissionGenerator missions, Transform goal)
    {
        Transform player = GameManager.instance.Player.transform;
        Vector3 arrow = missions.ui_PointingArrow.transform.localRotation * Vector3.up;
        Vector3 toGoal = Quaternion.Inverse(player.rotation) * (goal.position - player.position);
        Assert.True(Vector3.Dot(new Vector3(arrow.x, arrow.y, 0f), new Vector3(toGoal.x, toGoal.z, 0f).normalized) > 0.99f);
    }
}
