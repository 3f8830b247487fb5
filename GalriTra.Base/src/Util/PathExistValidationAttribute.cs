using System;
using System.ComponentModel.DataAnnotations;
using System.IO;

namespace GalriTra.Base.Util
{
    /// <summary>
    /// The text must name an existing folder.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PathExistValidationAttribute : ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            // A null or non-string value gives a null path, which Directory.Exists reports as
            // false.
            return Directory.Exists(value as string);
        }

        public override string FormatErrorMessage(string name)
        {
            return ResourceText.Get("txt_Setting_Path_Notexist");
        }
    }
}
