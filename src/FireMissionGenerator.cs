/*
 * Offers three firefighting missions and starts the chosen one. Pressing the missions button hides
 * the fire UI and generates offers once: one biased toward a weak fire and two random. Selecting
 * an offer clones that offer's FireSingle template, activates the clone and records it as
 * SelectedFireSingle, which WaterHelper waters. It also switches the menu and starts the timer at
 * the offer's FireTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class FireMissionGenerator : MonoBehaviour
{
    private static FireMissionGenerator _instance;

    public MissionStatus missionStatus;
    public FirePlace[] AvailableFirePlaces;
    public FirePlace SelectedFirePlace;

    public FireSingle[] PossibleFireSingles;
    public FireSingle SelectedFireSingle;

    bool ListGenerated = false;

    public UI_SetMissionInfoText[] MissionInfos;
    public UI_PointingArrow ui_PointingArrow;

    public GameObject FireIntensityBar;
    public GameObject FireTimer;
    public UI_Timer ui_Timer;
    public Image FireBar;

    public WaterBeam[] waterBeams;

    //Singleton
    public static FireMissionGenerator instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<FireMissionGenerator>();
            }
            return _instance;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        BTN_MissionButton();
    }

    public void SetFireBar(float percentage)
    {
        // Takes 0..1, the range of Image.fillAmount.
        FireBar.fillAmount = percentage;
    }

    public void BTN_MissionButton()
    {

        // The fire bar and timer are hidden on every press, even when the existing offers are
        // kept.
        FireIntensityBar.SetActive(false);
        FireTimer.SetActive(false);

        if (!ListGenerated)
        {
            GenerateMissionList();
            ListGenerated = true;
        }



    }

    public void GenerateMissionList()
    {

        AvailableFirePlaces = new FirePlace[] {
            new FirePlace(false),
            new FirePlace(true),
            new FirePlace(true)
        };

        for (int i = 0; i < MissionInfos.Length; i++)
        {
            MissionInfos[i].GenerateText(AvailableFirePlaces[i]);
        }

    }

    public void BTN_SelectMission(int index)
    {

        // Spawns a copy at the template's pose and leaves the template as it was, so the same
        // place can be offered again.
        GameObject SpawnedFire = Instantiate(AvailableFirePlaces[index].fireSingle.gameObject, AvailableFirePlaces[index].fireSingle.transform.position, AvailableFirePlaces[index].fireSingle.transform.rotation);
        SpawnedFire.SetActive(true);
        SelectedFireSingle = SpawnedFire.GetComponent<FireSingle>();

        SelectedFirePlace = AvailableFirePlaces[index];
        MenuManagerCity.instance.MissionsButton.SetActive(false);
        MenuManagerCity.instance.SelectedMissionButton.SetActive(true);
        missionStatus = MissionStatus.taken;
        ui_PointingArrow.SetTarget();
        ListGenerated = false;

        FireIntensityBar.SetActive(true);
        ui_Timer.timer = SelectedFirePlace.FireTime;
        FireTimer.SetActive(true);

    }

    public void DeactivateWaterBeams()
    {
        for (int i = 0; i < waterBeams.Length; i++)
        {
            waterBeams[i].DeactivateWaterCannon();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    [System.Serializable]
    public class FirePlace
    {

        public int Index;
        public FireSingle fireSingle;
        public float firePower;

        float Dist;
        public int MoneyReward;
        public string Info;
        public float FireTime;

        public FirePlace()
        {

        }

        /// <summary>
        /// With Rand false, draws up to 20 fires and stops at the first with power below 1 by
        /// pushing j to 20. If none qualifies, the last draw stands.
        /// </summary>
        public FirePlace(bool Rand)
        {



            if (Rand)
            {
                Index = Random.Range(0, FireMissionGenerator.instance.PossibleFireSingles.Length);
            } else
            {
                for (int j = 0; j < 20; j++)
                {
                    Index = Random.Range(0, FireMissionGenerator.instance.PossibleFireSingles.Length);
                    fireSingle = FireMissionGenerator.instance.PossibleFireSingles[Index];
                    firePower = fireSingle.power;
                    if (firePower < 1)
                        j = 20;
                }
            }

            fireSingle = FireMissionGenerator.instance.PossibleFireSingles[Index];
            firePower = fireSingle.power;
            // Distance is measured from the chopper's position at generation time, so
            // ChopperControls.instance must exist then.
            Dist = (ChopperControls.instance.transform.position - fireSingle.transform.position).magnitude;
            // The random factor scales only the second term. Example: Dist 200 and power 2 give
            // min(120,200) + 60*1.6*1.0 = 216 s.
            FireTime = Mathf.Min(120f, Dist) + 60f * (1f + firePower * 0.3f) * Random.Range(0.8f, 1.2f);
            // 216 s × 3 × 0.8–1.2 gives a reward of about 518–777, truncated.
            MoneyReward = (int)(FireTime * 3f  * Random.Range(0.8f, 1.2f));
            Debug.Log("Index = " + Index + " Money:" + Dist * (1f + firePower * 0.3f) / 15 * Random.Range(0.8f, 1.2f));
            Info = "Put out the fire at " + fireSingle.PlaceName + " for no more than " + (int)FireTime + " seconds";
        }



    }

    public enum FirePower
    {
        weak, 
        medium,
        strong
    }

    public enum MissionStatus
    {
        notTaken, 
        taken
    }

}
