using UnityEngine;

public class Slot : MonoBehaviour
{
}
