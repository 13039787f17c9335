using UnityEngine;

public class Stats : MonoBehaviour
{
    public float HP = 100f;
    public float Max_HP = 100f;

    public bool isDead
    {
        // Dead at zero or below. Nothing here clamps HP to Max_HP.
        get { return HP <= 0f; }
    }
}
