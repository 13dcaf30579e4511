using UnityEngine;

public class CastleSlot : MonoBehaviour
{
}
