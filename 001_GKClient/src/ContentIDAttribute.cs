/*
 * Marks a class with a string content id, usable on classes only.
 */
using System;

[AttributeUsage(AttributeTargets.Class)]
public class ContentIDAttribute : Attribute
{
    public string id;

    public ContentIDAttribute(string id)
    {
        this.id = id;
    }
}
