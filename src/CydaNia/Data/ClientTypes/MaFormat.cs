using System.Resources;

namespace CydaNia.Data.ClientTypes
{
    public static class MaFormat
    {
        /// <summary>
        /// The display text of an enum value: the resource "EnumType_ValueName", formatted with the
        /// substitutions when there are any; the value's name when the resources have no text.
        /// </summary>
        public static string FormatEnum<T>(ResourceManager resourceManager, T value, string[] substitutions = null)
        {
            string text = resourceManager.GetString(typeof(T).Name + "_" + value);
            if (text == null)
                return value.ToString();
            return substitutions != null && substitutions.Length > 0 ? string.Format(text, substitutions) : text;
        }
    }
}
