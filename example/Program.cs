// The start: plays the engine's part and the player's for one short city delivery. It builds in
// code what the city scene holds, then runs frames and flies the light cargo offer from its load
// helipad to its unload helipad with the slider and the stick.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

static class Program
{
    /// <summary>
    /// x, y and z are world coordinates even under a parent, because the position is set after the
    /// parent is.
    /// </summary>
    static GameObject Make(string name, float x, float y, float z, string tag = "Untagged", Transform parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// The trigger box is 10 wide and spans from -15 to 15 in height around the ground. A
    /// helicopter flying at about 8 high, with its hook below it, is inside it.
    /// </summary>
    static void Place(string name, float x, float z, string tag)
    {
        GameObject place = Make(name, x, 0f, z, tag);
        BoxCollider box = place.AddComponent<BoxCollider>();
        box.size = new Vector3(10f, 30f, 10f);
        box.isTrigger = true;
        LoadingPlace loadingPlace = place.AddComponent<LoadingPlace>();
        loadingPlace.LocationName = name;
        loadingPlace.Difficulty = 1.5f;
    }

    static int Main()
    {
        // With a fixed seed, Random gives the same numbers on every run.
        UnityEngine.Random.InitState(1);
        PlayerPrefs.SetInt("upgrade_0_4", 3);
        // A box 1 thick centred at -0.5, so its top is at height 0.
        Make("Ground", 0f, -0.5f, 0f).AddComponent<BoxCollider>().size = new Vector3(1000f, 1f, 1000f);
        Place("Central Hospital", 60f, 0f, "Helipad");
        Place("Old Harbour", -40f, 80f, "Helipad");
        Place("Rail Yard", 80f, 90f, "HeavyCargoLoadingPlace");
        Place("Steel Works", -90f, -60f, "HeavyCargoLoadingPlace");

        // The helicopter, its controls and the hook.
        GameObject player = Make("Helicopter", 0f, 10f, 0f, "Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 4f);
        ChopperControls chopper = player.AddComponent<ChopperControls>();
        chopper.slider = Make("Slider", 0f, 0f, 0f).AddComponent<Slider>();
        chopper.slider.minValue = -5f;
        chopper.slider.maxValue = 10f;
        chopper.QuaternionsParent = Make("QuaternionsParent", 0f, 0f, 0f).transform;
        chopper.ForwardLimit = Make("ForwardLimit", 0f, 0f, 0f, parent: chopper.QuaternionsParent);
        chopper.ForwardLimit.transform.localRotation = Quaternion.Euler(20f, 0f, 0f);
        chopper.BackLimit = Make("BackLimit", 0f, 0f, 0f, parent: chopper.QuaternionsParent);
        chopper.BackLimit.transform.localRotation = Quaternion.Euler(-20f, 0f, 0f);
        chopper.LowOnFuelWarning = Make("LowOnFuelWarning", 0f, 0f, 0f);
        chopper.SpeedText = Make("SpeedText", 0f, 0f, 0f).AddComponent<Text>();
        Make("Rotor", 0f, 11f, 0f, parent: player.transform).AddComponent<ChopperRotorAutoRotation>().RotorAxis = Vector3.up;
        GameObject hook = Make("Hook", 0f, 4f, 0f, "Hook", player.transform);
        hook.AddComponent<BoxCollider>().isTrigger = true;
        Text height = Make("HeightMeter", 0f, 0f, 0f).AddComponent<Text>();
        height.gameObject.AddComponent<HeightMeter>().Y_Multiplier = 1f;

        // The camera, the game and the menu.
        GameObject camera = Make("Main Camera", 0f, 15f, -12f, "MainCamera");
        camera.AddComponent<Camera>();
        CamLookAt camLookAt = camera.AddComponent<CamLookAt>();
        camLookAt.AimingPoint = Make("AimingPoint", 0f, 0f, 20f, parent: player.transform).transform;
        camLookAt.CameraPositions = new[] { Make("CameraBehind", 0f, 15f, -12f, parent: player.transform).transform };
        camLookAt.MarkOnTheGround = Make("MarkOnTheGround", 0f, 0f, 0f).transform;
        GameManager game = Make("GameManager", 0f, 0f, 0f).AddComponent<GameManager>();
        game.Player = player;
        MenuManagerCity menu = Make("MenuManagerCity", 0f, 0f, 0f).AddComponent<MenuManagerCity>();
        menu.MissionsButton = Make("MissionsButton", 0f, 0f, 0f);
        menu.SelectedMissionButton = Make("SelectedMissionButton", 0f, 0f, 0f);
        menu.ReleaseRopeButton = Make("ReleaseRopeButton", 0f, 0f, 0f);
        menu.WinPanel = Make("WinPanel", 0f, 0f, 0f);
        menu.LosePanel = Make("LosePanel", 0f, 0f, 0f);
        // Only the missions button starts shown. The flight loop stops as soon as either panel is
        // active, so both must start hidden.
        menu.SelectedMissionButton.SetActive(false);
        menu.ReleaseRopeButton.SetActive(false);
        menu.WinPanel.SetActive(false);
        menu.LosePanel.SetActive(false);

        // The missions: three info texts, the arrow, and a blank box for every heavy cargo's art.
        CityMissionGenerator missions = Make("CityMissionGenerator", 0f, 0f, 0f).AddComponent<CityMissionGenerator>();
        missions.MissionInfos = new UI_SetMissionInfoText[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject info = Make("MissionInfo" + i, 0f, 0f, 0f);
            info.AddComponent<Text>();
            missions.MissionInfos[i] = info.AddComponent<UI_SetMissionInfoText>();
        }
        missions.ui_PointingArrow = Make("Arrow", 0f, 0f, 0f).AddComponent<UI_PointingArrow>();
        GameObject prefabs = Make("Prefabs", 0f, 0f, 0f);
        // Under an inactive parent, the cargo template is left out of searches and trigger checks.
        // Copies of it get no parent, so they are active.
        prefabs.SetActive(false);
        GameObject cargo = Make("Blank cargo", 0f, 0f, 0f, parent: prefabs.transform);
        cargo.AddComponent<Rigidbody>().isKinematic = true;
        cargo.AddComponent<ConfigurableJoint>();
        cargo.AddComponent<BigCargo>();
        Make("Box", 0f, 0f, 0f, parent: cargo.transform).AddComponent<BoxCollider>().size = new Vector3(3f, 2f, 6f);
        // All 14 slots hold the same blank cargo.
        missions.HeavyCargoPrefabs = new GameObject[14];
        for (int i = 0; i < missions.HeavyCargoPrefabs.Length; i++) missions.HeavyCargoPrefabs[i] = cargo;

        // Frames are 0.02 s long, so the 5000-frame limit is at most 100 s of game time.
        const float dt = 0.02f;
        Host.Frame(dt);
        Console.WriteLine("Offers:");
        for (int i = 0; i < 3; i++)
            Console.WriteLine("  " + i + ": " + missions.MissionInfos[i].GetComponent<Text>().text.Replace("\n", " | "));
        missions.BTN_SelectMission(0);
        Console.WriteLine("Picked offer 0: " + missions.SelectedCargo.Info);

        Rigidbody body = player.GetComponent<Rigidbody>();
        string shown = "";
        // Ends on a win, on a loss, or after 5000 frames.
        for (int frame = 0; frame < 5000 && !menu.WinPanel.activeSelf && !menu.LosePanel.activeSelf; frame++)
        {
            // The player: turn toward the goal with the stick, hold about 8 high, slider forward when facing it.
            Vector3 goal = missions.missionStatus == CityMissionGenerator.MissionStatus.FlyToLoadArea ? missions.SelectedCargo.LoadHere.position : missions.SelectedCargo.UnloadHere.position;
            Vector3 toGoal = goal - player.transform.position;
            Vector3 heading = chopper.QuaternionsParent.forward;
            // Angles are measured from +z toward +x, in radians. Error is the bearing to the goal
            // minus the current heading.
            float error = Mathf.Atan2(toGoal.x, toGoal.z) - Mathf.Atan2(heading.x, heading.z);
            // Wraps the error into -π to π so the turn takes the short way: 3.5 becomes 3.5 - 2π ≈
            // -2.78.
            error = (float)Math.IEEERemainder(error, 2.0 * Math.PI);
            // A gain of 3 means any error past 1/3 rad (about 19°) gives full stick.
            CrossPlatformInputManager.SetAxis("Horizontal", Mathf.Clamp(error * 3f, -1f, 1f));
            // Height error times 0.5 minus climb speed. Being 2 low and still gives 1. Being 2 low
            // while climbing at 1 gives 0, so it eases in without overshooting much.
            CrossPlatformInputManager.SetAxis("Vertical", Mathf.Clamp((8f - player.transform.position.y) * 0.5f - body.velocity.y, -1f, 1f));
            // Full slider only within 0.3 rad (about 17°) of the goal; otherwise 0, so it turns
            // nearly in place.
            chopper.slider.value = Math.Abs(error) < 0.3f ? chopper.slider.maxValue : 0f;
            Host.Frame(dt);

            string now = missions.missionStatus + ", fuel " + (int)chopper.Fuel + ", speed " + chopper.SpeedText.text + ", height " + height.text;
            // Printed only when the line changed and the frame is a multiple of 25 (every 0.5 s).
            // A change made in between waits for the next such frame.
            if (now != shown && frame % 25 == 0)
                Console.WriteLine("  " + (frame * dt).ToString("F1") + " s: " + (shown = now));
        }

        bool won = menu.WinPanel.activeSelf;
        Console.WriteLine(won ? "Delivered: the mission is won." : "The delivery was not won.");
        // Exit code 0 means the delivery was won.
        return won ? 0 : 1;
    }
}
