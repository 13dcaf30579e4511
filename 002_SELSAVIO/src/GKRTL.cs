/*
 * Forwards right-to-left text conversion to the RTL library, casting the int number format through
 * byte to RTL.NumberFormat. MultilineConvert passes the label and width to RTLMultiline for
 * wrapped conversion, with the same default format.
 */
using UnityEngine;
using RTLService;
using System.Text;

public class GKRTL
{
    internal const int DefaultNumberFormat = 3;

	public static string Convert(string text)
	{
		return RTL.Convert(text, (RTL.NumberFormat)(byte)DefaultNumberFormat, false); 
	}

    public static int FormatEnglish()
    {
        return (int)(byte)RTL.NumberFormat.English;
    }


    public static string MultilineConvert(UILabel label, string originalText, float elementWidth, GUIStyle guiStyle = null, int  numberFormat = DefaultNumberFormat, bool isLTRContext = false)
    {
       return RTLMultiline.Convert(label, originalText, elementWidth, guiStyle, numberFormat, isLTRContext);
    }

}
