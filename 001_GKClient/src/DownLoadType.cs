/// <summary>
/// How a download's data is returned: text, raw bytes, an image or an asset bundle.
/// </summary>
public enum DownLoadType
{
    TXT = 0,
    BINARY = 1,
    IMAGE = 2,
    BUNDLE = 3,
}
