using UnityEngine;

public class GKHead : MonoBehaviour
{
}
