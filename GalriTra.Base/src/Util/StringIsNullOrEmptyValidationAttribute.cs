using System;
using System.ComponentModel.DataAnnotations;

namespace GalriTra.Base.Util
{
    /// <summary>
    /// The text must not be null or empty.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class StringIsNullOrEmptyValidationAttribute : ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            // Non-string values count as empty and fail; whitespace-only text passes.
            return !string.IsNullOrEmpty(value as string);
        }

        public override string FormatErrorMessage(string name)
        {
            return ResourceText.Get("txt_dlg_StringIsNullOrEmpty");
        }
    }
}
