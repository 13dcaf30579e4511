using UnityEngine;

public class GKFoot : MonoBehaviour
{
}
