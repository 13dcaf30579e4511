using System;

/// <summary>
/// Names the window style a window class is made for, as [Style("popwindow")] on GKWindow; the
/// style's prefab comes from PrefabManager.GetStylePath.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class StyleAttribute : Attribute
{
    public string styleId;

    public StyleAttribute(string styleId)
    {
        this.styleId = styleId;
    }
}
