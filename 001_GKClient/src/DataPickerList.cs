using UnityEngine;

public class DataPickerList : MonoBehaviour
{
}
