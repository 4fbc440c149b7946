/*
 * Internal metadata and delegate types for JSON conversion. PropertyMetadata records a member's
 * reflection info, whether it is a field, and its type. Importer and exporter delegates come in
 * untyped internal and generic public forms.
 */
using System;
using System.Reflection;

namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }

    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool       IsField;
        public Type       Type;
    }

    internal delegate void ExporterFunc(object obj, JsonWriter writer);
    public   delegate void ExporterFunc<T>(T obj, JsonWriter writer);

    internal delegate object ImporterFunc(object input);
    public   delegate TValue ImporterFunc<TJson, TValue>(TJson input);

    public delegate IJsonWrapper WrapperFactory();

    public delegate void LogFunc(string text);
}
