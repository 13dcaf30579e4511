using UnityEngine;

public class CoverTable : MonoBehaviour
{
}
