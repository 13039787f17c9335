using UnityEngine;

public class CargoHitTheGround : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }


    void Update()
    {
        
    }
    

    /// <summary>
    /// Empty collision handler; no effect.
    /// </summary>
    void OnCollisionEnter()
    {
    }

    

}
