/*
 * Converts multi-line right-to-left text for an NGUI UILabel and wraps each source line to the
 * label's width. Convert splits at line breaks, runs RTL.Convert on each line and reverses its
 * word order. GetLineTextList then wraps the result using the label's font metrics, and the words
 * of each wrapped piece are reversed back. GetLineTextList reads the label through the static
 * textLabel field that Convert sets first, so calls must not overlap.
 */
using UnityEngine;
using System.Collections;
using RTLService;
using System.Text;

public class RTLMultiline
{
    private static UILabel textLabel;


    public static string Convert(UILabel label, string originalText, float elementWidth, GUIStyle guiStyle = null, int numberFormat = GKRTL.DefaultNumberFormat, bool isLTRContext = false)
    {
        try
        {
            textLabel = label;
            if (elementWidth < 4) elementWidth = 4;
            elementWidth -= 4;      // not the calculation of 2 in both sides
            Rect drawRect = new Rect(0, 0, elementWidth, 300);
            if (guiStyle == null) guiStyle = new GUIStyle();

            string[] originalLines = SeparateByLine(originalText);
            StringBuilder sbFinal = new StringBuilder();

            for (int i = 0; i < originalLines.Length; i++)
            {

                // Example for an RTL context: converted "A B C D" becomes "D C B A", wraps into "D
                // C" and "B A", and reversing each piece gives "C D" then "A B". In an LTR
                // context, the reversal inside the next loop cancels the one before AppendLine, so
                // the wrapped order is kept.
                string rtl = RTL.Convert(originalLines[i], (RTL.NumberFormat)(byte)numberFormat, isLTRContext);
                string reversed = ReverseWords(rtl);
                if (isLTRContext)   // dont reverse
                    reversed = rtl;
                ArrayList smallestLineList = new ArrayList();
                string[] linetextArr = GetLineTextList(reversed, true);
                foreach (string element in linetextArr)
                {
                    string x = element;
                    if (isLTRContext)
                        x = ReverseWords(element);
                    smallestLineList.Add(x);
                }
                IEnumerator enLine = smallestLineList.GetEnumerator();
                while (enLine.MoveNext())
                {
                    string lineStr = System.Convert.ToString(enLine.Current);
                    string reversedLine = ReverseWords(lineStr);
                    sbFinal.AppendLine(reversedLine);
                }
            }

            string converted = sbFinal.ToString();
            // AppendLine leaves a break after the last line, and one character of it is trimmed
            // only when the source text did not itself end in "\n". Any exception, such as a null
            // originalText, yields string.Empty.
            if (!originalText.EndsWith("\n") && converted.EndsWith("\n"))
                converted = converted.Substring(0, converted.Length - 1);
            return converted.ToString();
        }
        catch
        {
            return string.Empty;
        }
    }

