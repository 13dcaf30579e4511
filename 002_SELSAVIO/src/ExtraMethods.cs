/*
 * Stateless extension helpers: reset a Transform's local pose, route string keys to the I18n
 * translator and the JSON reader, format numbers with group separators or as short K/M/B forms,
 * and convert between DateTime and whole seconds since the Unix epoch. Each time helper builds its
 * own UTC epoch value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class ExtraMethods
{

    /// <summary>
    /// Sets only local values: the parent's origin, no rotation and unit scale.
    /// </summary>
    public static void Reset(this Transform trans)
    {
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;
    }

    // "key".T(pair): the key's translation, as SELSAVIO.I18N.I18n.T gives it.
    public static string T(this string key, Dictionary<string, object> pair = null)
    {
        return SELSAVIO.I18N.I18n.T(key, pair);
    }

    public static T ToObject<T>(this string json)
    {
        return JsonUtil.ToObject<T>(json);
    }
  

    // 例子 把int型 1234567 --> 1,234,567显示
    public static string FormatWithComma(this int num)
    {
        if (num == 0)
            return "0";
        return string.Format("{0:N0}", num); //string.Format("{0:n}", 1234567) 则会显示为1,234,567.00 区别就在与 n 不会强制显示小数点
    }

    public static string FormatWithComma(this long num)
    {
        if (num == 0)
            return "0";
        return string.Format("{0:N0}", num);
    }

    public static string FormatWithSimlify(this long num)
    {
        return FormatSimlify(num);
    }

    /// <summary>
    /// The int widens to long, so int.MaxValue 2147483647 becomes "2.14 B".
    /// </summary>
    public static string FormatWithSimlify(this int num)
    {
        return FormatSimlify(num);
    }



    // 例子 把int型 1234567 --> 1.23 M显示, 123234 --> 123 K
    private static string FormatSimlify(long num)
    { 
        // Picks thousands, millions or billions by magnitude. The whole part is num divided by the
        // unit, and the fraction is the truncated, not rounded, remainder: two digits under 10
        // units, one under 100, none above, with the point dropped when the fraction is zero.
        // Examples: 1234 gives "1.23 K", 1005 gives "1 K", 12345 gives "12.3 K" and 123456 gives
        // "123 K". Negative values print unchanged.
        string result = string.Empty;
        long decimalNum = 0;
        if (num < 1000)
        {
            result = num.ToString();
            return result;
        }
        else if (num < 1000000)
        {
            result = (num / 1000).ToString();
            decimalNum = num % 1000;
            if (num < 10000)
            {
                decimalNum = decimalNum / 10;
                if (decimalNum != 0)
                {
                    result += ".";
                    // Pads a single-digit value, so a remainder of 50 (decimalNum 5) shows as
                    // ".05" rather than ".5".
                    if (decimalNum < 10)
                        result += "0" + decimalNum + " K";
                    else
                        result += decimalNum + " K";
                }
                else
                    result += " K";
                return result;
            }
            else if (num < 100000)
            {
                decimalNum = decimalNum / 100;
                if (decimalNum != 0)
                    result += "." + decimalNum + " K";
                else
                    result += " K";
                return result;
            }
            else
            {
                result += " K";
                return result;
            }
        }
        else if (num < 1000000000)
        {
            result = (num / 1000000).ToString();
            decimalNum = num % 1000000;
            if (num < 10000000)
            {
                decimalNum = decimalNum / 10000;
                if (decimalNum != 0)
                {
                    result += ".";
                    if (decimalNum < 10)
                        result += "0" + decimalNum + " M";
                    else
                        result += decimalNum + " M";
                }
                else
                    result += " M";
                return result;
            }
            else if (num < 100000000)
            {
                decimalNum = decimalNum / 100000;
                if (decimalNum != 0)
                    result += "." + decimalNum + " M";
                else
                    result += " M";
                return result;
            }
            else
            {
                result += " M";
                return result;
            }
        }
        else
        {
            // There is no unit above billions, so values from 100 billion up to long.MaxValue
            // print as whole billions.
            result = (num / 1000000000).ToString();
            decimalNum = num % 1000000000;
            if (num < 10000000000)
            {
                decimalNum = decimalNum / 10000000;
                if (decimalNum != 0)
                {
                    result += ".";
                    if (decimalNum < 10)
                        result += "0" + decimalNum + " B";
                    else
                        result += decimalNum + " B";
                }
                else
                    result += " B";

                return result;
            }
            else if (num < 100000000000)
            {
                decimalNum = decimalNum / 100000000;

                if (decimalNum != 0)
                    result += "." + decimalNum + " B";
                else
                    result += " B";
                return result;
            }
            else
            {
                result += " B";
                return result;
            }
        }
    }
    public static int ToUnixTime(this DateTime date)  
    {  
         DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
         // DateTime subtraction ignores Kind, so a Local date is measured as if it were UTC.
         // Convert.ToInt32 rounds the seconds and throws OverflowException beyond the Int32 range.
         return Convert.ToInt32((date - UnixEpoch).TotalSeconds);  
    }

    public static int ToShortSeconds(this int date)
    {
        DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // DateTime.Today goes through the same epoch arithmetic and is subtracted, so a timestamp
        // one hour after that value gives 3600, and earlier timestamps give negative results.
        int todayStart = Convert.ToInt32((DateTime.Today - UnixEpoch).TotalSeconds);
        return date - todayStart;
    }

    public static DateTime ToDateTime(this int seconds)
    {  
        DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // Inverse of ToUnixTime; the result has DateTimeKind.Utc because it is built from the UTC
        // epoch.
        return UnixEpoch.AddSeconds(seconds);  
    }
}
