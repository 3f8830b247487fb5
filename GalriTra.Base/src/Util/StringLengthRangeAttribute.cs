using System;
using System.ComponentModel.DataAnnotations;

namespace GalriTra.Base.Util
{
    /// <summary>
    /// The text must have from Minimum to Maximum characters; no text counts as none.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class StringLengthRangeAttribute : ValidationAttribute
    {
        public StringLengthRangeAttribute(int minimum, int maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public int Minimum { get; }

        public int Maximum { get; }

        public override bool IsValid(object value)
        {
            var length = (value as string ?? string.Empty).Length;
            return length >= Minimum && length <= Maximum;
        }

        /// <summary>
        /// The dictionary's length warning with the range, e.g. "… 1--100".
        /// </summary>
        public override string FormatErrorMessage(string name)
        {
            return $"{ResourceText.Get("txt_dlg_StringLength_warnning")} {Minimum}--{Maximum}";
        }
    }
}