    private static string[] SeparateByLine(string input)
    {

        // Empty entries are kept, so "a\n\nb" gives three lines, and a trailing "\n" produces a
        // final empty output line.
        return input.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.None);
    }

    private static string ReverseWords(string line)
    {

        StringBuilder sb = new StringBuilder();

        // Splits on single spaces, so runs of spaces leave empty tokens that survive reversal: "a
        // b" becomes "b  a".
        string[] wordsArr = line.Split(' ');

        for (int i = wordsArr.Length - 1; i >= 0; i--)
        {

            sb.Append(wordsArr[i]);

            if (i > 0)
            {

                sb.Append(' ');

            }

        }

        return sb.ToString();

    }

    private static string[] GetLineTextList(string text, bool keepCharCount)
    {
      
        // arabicFont is used only if every non-whitespace character has a glyph in it; one missing
        // glyph switches the label to dynamicFont for the whole string.
        UIFont stFont = GKFontManager.arabicFont;
        BMFont stFontData = stFont.bmFont;
        bool allCharacterMatch = true;
        foreach (var ch in text)
        {
            if (char.IsWhiteSpace(ch))
                continue;
            else if (!(stFontData.GetGlyph(ch) != null))
            {
                allCharacterMatch = false;
                break;
            }
        }
        textLabel.bitmapFont = allCharacterMatch ? GKFontManager.arabicFont : GKFontManager.dynamicFont;

        textLabel.mPrintedSize = Mathf.Abs(textLabel.defaultFontSize);
        textLabel.UpdateNGUIText();
        NGUIText.Prepare(text);

        float sx = NGUIText.fontScale;
        float textLabelScale = textLabel.fontSize * sx;
        float h = (textLabel.maxLineCount > 0 ? Mathf.Min(1000000, textLabelScale * textLabel.maxLineCount) : 1000000f);
        int maxLen = (textLabel.maxLineCount > 0) ? textLabel.maxLineCount : 1000000;
        // maxLen is the label's maxLineCount when positive, otherwise 1000000. Dividing the height
        // cap by the line height gives the same count back, and the 0.01 keeps a float quotient
        // like 2.9999 from flooring to 2.
        maxLen = Mathf.FloorToInt(Mathf.Min((float)maxLen, h / textLabelScale) + 0.01f);

        int maxLineWidth = textLabel.width;

        StringBuilder wrapped = new StringBuilder();
        int textLength = text.Length;
        float remainingWidth = maxLineWidth;
        // start is the first character not yet copied into wrapped. boundaryFound stays true until
        // a space-ended word has been copied on the current line.
        int start = 0, offset = 0, lineCount = 1, prev = 0;
        bool boundaryFound = true;
        bool isEasternText = false;
        float spaceX = textLabel.spacingX * sx;
        for (; offset < textLength; ++offset)
        {
            char ch = text[offset];
            // Once a character above 12287 and below U+FB50 appears, isEasternText stays true for
            // the rest of the string, and later spaces no longer copy words out.
            if (ch > 12287 && ch < '\uFB50')
            {
                isEasternText = true;
            }
            // Encoding tags use no width: ParseSymbol moves offset past the tag, and the decrement
            // cancels the loop's increment.
            if (textLabel.supportEncoding && NGUIText.ParseSymbol(text, ref offset))
            {
                --offset;
                continue;
            }
            BMSymbol symbol = ((textLabel.bitmapFont != null) && (textLabel.bitmapFont.hasSymbols == true) &&
                (textLabel.supportEncoding == true) && (textLabel.symbolStyle != NGUIText.SymbolStyle.None)) ?
                NGUIText.GetSymbol(text, offset, textLength) : null;
            float w;
            if (symbol == null)
            {
                float glyphWidth = NGUIText.GetGlyphWidth((int)ch, prev);
                if (glyphWidth == 0)
                    continue;
                w = spaceX + glyphWidth;
            }
            else w = spaceX + symbol.advance * sx;
            remainingWidth -= w;
            // At a space, the word from start through the space is copied out. On the last allowed
            // line with the width already used up, the length drops by one to leave out that
            // space.
            if (IsSpace((int)ch) && (isEasternText == false) && (start < offset))
            {
                int length = offset - start + 1;
                if ((lineCount == maxLen) && (remainingWidth <= 0.0f) && (offset < textLength))
                {
                    char cho = text[offset];
                    if ((cho < ' ') || IsSpace((int)cho)) --length;
                }

                wrapped.Append(text.Substring(start, length));
                boundaryFound = false;
                start = offset + 1;
                prev = ch;
            }
            if (Mathf.RoundToInt(remainingWidth) < 0)
            {
                // If no word has been copied on this line yet (a word wider than the line), or
                // this is the last allowed line, the text is cut at the current character.
                // Otherwise the pending word moves whole to the next line.
                if ((boundaryFound == true) || (lineCount == maxLen))
                {
                    wrapped.Append(text.Substring(start, Mathf.Max(0, offset - start)));
                    bool isSpace = IsSpace((int)ch);
                    // The post-increment compares before adding, so with maxLen 3 the third
                    // overflow breaks out of the loop.
                    if ((lineCount++) == maxLen)
                    {
                        start = offset;
                        break;
                    }
                    else
                    {
                        // ReplaceSpaceWithNewline only turns a trailing space into '\n' and never
                        // appends, so wrapped keeps the input's length. EndLine appends '\n' when
                        // no trailing space is there.
                        if (keepCharCount)
                        {
                            ReplaceSpaceWithNewline(ref wrapped);
                        }
                        else
                        {
                            EndLine(ref wrapped);
                        }
                    }
                    boundaryFound = true;
                    if (isSpace)
                    {
                        start = offset + 1;
                        remainingWidth = maxLineWidth;
                    }
                    else
                    {
                        start = offset;
                        remainingWidth = maxLineWidth - w;
                    }
                    prev = 0;
                }
                else
                {
                    boundaryFound = true;
                    remainingWidth = maxLineWidth;
                    // Rewinding to start - 1 makes the loop measure the pending word again from
                    // its first character on the fresh line.
                    offset = start - 1;
                    prev = 0;
                    if ((lineCount++) == maxLen) break;
                    if (keepCharCount)
                    {
                        ReplaceSpaceWithNewline(ref wrapped);
                    }
                    else
                    {
                        EndLine(ref wrapped);
                    }
                    continue;
                }
            }
            else prev = ch;
            if (symbol != null)
            {
                offset += symbol.length - 1;
                prev = 0;
            }
        }
        // Copies the text left after the last boundary. After a maxLen break, start is not below
        // offset, so the rest is dropped.
        if (start < offset)
        {
            wrapped.Append(text.Substring(start, offset - start));
        }
        NGUIText.bitmapFont = null;
        return SeparateByLine(wrapped.ToString());

    }
    private static bool IsSpace(int ch)
    {
        // The ordinary space (32) and the three other listed code points count as break spaces;
        // tabs and newlines do not.
        return ((ch == 32) || (ch == 8202) || (ch == 8203) || (ch == 8201));
    }

    private static void ReplaceSpaceWithNewline(ref StringBuilder s)
    {
        int index = s.Length - 1;
        if (index > 0 && IsSpace(s[index])) s[index] = '\n';
    }

    // 将最后的空格换成换行
    /// <summary>
    /// Ends the current line in the string.
    /// </summary>

    public static void EndLine(ref StringBuilder s)
    {
        // Follows the same trailing-space rule, but appends '\n' when the last character is not a
        // space or the builder holds one character or none.
        int i = s.Length - 1;
        if (i > 0 && IsSpace(s[i])) s[i] = '\n';
        else s.Append('\n');
    }

}
