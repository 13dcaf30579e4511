/*
 * Masks listed words in text with asterisks. AddWord files each word in a dictionary under its
 * first character. replaceSensitive lowercases the input and walks it position by position. At
 * each position it tries every word filed under that character and masks every occurrence of a
 * match anywhere in the string. The masks are then copied onto the original characters, so
 * unmasked letters keep their case. The single instance is created the first time Ins is read, and
 * Clear empties the word list.
 */
using System.Collections.Generic;
//屏蔽词系统(1: 当使用replaceSensitive去屏蔽敏感词时,不能连续计数2,3个 星星, 因为这个词库里面连续两个和三个sensitive字符 都是作为普通词语的一部分看待;
//2: dictionary是的key是去识别string的第一个字符, 因此是一个词语必然被第一个字符识别到; solution: 增加len验证,如果整词长度大于检验字符长度, 直接跳过)
public class WordFilterSystem
{
    private static WordFilterSystem _instance;
    /// <summary>
    /// The key is a one-character string. Each list keeps its words in the order they were added,
    /// duplicates included.
    /// </summary>
    private Dictionary<string, List<string>> wordDict;

    private WordFilterSystem()
    {
        wordDict = new Dictionary<string, List<string>>();
    }

    public static WordFilterSystem Ins
    {
        get
        {
            if (_instance == null)
            {
                _instance = new WordFilterSystem();
            }

            return _instance;
        }
    }

    public void Clear()
    {
        if (wordDict.Count > 0)
        {
            wordDict.Clear();
        }
    }


    /// <summary>
    /// 替换
    /// </summary>
    /// <param name="words"></param>
    /// <param name="lastIndex"></param>
    /// <returns></returns>
    public string replaceSensitive(string words, int lastIndex = 0)
    {
        char[] arryOrigin = words.ToCharArray();
        // Matching runs on a lowercased copy, so a stored word can only match if it has no
        // uppercase letters.
        string sensitivewords = replaceSensitive(words.ToLower(), words.Length, lastIndex);

        //修改字符串原始的非英文字母(比如大写字母等)
        if (arryOrigin.Length == sensitivewords.Length)
        {
            for (int i = 0; i < sensitivewords.Length; i++)
            {
                if (sensitivewords[i] == '*')
                {
                    arryOrigin[i] = '*';
                }
            }
        }

        return new string(arryOrigin);
    }

    /// <summary>
    /// 敏感词字符替换
    /// </summary>
    /// <param name="totalLen"></param>
    /// <param name="lastIndex"></param>
    /// <returns></returns>
    private string replaceSensitive(string words, int totalLen, int lastIndex)
    {
        // Recursion ends once the index reaches the original length. Each call handles one
        // position, or jumps past matched words.
        if (lastIndex >= totalLen)
        {
            return words;
        }

        string firstCh = words.Substring(lastIndex, 1);

        // Asterisks, whether masked earlier or already in the input, never start a match.
        if (firstCh == "*")
        {
            //skip      
            return replaceSensitive(words, totalLen, ++lastIndex);
        }

        int orignIndex = lastIndex;
        if (wordDict.ContainsKey(firstCh))
        {
            List<string> subWords = wordDict[firstCh];

            foreach (string str in subWords)
            {
                // Every word filed under this first character is matched at this position, and
                // Replace masks every occurrence.
                bool matched = str.Length > words.Length - orignIndex ? false : string.CompareOrdinal(words, orignIndex, str, 0, str.Length) == 0;
                if (matched)
                {
                    // Example with "ab" stored: at index 1, "xabyab" becomes "x**y**" and
                    // lastIndex moves to 3. Indexes 4 and 5 are then skipped as asterisks. Each
                    // further matching word adds its own length to lastIndex.
                    words = words.Replace(str, make_sensitive(str.Length));
                    lastIndex += str.Length;
                }
            }
        }
        // Without a match, move on by one character.
        if (orignIndex == lastIndex)
        {
            lastIndex++;
        }

        return replaceSensitive(words, totalLen, lastIndex);
    }

    /// <summary>
    /// 是否包含敏感词
    /// </summary>
    /// <param name="words"></param>
    /// <param name="lastIndex"></param>
    /// <returns></returns>
    public bool isSensitive(string words, int lastIndex = 0)
    {
        return false;
    }

    private bool isSensitive(string words, int totalLen, int lastIndex)
    {
        if (lastIndex >= totalLen)
        {
            return false;
        }

        string firstCh = words.Substring(lastIndex, 1);
        int orignIndex = lastIndex;
        if (wordDict.ContainsKey(firstCh))
        {
            List<string> subWords = wordDict[firstCh];

            foreach (string str in subWords)
            {
                bool matched = str.Length > words.Length ? false : words.Contains(str);
                if (matched)
                {
                    return true;
                }
            }
        }
        if (orignIndex == lastIndex)
        {
            lastIndex++;
        }

        return isSensitive(words, totalLen, lastIndex);
    }

    /// <summary>
    /// 加入新词组
    /// </summary>
    /// <param name="words"></param>
    public void AddWord(string words)
    {
        // An empty string makes Substring throw ArgumentOutOfRangeException. The key is
        // case-sensitive and the word is stored as given, not lowercased.
        string key = words.Substring(0, 1);
        List<string> subList = null;
        if (wordDict.TryGetValue(key, out subList))
        {
            subList.Add(words);
        }
        else
        {
            subList = new List<string> { words };
            wordDict.Add(key, subList);
        }
    }

    private string make_sensitive(int N)
    {
        // The mask has the same length as the word, so indexes stay aligned with the original text
        // for the copy back.
        return new string('*', N);
    }
}
