/*
 * Holds one public integer index that other scripts or the inspector can set.
 */
using UnityEngine;

public class IndexController : MonoBehaviour
{
    public int index;
}
