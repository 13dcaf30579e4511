// Stand-in for the Unity engine's SystemLanguage (not the engine): the device's language.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese,
        English,
        French,
        German,
        Italian,
        Japanese,
        Korean,
        Portuguese,
        Russian,
        Spanish,
        ChineseSimplified,
        ChineseTraditional,
        Unknown
    }
}
