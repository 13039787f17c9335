using UnityEngine;

public class FireSingle : MonoBehaviour
{
    public float power = 1f;
    public string PlaceName;

    // A stronger fire holds more: it starts with its power.
    float fireLeft;

    void Awake()
    {
        fireLeft = power;
    }

    public void Watering(float waterPower)
    {
        // Water drains the fire per second. Power 1 watered at 0.5 goes out after 2 s.
        fireLeft -= waterPower * Time.deltaTime;
        FireMissionGenerator.instance.SetFireBar(fireLeft / power);
        if (fireLeft <= 0f)
        {
            gameObject.SetActive(false);
            FireMissionGenerator.instance.DeactivateWaterBeams();
            MenuManagerCity.instance.Win();
        }
    }
}
