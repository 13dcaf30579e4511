using UnityEngine;

public class ButtonLayout : MonoBehaviour
{
}
