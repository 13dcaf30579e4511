// Stand-in for the iOS native text input plug-in, not the plug-in: there is no on-screen keyboard
// here, so its keyboard events are raised only by whoever calls them.
using UnityEngine;

public delegate void KeyboardWillHideEvent();
public delegate void KeyboardWillShowEvent(float keyboardHeight);
public delegate void KeyboardChangeEvent(float keyboardHeight);

public class IosNativeInput : MonoBehaviour
{
    public KeyboardWillHideEvent mKeyboardWillHideHandler;
    public KeyboardWillShowEvent mKeyboardWillShowHandler;
    public KeyboardChangeEvent mKeyboardChangeHandler;

    /// <summary>
    /// Closing the native input hides the keyboard.
    /// </summary>
    public void CloseNativeInput()
    {
        if (mKeyboardWillHideHandler != null) mKeyboardWillHideHandler();
    }
}
