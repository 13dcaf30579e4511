using UnityEngine;

public class GKBG : MonoBehaviour
{
}
