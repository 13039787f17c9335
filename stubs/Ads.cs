// Stand-in for the ad service: it counts and logs the ad it would show, and shows nothing.
using UnityEngine;

public class GBNHZshow
{
    public static readonly GBNHZshow Instance = new GBNHZshow();

    public int Shown;

    public void ShowNow()
    {
        Shown++;
        Debug.Log("Ad " + Shown + " would show here");
    }
}
