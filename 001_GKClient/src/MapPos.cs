/*
 * A pair of integer map coordinates held on a GameObject.
 */
using SELSAVIO;
using UnityEngine;

public class MapPos : MonoBehaviour
{
    public int x;
    public int y;

}
