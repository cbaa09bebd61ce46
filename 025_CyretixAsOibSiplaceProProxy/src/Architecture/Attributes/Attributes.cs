using System;
using Cyretix.As.Oib.SiplacePro.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes
{
    // Metadata attributes on the proxy's business-object properties. They hold what the object model declares
    // (model membership, documentation, value ranges, collection parts); Globals and tools read them by reflection.

    /// <summary>Marks a property as part of the object model.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class ModelAttribute : Attribute
    {
        public ModelAttribute() : this(true) { }
        public ModelAttribute(bool isModel = true, bool isParticipant = false, bool isCollection = false)
        {
            IsModel = isModel;
            IsParticipant = isParticipant;
            IsCollection = isCollection;
        }
        public bool IsModel { get; private set; }
        public bool IsParticipant { get; private set; }
        public bool IsCollection { get; private set; }
        public bool AppearsInComratec { get; set; }
    }

    /// <summary>Documentation text of a property or class.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class DocumentationAttribute : Attribute
    {
        public DocumentationAttribute() { }
        public DocumentationAttribute(string content) { Content = content; }
        public string Content { get; set; }
    }

    /// <summary>Kind of a property (primitive, collection, reference ...).</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class PropertyStereoTypeAttribute : Attribute
    {
        public PropertyStereoTypeAttribute(Types.PropertyType propertyType) { PropertyType = propertyType; }
        public Types.PropertyType PropertyType { get; private set; }
    }

    /// <summary>Allowed value range of a numeric property; one argument gives the maximum, from 0.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RangeValueAttribute : Attribute
    {
        public RangeValueAttribute(int max) : this(0, (double)max) { }
        public RangeValueAttribute(int min, int max) : this((double)min, (double)max) { }
        public RangeValueAttribute(int min, double max) : this((double)min, max) { }
        public RangeValueAttribute(double min, int max) : this(min, (double)max) { }
        public RangeValueAttribute(double min, double max) { Min = min; Max = max; }
        public double Min { get; private set; }
        public double Max { get; private set; }
        public bool IsInRange(double value) { return value >= Min && value <= Max; }
    }

    /// <summary>Describes one part (key or value) of a collection property.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class CollectionTypeAttribute : Attribute
    {
        public enum PartType { Key, Value }

        public CollectionTypeAttribute(string typeName, PartType part) : this(typeName, part, 1, ObjectStereotype.Object) { }
        public CollectionTypeAttribute(string typeName, PartType part, int multiplicity, ObjectStereotype objectStereotype)
        {
            TypeName = typeName;
            Part = part;
            Multiplicity = multiplicity;
            ObjectStereotype = objectStereotype;
        }
        public string TypeName { get; private set; }
        public PartType Part { get; private set; }
        public int Multiplicity { get; private set; }
        public ObjectStereotype ObjectStereotype { get; set; }
        public bool IsMandatoryPart { get; set; }
    }

    /// <summary>Editor class and assembly a designer uses for the property.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class SPIEditorAttribute : Attribute
    {
        public SPIEditorAttribute(string editorType, string assemblyName) { EditorType = editorType; AssemblyName = assemblyName; }
        public string EditorType { get; private set; }
        public string AssemblyName { get; private set; }
    }

    /// <summary>Name of the extended editor of a property.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class ExtendedEditorAttribute : Attribute
    {
        public ExtendedEditorAttribute(string editorName) { EditorName = editorName; }
        public string EditorName { get; private set; }
    }

    /// <summary>Name of the lookup list a property's value is chosen from.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LookupAttribute : Attribute
    {
        public LookupAttribute(string lookupName) { LookupName = lookupName; }
        public string LookupName { get; private set; }
    }

    /// <summary>The types a union-typed property may hold.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class UnionTypeAttribute : Attribute
    {
        public UnionTypeAttribute(params Type[] types) { Types = types; }
        public Type[] Types { get; private set; }
    }
}
