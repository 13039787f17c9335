using UnityEngine;

public class Shooting : MonoBehaviour
{
    public GameObject Rocket;
    public Transform FirePoint;
    public float RocketSpeed = 50f;
    public float ReloadTime = 2f;

    float reloadTimer;

    void Update()
    {
        reloadTimer += Time.deltaTime;
    }

    // At most one rocket per reload time, turned by the given rotation and sent along its forward.
    public void ShootOneRocket(Quaternion direction)
    {
        if (reloadTimer < ReloadTime)
            return;
        reloadTimer = 0f;

        GameObject rocket = Instantiate(Rocket, FirePoint.position, direction);
        rocket.GetComponent<Rigidbody>().velocity = rocket.transform.forward * RocketSpeed;
    }
}
