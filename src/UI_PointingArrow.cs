using UnityEngine;

public class UI_PointingArrow : MonoBehaviour
{
    Transform target;

    // Takes the goal of the mission in progress.
    public void SetTarget()
    {
        CityMissionGenerator city = CityMissionGenerator.instance;
        if (city != null && city.missionStatus == CityMissionGenerator.MissionStatus.FlyToLoadArea)
        {
            target = city.SelectedCargo.LoadHere;
        }
        else if (city != null && city.missionStatus == CityMissionGenerator.MissionStatus.FlyToUnloadArea)
        {
            target = city.SelectedCargo.UnloadHere;
        }
        else
        {
            target = FireMissionGenerator.instance.SelectedFireSingle.transform;
        }
    }

    void Update()
    {
        if (target == null)
            return;

        // The goal's bearing from the player's heading, clockwise; the arrow turns about its z axis.
        Transform pltr = GameManager.instance.Player.transform;
        Vector3 toTarget = target.position - pltr.position;
        float bearing = (Mathf.Atan2(toTarget.x, toTarget.z) - Mathf.Atan2(pltr.forward.x, pltr.forward.z)) * Mathf.Rad2Deg;
        transform.localRotation = Quaternion.Euler(0f, 0f, -bearing);
    }
}
