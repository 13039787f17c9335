using UnityEngine;
using UnityEngine.UI;

public class HeightMeter : MonoBehaviour
{
    Transform pltr;
    Text txt;
    public float Y_Offset;
    public float Y_Multiplier;
    // Start is called before the first frame update
    void Start()
    {
        txt = GetComponent<Text>();
        pltr = GameManager.instance.Player.transform;

    }

    // Update is called once per frame
    void Update()
    {
        // Shown height is world Y times Y_Multiplier plus Y_Offset, cut to a whole number; e.g. 50
        // * 2 + 10 shows 110.
        txt.text = ((int)(pltr.position.y * Y_Multiplier + Y_Offset)).ToString();
    }
}
