/*
 * Static helpers build in code each scene the tests need and advance it by fixed frames. Make and
 * Box are the building blocks. Chopper clears the world through Host.Clear, seeds the random
 * generator and sets up the player helicopter with GameManager and MenuManagerCity. City and Fire
 * call Chopper first, add their own objects and end with one frame, so new components have run
 * once before a test reads them.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds in code what the game's scenes hold, with the fields the scene would set.
static class Scene
{
    public static GameObject Make(string name, Vector3 position, string tag = "Untagged", Transform parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        // Parenting happens before positioning, so the given position is a world position even
        // under a moved parent, as with the water helper under the chopper.
        go.transform.SetParent(parent);
        go.transform.position = position;
        return go;
    }

    public static BoxCollider Box(GameObject go, Vector3 size, bool isTrigger = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    public static void Run(float seconds)
    {
        // Frames are steps of 0.02 seconds, 50 per second, rounded to the nearest count: Run(1f)
        // gives 50 frames, Run(0.26f) gives 13 and Run(0.1f) gives 5. The added half keeps a
        // product just under a whole number from losing a frame.
        for (int frame = 0; frame < (int)(seconds * 50f + 0.5f); frame++) Host.Frame(0.02f);
    }

    // An empty scene with the player's helicopter at the given height, GameManager and MenuManagerCity.
    public static ChopperControls Chopper(float height = 20f)
    {
        Host.Clear();
        // A fixed seed makes every random pick repeat from run to run.
        Random.InitState(7);
        GameObject player = Make("Player", new Vector3(0f, height, 0f), "Player");
        player.AddComponent<Rigidbody>();
        Box(player, new Vector3(2f, 2f, 4f));
        ChopperControls chopper = player.AddComponent<ChopperControls>();
        chopper.slider = Make("Slider", Vector3.zero).AddComponent<Slider>();
        chopper.slider.minValue = -5f;
        chopper.slider.maxValue = 10f;
        chopper.QuaternionsParent = Make("QuaternionsParent", Vector3.zero).transform;
        chopper.ForwardLimit = Make("ForwardLimit", Vector3.zero, parent: chopper.QuaternionsParent);
        // The two limits are tilted 20 degrees either way about the x axis under
        // QuaternionsParent.
        chopper.ForwardLimit.transform.localRotation = Quaternion.Euler(20f, 0f, 0f);
        chopper.BackLimit = Make("BackLimit", Vector3.zero, parent: chopper.QuaternionsParent);
        chopper.BackLimit.transform.localRotation = Quaternion.Euler(-20f, 0f, 0f);
        chopper.LowOnFuelWarning = Make("LowOnFuelWarning", Vector3.zero);
        chopper.SpeedText = Make("SpeedText", Vector3.zero).AddComponent<Text>();

        GameManager game = Make("GameManager", Vector3.zero).AddComponent<GameManager>();
        game.Player = player;
        MenuManagerCity menu = Make("MenuManagerCity", Vector3.zero).AddComponent<MenuManagerCity>();
        menu.MissionsButton = Make("MissionsButton", Vector3.zero);
        menu.SelectedMissionButton = Make("SelectedMissionButton", Vector3.zero);
        menu.ReleaseRopeButton = Make("ReleaseRopeButton", Vector3.zero);
        menu.WinPanel = Make("WinPanel", Vector3.zero);
        menu.LosePanel = Make("LosePanel", Vector3.zero);
        // Both panels start hidden, so a test can tell a win from a loss by which one becomes
        // active.
        menu.WinPanel.SetActive(false);
        menu.LosePanel.SetActive(false);
        return chopper;
    }

    // The city scene: two helipads, two heavy cargo places, the mission generator with its texts,
    // arrow and a blank heavy cargo; prestige is what the upgrade screen saved.
    public static CityMissionGenerator City(int prestige = 3)
    {
        Chopper(10f);
        // The value is stored before the generator is added, so it is in place by the generator's
        // first frame.
        PlayerPrefs.SetInt("upgrade_0_4", prestige);
        // A 1000 by 1000 ground slab whose top face lies at y = 0.
        Box(Make("Ground", new Vector3(0f, -0.5f, 0f)), new Vector3(1000f, 1f, 1000f));
        Place("Hospital", new Vector3(60f, 0f, 0f), "Helipad");
        Place("Harbour", new Vector3(-40f, 0f, 80f), "Helipad");
        Place("Rail Yard", new Vector3(80f, 0f, 90f), "HeavyCargoLoadingPlace");
        Place("Steel Works", new Vector3(-90f, 0f, -60f), "HeavyCargoLoadingPlace");
        // The hook is a trigger tagged "Hook" and a child of the player, placed at world height 6,
        // which is 4 units below the player at height 10.
        Make("Hook", new Vector3(0f, 6f, 0f), "Hook", GameManager.instance.Player.transform).AddComponent<BoxCollider>().isTrigger = true;

        CityMissionGenerator missions = Make("CityMissionGenerator", Vector3.zero).AddComponent<CityMissionGenerator>();
        missions.MissionInfos = new UI_SetMissionInfoText[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject info = Make("Info", Vector3.zero);
            info.AddComponent<Text>();
            missions.MissionInfos[i] = info.AddComponent<UI_SetMissionInfoText>();
        }
        missions.ui_PointingArrow = Make("Arrow", Vector3.zero).AddComponent<UI_PointingArrow>();
        GameObject prefabs = Make("Prefabs", Vector3.zero);
        // The inactive holder keeps the cargo template under it inactive in the hierarchy, so the
        // template never acts on its own.
        prefabs.SetActive(false);
        GameObject cargo = Make("Cargo", Vector3.zero, parent: prefabs.transform);
        cargo.AddComponent<Rigidbody>().isKinematic = true;
        cargo.AddComponent<ConfigurableJoint>();
        cargo.AddComponent<BigCargo>();
        Box(Make("Box", Vector3.zero, parent: cargo.transform), new Vector3(3f, 2f, 6f));
        // All 14 slots hold the same template, so whichever index the generator picks yields the
        // same cargo.
        missions.HeavyCargoPrefabs = new GameObject[14];
        for (int i = 0; i < 14; i++) missions.HeavyCargoPrefabs[i] = cargo;
        // One frame lets the generator and the info texts start before the test looks at the
        // offers.
        Host.Frame(0.02f);
        return missions;
    }

    static void Place(string name, Vector3 position, string tag)
    {
        // A place is a 10 by 30 by 10 trigger volume with a LoadingPlace named after the object
        // and set to difficulty 2.
        GameObject place = Make(name, position, tag);
        Box(place, new Vector3(10f, 30f, 10f), true);
        LoadingPlace loadingPlace = place.AddComponent<LoadingPlace>();
        loadingPlace.LocationName = name;
        loadingPlace.Difficulty = 2f;
    }

    // The fire scene: a weak and a strong fire as templates, the generator with its bar, timer and
    // texts, and one water cannon whose helper reaches (0, 40, 30).
    public static FireMissionGenerator Fire()
    {
        // The chopper hovers at 60, so the helper's world position of (0, 40, 30) is offset by (0,
        // -20, 30) from it.
        ChopperControls chopper = Chopper(60f);
        FireMissionGenerator fires = Make("FireMissionGenerator", Vector3.zero).AddComponent<FireMissionGenerator>();
        // Town Hall is strong (power 3) and far away at (100, 0, 100), while Old Mill is weak
        // (0.5) and sits exactly where the helper reaches.
        fires.PossibleFireSingles = new[] { FireTemplate("Town Hall", 3f, new Vector3(100f, 0f, 100f)), FireTemplate("Old Mill", 0.5f, new Vector3(0f, 40f, 30f)) };
        // One object carries both the Text and the UI_SetMissionInfoText.
        fires.MissionInfos = new[] { Make("Info", Vector3.zero).AddComponent<Text>().gameObject.AddComponent<UI_SetMissionInfoText>() };
        fires.ui_PointingArrow = Make("Arrow", Vector3.zero).AddComponent<UI_PointingArrow>();
        fires.FireIntensityBar = Make("FireIntensityBar", Vector3.zero);
        fires.FireBar = fires.FireIntensityBar.AddComponent<Image>();
        fires.FireTimer = Make("FireTimer", Vector3.zero);
        fires.FireTimer.AddComponent<Text>();
        // The timer component and its Text share FireTimer, the object whose text the tests read
        // as the countdown.
        fires.ui_Timer = fires.FireTimer.AddComponent<UI_Timer>();

        WaterBeam beam = Make("WaterBeam", Vector3.zero).AddComponent<WaterBeam>();
        beam.partSyst = beam.gameObject.AddComponent<ParticleSystem>();
        beam.MyButton = Make("WaterButton", Vector3.zero).AddComponent<Image>();
        beam.WaterHelper = Make("WaterHelper", new Vector3(0f, 40f, 30f), parent: chopper.transform);
        beam.WaterHelper.AddComponent<WaterHelper>();
        Box(beam.WaterHelper, Vector3.one, true);
        // The helper starts inactive, and switching the cannon on is what activates it.
        beam.WaterHelper.SetActive(false);
        fires.waterBeams = new[] { beam };
        Host.Frame(0.02f);
        return fires;
    }

    static FireSingle FireTemplate(string place, float power, Vector3 position)
    {
        // Each template is a 4-unit trigger cube tagged "Fire" and left inactive, and selecting a
        // mission activates a separate fire rather than the template.
        GameObject fire = Make("Fire", position, "Fire");
        Box(fire, new Vector3(4f, 4f, 4f), true);
        FireSingle single = fire.AddComponent<FireSingle>();
        single.PlaceName = place;
        single.power = power;
        fire.SetActive(false);
        return single;
    }
}
