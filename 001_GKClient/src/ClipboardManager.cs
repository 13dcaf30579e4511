/// <summary>
/// Hands the given text unchanged to NativeInvoke.CopyTextToClipboard, which places it on the
/// system clipboard.
/// </summary>
public class ClipboardManager
{
    public ClipboardManager()
    {
    }
    
    public static void CopyToClipboard(string input)
    {
        NativeInvoke.CopyTextToClipboard(input);
    }
}
