using UnityEngine;

public class PoliceMissionGenerator : MonoBehaviour
{
    private static PoliceMissionGenerator _instance;

    public GameObject Criminal;
    // The road's waypoints.
    public WP[] wp;

    //Singleton
    public static PoliceMissionGenerator instance
    {
        get
        {
            // Found by a scene search on first use, and again after the found one is destroyed.
            if (_instance == null)
            {
                _instance = FindObjectOfType<PoliceMissionGenerator>();
            }
            return _instance;
        }
    }
}
