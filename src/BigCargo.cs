/*
 * Lifts a cargo box above its spawn point, attaches it to a hook it touches through its
 * ConfigurableJoint and tells CityMissionGenerator it was loaded, and calls MenuManagerCity.Win
 * when it enters the unload place of the selected cargo.
 */
using UnityEngine;

public class BigCargo : MonoBehaviour
{
    public float MyHeight;
    ConfigurableJoint myJoint;

    Rigidbody rb;


    // Start is called before the first frame update
    void Start()
    {
        myJoint = GetComponent<ConfigurableJoint>();
        rb = GetComponent<Rigidbody>();
        // Height is the child box collider's y size times the first child's y scale times 1.2,
        // e.g. 2 times 1.5 times 1.2 gives 3.6 units of lift.
        MyHeight = transform.GetComponentInChildren<BoxCollider>().size.y * transform.GetChild(0).localScale.y * 1.2f;
        transform.Translate(new Vector3(0f, MyHeight, 0f));
        
    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Hook"))
        {
            transform.SetParent(other.transform);
            //Connect To Hook
            myJoint.connectedBody = other.GetComponent<Rigidbody>();
            // The box becomes non-kinematic here so the joint can swing it under the hook.
            rb.isKinematic = false;

            CityMissionGenerator.instance.LoadCargo();
            

        }

        if(other.CompareTag("HeavyCargoLoadingPlace"))
        {
            if (CityMissionGenerator.instance.SelectedCargo != null)
            {
                // Any other loading place is ignored; only the place that the selected cargo names
                // as UnloadHere wins.
                if (CityMissionGenerator.instance.SelectedCargo.UnloadHere == other.transform)
                {
                    MenuManagerCity.instance.Win();
                    Debug.Log("Winowin");
                }
                
            }
        }
    }
}
