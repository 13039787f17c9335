using UnityEngine;

public class ChopperRotorAutoRotation : MonoBehaviour
{
    public Vector3 RotorAxis;
    Transform tr;


    // Start is called before the first frame update
    void Start()
    {
        tr = transform;
    }

    // Update is called once per frame
    void Update()
    {
        // A random spin rate each frame makes the rotor look like it flickers.
        tr.Rotate(RotorAxis * Random.Range(2100f, 2500f)*Time.deltaTime, Space.Self);
    }
}
