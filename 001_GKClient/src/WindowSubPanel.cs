using UnityEngine;

public class WindowSubPanel : MonoBehaviour
{
}
