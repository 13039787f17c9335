using UnityEngine;
using UnityEngine.UI;

public class UI_Timer : MonoBehaviour
{
    public float timer;
    Text txt;

    void Start()
    {
        txt = GetComponent<Text>();
    }

    void Update()
    {
        timer -= Time.deltaTime;
        txt.text = ((int)timer).ToString();
        // Running out of time loses the fire mission, the way a crash does.
        if (timer <= 0f)
        {
            MenuManagerCity.instance.RealDieFromCollision();
        }
    }
}
