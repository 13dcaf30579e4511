// Stand-in for the NGUI UI kit's UISpriteData: one named image of an atlas and its size.
[System.Serializable]
public class UISpriteData
{
    public string name;
    public int width;
    public int height;
}
