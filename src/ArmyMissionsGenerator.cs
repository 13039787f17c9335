using System.Collections.Generic;
using UnityEngine;

public class ArmyMissionsGenerator : MonoBehaviour
{
    private static ArmyMissionsGenerator _instance;

    public enum ArmyMissionType { LinearConvoy, FreeConvoy }
    public ArmyMissionType CurrentMissionType;

    // The leader first.
    public List<Transform> CorovanVehicles;
    public Transform[] ConvoyPointsChain;
    public int ChainLength;

    //Singleton
    public static ArmyMissionsGenerator instance
    {
        get
        {
            // The first use searches the scene. A destroyed instance compares equal to null, so
            // the next use searches again.
            if (_instance == null)
            {
                _instance = FindObjectOfType<ArmyMissionsGenerator>();
            }
            return _instance;
        }
    }

    void Start()
    {
        // Each vehicle learns its place in the convoy and its avoidance priority.
        for (int i = 0; i < CorovanVehicles.Count; i++)
        {
            CorovanVehicles[i].gameObject.SendMessage("UpdateIndex");
        }
    }
}
