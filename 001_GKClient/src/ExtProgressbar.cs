using UnityEngine;

public class ExtProgressbar : MonoBehaviour
{
}
