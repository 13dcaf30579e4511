using UnityEngine;

public class HoleSlot : MonoBehaviour
{
}
