using System.Collections.Generic;
using UnityEngine;

public class WP : MonoBehaviour
{
    // Where a car may go next.
    public List<WP> next_wps = new List<WP>();
}
