using System;
using System.ComponentModel.DataAnnotations;

namespace GalriTra.Base.Util
{
    /// <summary>
    /// Checks a number against another property of the same object: the upper one of the pair must
    /// not be below the other, the lower one not above it. The error text is the language
    /// dictionary's text under the given key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ValidateRelationCompareSizeAttribute : ValidationAttribute
    {
        public ValidateRelationCompareSizeAttribute(string otherProperty, bool isUpper, string resourceKey)
        {
            OtherProperty = otherProperty;
            IsUpper = isUpper;
            ResourceKey = resourceKey;
        }

        /// <summary>
        /// The other property of the pair.
        /// </summary>
        public string OtherProperty { get; }

        /// <summary>
        /// True when this property is the upper one of the pair.
        /// </summary>
        public bool IsUpper { get; }

        public string ResourceKey { get; }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var other = validationContext.ObjectType.GetProperty(OtherProperty)?.GetValue(validationContext.ObjectInstance);
            if (value == null || other == null)
            {
                return ValidationResult.Success;
            }
            var difference = Convert.ToDouble(value) - Convert.ToDouble(other);
            if (IsUpper ? difference >= 0 : difference <= 0)
            {
                return ValidationResult.Success;
            }
            return new ValidationResult(ResourceText.Get(ResourceKey));
        }
    }
}
