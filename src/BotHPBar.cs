/*
 * Shows a bot's health as a red bar and a white bar that share one unit of width, reading Stats
 * every frame and turning the bar to match the camera.
 */
using UnityEngine;

public class BotHPBar : MonoBehaviour
{
    public Transform camTrf;


    public Renderer rend;
    public Transform redBar;
    public Transform whiteBar;

    public float percentage;

    public Stats stats;

    // Start is called before the first frame update
    void Start()
    {
        if (camTrf == null)
            camTrf = Camera.main.transform;

        if (rend == null)
            rend = GetComponentInChildren<Renderer>();


    }

    // Update is called once per frame
    void Update()
    {
        if(!stats.isDead)
            percentage =  stats.HP/ stats.Max_HP;
        else
        {
            percentage = 0f;
            // On death the bar's own GameObject is switched off, which also stops this Update.
            gameObject.SetActive(false);
        }

        if (rend.isVisible)
        {
            redBar.localScale = new Vector3(percentage, redBar.localScale.y, redBar.localScale.z);
            // With percentage 0.25 the red bar is 0.25 wide and the white bar fills the other
            // 0.75.
            whiteBar.localScale = new Vector3(1f - percentage, redBar.localScale.y, redBar.localScale.z);

            transform.rotation = camTrf.rotation;
        }

    }
}
