/*
 * Creates cargo-delivery offers and runs the one the player picks. Awake collects the light and
 * heavy loading places by tag, and the Cargo constructor then reads them through the singleton.
 * BTN_MissionButton generates three offers only when no list is pending and fills the MissionInfos
 * texts. BTN_SelectMission stores the choice, switches menu buttons, sets the status and arrow,
 * spawns heavy cargo and clears the flag so the next press rolls a new list.
 */
using UnityEngine;

public class CityMissionGenerator : MonoBehaviour
{
    public MissionStatus missionStatus;
    public UI_PointingArrow ui_PointingArrow;

    public GameObject[] HeavyCargoPrefabs;
    public GameObject HeavyCargo;

    GameObject[] HeavyCargoPlaces;
    GameObject[] LightCargoPlaces;

    bool ListGenerated = false;

    public UI_SetMissionInfoText[] MissionInfos;

    public Cargo[] AvailableCargo;
    public Cargo SelectedCargo;


    //Singleton
    private static CityMissionGenerator _instance;
    /// <summary>
    /// Finds the scene instance on first access and caches it. Cargo constructors depend on this.
    /// </summary>
    public static CityMissionGenerator instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CityMissionGenerator>();
            }
            return _instance;
        }
    }

    [HideInInspector]
    string[] LightCargoNames = {
        "mail-bag", 
        "flower seeds",
        "document case", 
        "brushwork collection",
        "jewels assemblage",
        "manual container",
        "freezed innards",
        "blackout product",
        "basket of kittens",
        "repair parts",
        "medicial supplies",
        "instruments",
        "fireworks",
        "important freight",
        "big weight",
        "core lading",
        "lordly burden",
        "air cargo",
        "chocolate cake",
        "black box", 
        "gold bars",
        "biomaterial case",
        "pouch with stardust",
        "stock photography",
        "rare materials",
        "collectors books",
        "mysterious box",
        "expensive toys",
        "first strike rations" };

    /// <summary>
    /// A heavy cargo's Index picks both its name here and its prefab in HeavyCargoPrefabs. The
    /// prefab array therefore needs at least as many entries as this list, 14.
    /// </summary>
    [HideInInspector]
    string[] HeavyCargoNames = {
        "red container", 
        "yellow container", 
        "blue сontainer",
        "rusty container",
        "tank car",
        "tank with milk",
        "tank with oil",
        "school bus",
        "metal girder",
        "concrete pipe",
        "concrete beam",
        "concrete block",
        "concrete roadblock",
        "a lot of mail"
    };

    void Awake()
    {

        // A Cargo needs at least one place of its kind. With exactly one, load and unload coincide
        // and the constructor logs an error and pauses the editor.
        LightCargoPlaces = GameObject.FindGameObjectsWithTag("Helipad");
        HeavyCargoPlaces = GameObject.FindGameObjectsWithTag("HeavyCargoLoadingPlace");
        

    }

    void Start()
    {
        BTN_MissionButton();
    }

    public void SpawnHeavyCargo()
    {
        // The prefab matching the rolled name index appears at the load point with no rotation.
        HeavyCargo = Instantiate(HeavyCargoPrefabs[SelectedCargo.Index], SelectedCargo.LoadHere.position, Quaternion.identity);
    }

    public void BTN_MissionButton()
    {
        // The flag keeps the same offers across repeated presses until a mission is selected.
        if (!ListGenerated)
        {
            GenerateMissionList();
            ListGenerated = true;
        }
    }

    public void GenerateMissionList()
    {
        // The integer Range excludes 2, so this is a 50/50 split between two light plus one heavy
        // and one light plus two heavy.
        if (Random.Range(0, 2) > 0)
        {
            AvailableCargo = new Cargo[] {
            new Cargo(CargoType.Light),
            new Cargo(CargoType.Light),
            new Cargo(CargoType.Heavy)
        };
        }
        else
        {
            AvailableCargo = new Cargo[] {
            new Cargo(CargoType.Light),
            new Cargo(CargoType.Heavy),
            new Cargo(CargoType.Heavy)
        };
        }


        // Each MissionInfos entry shows the offer at the same index, so there can be no more than
        // three entries.
        for (int i = 0; i < MissionInfos.Length; i++)
        {
            MissionInfos[i].GenerateText(AvailableCargo[i]);
        }
    }

    public void BTN_SelectMission(int index)
    {
        SelectedCargo = AvailableCargo[index];
        MenuManagerCity.instance.MissionsButton.SetActive(false);
        MenuManagerCity.instance.SelectedMissionButton.SetActive(true);
        missionStatus = MissionStatus.FlyToLoadArea;
        ui_PointingArrow.SetTarget();

        // Only heavy cargo gets a spawned object and the rope release button.
        if (SelectedCargo.cargoType == CargoType.Heavy)
        {
            SpawnHeavyCargo();
            MenuManagerCity.instance.ReleaseRopeButton.SetActive(true);
        }
        
        // Clearing the flag makes the next missions-button press generate fresh offers.
        ListGenerated = false;
    }

    public void LoadCargo()
    {
        Debug.Log("I shouldn't be there!");
        // Moves the mission to its delivery leg and repoints the arrow.
        missionStatus = MissionStatus.FlyToUnloadArea;
        ui_PointingArrow.SetTarget();
    }

    public void UnloadCargo()
    {
        MenuManagerCity.instance.Win();
    }

    [System.Serializable]
    public class Cargo
    {
        public string CargoName;
        public CargoType cargoType;
        public int Index;
        public Transform LoadHere;
        public Transform UnloadHere;
        public string Info;
        float Distance;
        public int MoneyReward;

        public Cargo(CargoType type)
        {
            cargoType = type;
            

            if (cargoType == CargoType.Heavy)
            {
                Index = Random.Range(0, CityMissionGenerator.instance.HeavyCargoNames.Length);
                CargoName = CityMissionGenerator.instance.HeavyCargoNames[Index];
                int LoadIndex = Random.Range(0, CityMissionGenerator.instance.HeavyCargoPlaces.Length);
                LoadHere = CityMissionGenerator.instance.HeavyCargoPlaces[LoadIndex].transform;
                // Rerolls until the unload index differs from the load index. With two places the
                // unload place is forced to the other one.
                int UnloadIndex = LoadIndex;
                if (CityMissionGenerator.instance.HeavyCargoPlaces.Length > 1)
                {
                    while (UnloadIndex == LoadIndex)
                        UnloadIndex = Random.Range(0, CityMissionGenerator.instance.HeavyCargoPlaces.Length);
                }
                else
                {
                    Debug.LogError("Heavy Susla-huyusla");
                    Debug.Break();
                }
                UnloadHere = CityMissionGenerator.instance.HeavyCargoPlaces[UnloadIndex].transform;
                
            }
            else if (cargoType == CargoType.Light)
            {
                Index = Random.Range(0, CityMissionGenerator.instance.LightCargoNames.Length);
                CargoName = CityMissionGenerator.instance.LightCargoNames[Index];
                int LoadIndex = Random.Range(0, CityMissionGenerator.instance.LightCargoPlaces.Length);
                LoadHere = CityMissionGenerator.instance.LightCargoPlaces[LoadIndex].transform;
                int UnloadIndex = LoadIndex;
                if (CityMissionGenerator.instance.LightCargoPlaces.Length > 1)
                {
                    while (UnloadIndex == LoadIndex)
                        UnloadIndex = Random.Range(0, CityMissionGenerator.instance.LightCargoPlaces.Length);
                } else
                {
                    Debug.LogError("Light Susla-huyusla");
                    Debug.Break();
                }
                UnloadHere = CityMissionGenerator.instance.LightCargoPlaces[UnloadIndex].transform;
            }


            Distance = (LoadHere.position - UnloadHere.position).magnitude;

            // Reads upgrade slot 4 of the selected helicopter. GetInt gives 0 for a missing key,
            // which makes the reward 0.
            int prestige = PlayerPrefs.GetInt("upgrade_" + MenuManagerCity.instance.SelectedHelicopter + "_" + 4);

            Debug.Log("Prestige: " + prestige);

            // Example: distance 300, difficulties 2 and 1.5, prestige 5 gives 300*2*1.5*5/15 =
            // 300, then ×0.8–1.2 gives 240–360, truncated to int. Both places need a LoadingPlace
            // component.
            MoneyReward = (int)(
                Distance * 
                LoadHere.GetComponent<LoadingPlace>().Difficulty * 
                UnloadHere.GetComponent<LoadingPlace>().Difficulty * prestige / 15f * Random.Range(0.8f, 1.2f));
            Info = "Deliver " + CargoName + " from " + LoadHere.GetComponent<LoadingPlace>().LocationName + " to the " + UnloadHere.GetComponent<LoadingPlace>().LocationName;
        }

    }

    

    

    public enum CargoType
    {
        Light, 
        Heavy
    }

    /// <summary>
    /// The field default is notTaken, the first value.
    /// </summary>
    public enum MissionStatus
    {
        notTaken, 
        FlyToLoadArea, 
        FlyToUnloadArea
    }

}
