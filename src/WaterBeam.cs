/*
 * Runs one water cannon. It sets the particle emission rate, shows or hides the WaterHelper
 * trigger, tints its button and drains ChopperControls water while on. The button flips the state
 * but refuses to turn on without water. Update drains water per second and shuts the cannon off
 * when the tank empties. Number keys 1 and 2 switch emission directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaterBeam : MonoBehaviour
{
    public ParticleSystem partSyst;
    ParticleSystem.EmissionModule em;
    public GameObject WaterHelper;
    bool WaterCannon;
    public Image MyButton;

    public float MaxParticles = 20f;
    public float WaterSpendPerSecond = 5f;

    // Start is called before the first frame update
    void Start()
    {
        em = partSyst.emission;
    }

    public void ActivateWaterCannon()
    {
        WaterHelper.SetActive(true);
        em = partSyst.emission;
        // Emits a constant MaxParticles per second, 20 by default.
        em.rate = new ParticleSystem.MinMaxCurve(MaxParticles);
    }

    /// <summary>
    /// Grey marks the cannon as on and white as off.
    /// </summary>
    void SetWaterCannon(bool how)
    {
        WaterCannon = how;
        if (WaterCannon)
        {
            MyButton.color = Color.grey;
        } else
        {
            MyButton.color = Color.white;
        }
    }

    public void DeactivateWaterCannon()
    {
        SetWaterCannon(false);
        WaterHelper.SetActive(false);
        em = partSyst.emission;
        em.rate = new ParticleSystem.MinMaxCurve(0f);
    }

    public void BTN_PressWaterCannon()
    {
        // The state is flipped first, then checked: with no water it is forced back off, and the
        // off branch below clears the emission and helper.
        SetWaterCannon(!WaterCannon);
        if (CanUseWater())
        {
            if (WaterCannon)
            {
                ActivateWaterCannon();
            }
        } else
        {
            SetWaterCannon(false);
        }

        
        if (!WaterCannon)
        {
            DeactivateWaterCannon();
        }


    }

    bool CanUseWater()
    {

        if (ChopperControls.instance.Water > 0)
        {
            return true;
        } else
        {
            // Clamps an overdrawn tank back to 0, since the last frame of draining can push it
            // below zero.
            ChopperControls.instance.Water = 0f;
            return false;
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (WaterCannon)
        {
            // At 5 per second, 12 units of water last 2.4 s.
            ChopperControls.instance.Water -= WaterSpendPerSecond * Time.deltaTime;
            if (!CanUseWater())
            {
                SetWaterCannon(false);
                DeactivateWaterCannon();
            }
        }
        
        // The debug keys change emission without touching WaterCannon, so water isn't drained for
        // a cannon turned on this way.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Debug.Log("Activate!");
            ActivateWaterCannon();
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Debug.Log("Deactivate!");
            DeactivateWaterCannon();
        }
    }
}
