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
        for (float t = 0f; t < seconds; t += 0.02f) Host.Frame(0.02f);
    }

    // An empty scene with the player's helicopter at the given height, GameManager and MenuManagerCity.
    public static ChopperControls Chopper(float height = 20f)
    {
        Host.Clear();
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
        menu.WinPanel.SetActive(false);
        menu.LosePanel.SetActive(false);
        return chopper;
    }
}
