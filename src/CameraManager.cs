using UnityEngine;

public class CameraManager : MonoBehaviour
{



    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Reads touches but does nothing with them.
        foreach (var element in Input.touches)
        {
            
        }
    }
}
