/*
 * Holds scene-wide references and helpers behind a lazily found singleton. Start caches the main
 * camera and the player transform that the projector check uses. SetDayNight picks day or night
 * lighting by chance, and the U key rerolls it at 50%. Every third ShowPauseAds call shows an ad.
 * Entering the base hides the tube and freezes time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{

    private static GameManager _instance;
    public GameObject Player;

    public LayerMask NotPlayer;

    public RectTransform AutoAimCrossHair;

    public Material skybox_day;

    public Light DirLight;

    public Color FogColorDay;
    public Color FogColorNight;

    public GameObject ConeOfLight;
    public Transform aimingPoint;
    Transform pltr;

    public GameObject ReturnToBaseTube;
    public GameObject Water;

    public Texture WaterDay;
    public Texture WaterNight;

    int pauseAdsCounter;

    //Singleton
    public static GameManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
            }
            return _instance;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        cam = Camera.main;
        pltr = Player.transform;

    }

    /// <summary>
    /// Values step by 10.
    /// </summary>
    public enum MissionStatePolice {FlyToCriminal = 0, ChaseCriminal = 10, ReturnToBase = 20, Finished = 30, Failed = 40};

    public enum MissionState
    {
        Destroy = 0, 
        ReturnToBase = 10,
        Finished = 20
    }

    public void SetDayNight(float DayChance)
    {
        // With DayChance 0.7, about 70% of calls choose day. The night branch leaves the skybox as
        // it was.
        if (Random.Range(0f, 1f) < DayChance)
        {
            RenderSettings.skybox = skybox_day;
            RenderSettings.ambientIntensity = 1f;
            DirLight.intensity = 0.6f;
            RenderSettings.fogColor = FogColorDay;
            Water.GetComponent<Renderer>().material.SetTexture("_ReflectiveColor", WaterDay);
        } else
        {
            RenderSettings.ambientIntensity = 0.1f;
            DirLight.intensity = 0.25f;
            RenderSettings.fogColor = FogColorNight;
            Water.GetComponent<Renderer>().material.SetTexture("_ReflectiveColor", WaterNight);
        }
    }

    float AutoAimTimer;

    Transform AutoAimTarget;

    Camera cam;

    /// <summary>
    /// Casts from the camera through aimingPoint, against NotPlayer layers only, for up to 1000
    /// units. The result is true when the hit point's object lies within √300 ≈ 17.3 units of the
    /// criminal.
    /// </summary>
    bool CheckIfCriminalInProjector()
    {


        Vector3 directDownDirection = (aimingPoint.position - pltr.position).normalized;
        Vector3 startAim = pltr.position + directDownDirection * (pltr.position.y - PoliceMissionGenerator.instance.Criminal.transform.position.y)/(pltr.position.y - aimingPoint.position.y);
        Debug.Log(startAim);

        Ray ray = new Ray(cam.transform.position, aimingPoint.transform.position - cam.transform.position);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 1000, NotPlayer))
        {
            if ((hit.transform.position - PoliceMissionGenerator.instance.Criminal.transform.position).sqrMagnitude > 300f)
            {

                return false;
            }
            else
            {

                return true;
            }

        } else
        {

            return false;
        }
    }

    public void ShowPauseAds()
    {
        pauseAdsCounter++;
        // Calls 1 and 2 do nothing. Call 3 shows the ad and resets the count.
        if (pauseAdsCounter >= 3)
        {
            pauseAdsCounter = 0;
            ShowADS();
        }
    }

    public void ShowADS()
    {
        GBNHZshow.Instance.ShowNow();
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.U))
        {
            SetDayNight(0.5f);
        }

    }

    public void BTN_EnterBase()
    {
        ReturnToBaseTube.SetActive(false);
        // A time scale of 0 makes Time.deltaTime 0, so timers such as the cars' ChaseTimer stop
        // advancing.
        Time.timeScale = 0f;
    }



}
