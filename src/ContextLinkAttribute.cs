/*
 * Repeatable class attribute holding a target type plus either an only-child flag or a path; each
 * constructor fills a different subset of these externally read-only properties.
 */
using System;
using EZData;


[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class ContextLinkAttribute : Attribute
{
    public Type Target { get; private set; }
    public bool IsOnlyChildLink { get; private set; }

    public ContextLinkAttribute( Type type )
    {
        Target = type;
        IsOnlyChildLink = false;
    }

    public ContextLinkAttribute( Type type, bool onlyChildLink )
    {
        Target = type;
        IsOnlyChildLink = onlyChildLink;
    }

    public string Path { get; private set; }

    public ContextLinkAttribute( Type type, string path )
    {
        Target = type;
        Path = path;
    }
}
