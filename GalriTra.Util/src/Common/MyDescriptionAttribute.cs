using System;

namespace GalriTra.Util.Common
{
    /// <summary>
    /// A second description of an enum member, kept as one string. DeviceModelEnum puts a
    /// comma-separated row of model data here that callers split and index; read it with
    /// EnumHelper.GetEnumMyDescription.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class MyDescriptionAttribute : Attribute
    {
        public MyDescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }
}
