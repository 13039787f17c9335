using UnityEngine;

public class WaterHelper : MonoBehaviour
{
    public bool DestroyingFire;
    public float WaterPower = 1f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (DestroyingFire)
        {
            // Waters the currently selected fire every frame while inside any Fire trigger; the
            // selected fire must exist by then.
            FireMissionGenerator.instance.SelectedFireSingle.Watering(WaterPower);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Fire"))
        {
            // One bool for all fires, so leaving one of two overlapping fires stops watering.
            DestroyingFire = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Fire"))
        {
            DestroyingFire = false;
        }
    }

    // Turned off inside a fire, or with the fire put out, no exit comes: the next watering starts clean.
    private void OnDisable()
    {
        DestroyingFire = false;
    }



}
