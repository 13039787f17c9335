using UnityEngine;

/// <summary>
/// Has no members, so adding it gives an object no behaviour.
/// </summary>
public class Control : MonoBehaviour
{
}
