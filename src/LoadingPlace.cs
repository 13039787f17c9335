using UnityEngine;

public class LoadingPlace : MonoBehaviour
{
    public float Difficulty = 1f;
    public string LocationName;

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;

        // Any Player entering a Helipad sets the landing flag, whatever the mission stage.
        if (CompareTag("Helipad"))
            ChopperControls.instance.OnTheHelipad = true;

        // Light cargo is loaded and delivered by landing; heavy cargo goes by the hook (BigCargo).
        CityMissionGenerator generator = CityMissionGenerator.instance;
        if (generator.SelectedCargo == null || generator.SelectedCargo.cargoType != CityMissionGenerator.CargoType.Light)
            return;

        // A place acts only as the selected cargo's own load or unload place, and only in the
        // matching stage. Entering any other place does nothing.
        if (generator.missionStatus == CityMissionGenerator.MissionStatus.FlyToLoadArea && generator.SelectedCargo.LoadHere == transform)
        {
            generator.LoadCargo();
        }
        else if (generator.missionStatus == CityMissionGenerator.MissionStatus.FlyToUnloadArea && generator.SelectedCargo.UnloadHere == transform)
        {
            generator.UnloadCargo();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") && CompareTag("Helipad"))
            ChopperControls.instance.OnTheHelipad = false;
    }
}
