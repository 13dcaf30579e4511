// Stand-in for the NGUI UI kit's BMSymbol: a character sequence that a font draws as one image
// (an emoticon), and its width.
[System.Serializable]
public class BMSymbol
{
    public string sequence;
    public int advance;

    public int length
    {
        get { return sequence != null ? sequence.Length : 0; }
    }
}
