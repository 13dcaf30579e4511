/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using SELSAVIO;
using GKClient;
using UnityEngine;

public class BuildTable : MonoBehaviour {

}
