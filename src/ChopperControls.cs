/*
 * Flies the player's helicopter. Update burns one unit of fuel per second away from the helipad,
 * shows the low fuel warning, calls MenuManagerCity.Die when fuel runs out, and refills water
 * below WaterHeight. FixedUpdate turns the slider into forward or backward tilt and thrust, turns
 * the input axes into yaw and lift, and softly caps the speed. After a death it spins and falls
 * until it stops moving or 10 seconds pass, then reports the crash.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class ChopperControls : MonoBehaviour
{
    float RotateHor = 100f;
    float SpeedVert = 250f;
    float SpeedForward = 50f;

    public float SpeedMultiplier = 1f;
    public float RotateMultiplier = 1f;

    private static ChopperControls _instance;

    public Slider slider;

    Transform tr;
    Rigidbody rb;
    float AxisHor;
    float AxisVert;
    float sliderValue;
    float sliderValueBeforeDeadZone;
    public Transform QuaternionsParent;

    public GameObject ForwardLimit;
    public GameObject BackLimit;
    Quaternion forwardLimit;
    Quaternion backLimit;
    float maxForwardValue;
    float maxBackValue;
    Quaternion TargetRotation ;
    Vector3 forw;

    public GameObject LowOnFuelWarning;
    public Text SpeedText;


    public float Fuel = 500f;
    public float FuelMax = 500f;


    public float Water=500f;
    public float WaterMax = 500f;
    public float WaterHeight = 50f;
    public float WaterGrabPerSecond = 7f;

    public bool OnTheHelipad;


    float FallTimer;
    float GlobalFallTimer;
    Vector3 DeathPosition;
    float sqrDist;




    /// <summary>
    /// Finds the component in the scene on first use and caches it; the result is null if none
    /// exists.
    /// </summary>
    public static ChopperControls instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ChopperControls>();
            }

            return _instance;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        tr = transform;

        // The slider's end values are kept to scale how far the body tilts.
        maxForwardValue = slider.maxValue;
        maxBackValue = slider.minValue;
    }

    // Update is called once per frame
    void Update()
    {
        if (!OnTheHelipad)
        {
            Fuel -= Time.deltaTime;
        }
        

        // The warning appears under 20 percent, e.g. under 100 when FuelMax is 500, and death
        // comes once fuel drops below zero.
        if (Fuel < (FuelMax * 0.2f))
        {
            LowOnFuelWarning.SetActive(true);
            if (Fuel < 0f)
            {
                MenuManagerCity.instance.Die();
            }
        }
        else
        {
            LowOnFuelWarning.SetActive(false);
        }

        if (tr.position.y < WaterHeight)
        {
            Water += WaterGrabPerSecond * Time.deltaTime;
            // Below WaterHeight water rises by WaterGrabPerSecond, 7 per second by default, and
            // never goes past WaterMax.
            Water = Mathf.Clamp(Water, 0f, WaterMax);
        }

    }
    void FixedUpdate()
    {
        if (!MenuManagerCity.instance.DieCycle)
        {
            forwardLimit = ForwardLimit.transform.rotation;
            backLimit = BackLimit.transform.rotation;


            if (OnTheHelipad)
            {
                sliderValueBeforeDeadZone = 0f;
            }
            else
            {
                // The raw slider value is smoothed over time, and on the helipad it is forced to
                // zero so the helicopter neither tilts nor pushes.
                sliderValueBeforeDeadZone = Mathf.Lerp(sliderValueBeforeDeadZone, slider.value, Time.deltaTime);
            }

            // Values between -1 and 3 fall in a dead zone and count as zero.
            if (sliderValueBeforeDeadZone <= -1f || sliderValueBeforeDeadZone >= 3f)
                sliderValue = sliderValueBeforeDeadZone;
            else sliderValue = 0f;

            if (sliderValue > 0)
            {
                sliderValue -= 3f;
                // Subtracting 3 makes forward input start at zero, e.g. slider maximum 10 and
                // value 6.5 gives t = 3.5 / 7 = 0.5, halfway toward forwardLimit.
                TargetRotation = Quaternion.Slerp(QuaternionsParent.rotation, forwardLimit, sliderValue / (maxForwardValue - 3f));
            }

            else
            {
                // E.g. slider minimum -5 and value -3 gives t = -2 / -4 = 0.5; a zero value gives
                // a negative t, which Quaternion.Slerp clamps to 0, so the rotation does not
                // change.
                TargetRotation = Quaternion.Slerp(QuaternionsParent.rotation, backLimit, (sliderValue + 1) / (maxBackValue + 1));
            }


            AxisVert = CrossPlatformInputManager.GetAxis("Vertical");
            AxisHor = CrossPlatformInputManager.GetAxis("Horizontal");
            QuaternionsParent.Rotate(Vector3.up * AxisHor * RotateHor * RotateMultiplier * Time.deltaTime, Space.World);

            // Lift comes from the vertical axis and push from the signed slider value along the
            // body's forward, so a negative value pushes backward.
            rb.AddForce(Vector3.up * Time.deltaTime * AxisVert * SpeedVert * SpeedMultiplier + QuaternionsParent.forward * sliderValue * Time.deltaTime * SpeedForward*SpeedMultiplier);


            float speedNum = rb.velocity.magnitude;
            if (speedNum > 10f * SpeedMultiplier)
            {
                // Above 10 times SpeedMultiplier, the velocity eases back toward the cap each step
                // instead of being cut at once.
                rb.velocity = Vector3.Lerp(rb.velocity, rb.velocity.normalized * 10f * SpeedMultiplier, Time.deltaTime);
            }
            // The shown speed is the real speed times 6.5 with the decimals dropped, e.g. 10 shows
            // as 65.
            SpeedText.text = ((int)(speedNum * 6.5f)).ToString();

            rb.MoveRotation(Quaternion.Slerp(tr.rotation, TargetRotation, Time.deltaTime * 1f));
        }
        else
        {
            transform.Rotate(Vector3.up * 300f * Time.deltaTime, Space.World);
            rb.AddForce(Vector3.down * 10f);

            FallTimer += Time.deltaTime;
            GlobalFallTimer += Time.deltaTime;
            if (FallTimer > 1f)
            {
                FallTimer = 0f;
                sqrDist = (tr.position - DeathPosition).sqrMagnitude;

                // Once a second, a move of more than about 1.41 units, the square root of 2,
                // within the first 10 seconds counts as still falling and stores the new position;
                // anything else counts as a crash.
                if(sqrDist > 2f && GlobalFallTimer < 10f)//Если значительно сдвинулись за секунду - значит еще падаем
                {
                    DeathPosition = transform.position;
                }
                else//Если не двинулись за секунду или падаем больше 10 секунд - разбиваемся
                {
                    GlobalFallTimer = 0f;
                    MenuManagerCity.instance.RealDieFromCollision();
                }
            }



        }
    }
}
