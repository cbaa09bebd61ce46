/*
 * Defines system tags with an id, name, description and a typed value that can be set from an
 * untyped object. Each concrete class converts the incoming value to its own type.
 */
using System;

namespace ZALVIRIO.SCADA.Gateway.SystemTag
{
    public abstract class BaseSystemTag<T> : ISystemTag
    {
        public Guid Id { get; protected set; }
        public string Name { get; protected set; }
        public T Value { get; protected set; }
        public string Desc { get; protected set; }

        public abstract void SetSystemValue(object value);
    }

    public class IntSystemTag : BaseSystemTag<int>
    {

        public IntSystemTag(Guid id, string name, int value, string desc)
        {
            Id = id;
            Name = name;
            Value = value;
            Desc = desc;
        }

        public override void SetSystemValue(object value)
        {
            // Input that does not parse as an int leaves Value unchanged.
            if (int.TryParse(value.ToString(),out var result))
            {
                Value=result;
            }
        }
    }

    public class StringSystem : BaseSystemTag<string>
    {
        public StringSystem(Guid id, string name, string value, string desc)
        {
            Id = id;
            Name = name;
            Value = value;
            Desc = desc;
        }

        public override void SetSystemValue(object value)
        {
            // Any object is stored as its string form.
            Value=value.ToString();
        }
    }
}
