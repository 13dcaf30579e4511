using UnityEngine;

public class GKSwitch : MonoBehaviour
{
}
