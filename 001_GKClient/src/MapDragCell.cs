/*
 * Declares an empty MonoBehaviour with no fields or behaviour of its own.
 */
using SELSAVIO;
using UnityEngine;
using GK.Hex;

public class MapDragCell : MonoBehaviour
{

}
