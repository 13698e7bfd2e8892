using System;
using System.ComponentModel;
using System.Reflection;

namespace Peltavex.Utility.Extensions
{
    public static class EnumExtensions
    {
        public static string GetDescription(this Enum value)
        {
            // Combined flag values or undefined numbers have no matching field, and read as their
            // ToString text.
            FieldInfo field = value.GetType().GetField(value.ToString());

            if (field == null)
                return value.ToString();

            DescriptionAttribute attribute =
                field.GetCustomAttribute<DescriptionAttribute>();

            if (attribute != null)
                return attribute.Description;

            return value.ToString();
        }
    }
}
