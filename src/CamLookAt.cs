/*
 * Eases the camera toward the transform in CameraPositions picked by CamPosIndex and turns it: at
 * index 0 it looks at AimingPoint, at the other indexes it looks steeply down at the player and
 * puts MarkOnTheGround under the player by raycast. While MenuManagerCity.DieCycle is set, it
 * looks straight at the player instead.
 */
using UnityEngine;

public class CamLookAt : MonoBehaviour
{
    Quaternion DefaultRotation;
    Vector3 DefaultForward;
    public Transform AimingPoint;
    Transform refParent;
    Transform pltr;



    int CamPosIndex;
    public Transform[] CameraPositions;

    public Transform MarkOnTheGround;

    RaycastHit hit;
    Ray ray;

    // Start is called before the first frame update
    void Start()
    {
        DefaultRotation = transform.localRotation;
        refParent = transform.parent;
        pltr = GameManager.instance.Player.transform;
    }

    public void BTN_ChangeCameraPosition()
    {
        // Cycles through the positions; the ground mark is shown at every index except 0 and is
        // hidden again when the index wraps.
        CamPosIndex++;
        MarkOnTheGround.gameObject.SetActive(true);
        if (CamPosIndex >= CameraPositions.Length)
        {
            CamPosIndex = 0;
            MarkOnTheGround.gameObject.SetActive(false);
        }
            
    }


    // Update is called once per frame
    void Update()
    {

        // Moving a deltaTime times 4 share of the remaining distance each frame makes the camera
        // slow down as it arrives.
        transform.position = Vector3.Lerp(transform.position, CameraPositions[CamPosIndex].position, Time.deltaTime * 4f);

        if (!MenuManagerCity.instance.DieCycle)
        {
            if (CamPosIndex == 0)
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(AimingPoint.position - transform.position), Time.deltaTime * 2f);
            }
            else
            {

                // A y of -100 points the view steeply down, and using the player's forward as the
                // up vector keeps the top of the screen facing the player's heading.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(new Vector3(pltr.position.x - transform.position.x, -100f, pltr.position.z - transform.position.z), pltr.forward), Time.deltaTime * 2f);

                // The ray starts one unit below the player and points straight down, and the first
                // hit point is where the mark is placed.
                ray = new Ray(pltr.position + Vector3.down, Vector3.down);
                if (Physics.Raycast(ray, out hit))
                {
                    MarkOnTheGround.position = hit.point;
                }
            }
        }
        else//DIE
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(pltr.position - transform.position), Time.deltaTime * 2f);
        }
    }
}
