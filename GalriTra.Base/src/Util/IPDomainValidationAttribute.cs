using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace GalriTra.Base.Util
{
    /// <summary>
    /// The text must be an IP address (IPv4 or IPv6) or a domain name: dot-separated labels of
    /// letters, digits and inner hyphens, at most 63 characters each and 253 in all, the last one
    /// not all digits (so "300.1.1.1" is neither). No text is allowed; a required address says so
    /// with another attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IPDomainValidationAttribute : ValidationAttribute
    {
        private static readonly Regex DomainName = new Regex(@"^[A-Za-z0-9]([A-Za-z0-9-]{0,61}[A-Za-z0-9])?(\.[A-Za-z0-9]([A-Za-z0-9-]{0,61}[A-Za-z0-9])?)*$");

        public override bool IsValid(object value)
        {
            var text = value as string;
            if (string.IsNullOrEmpty(text) || IPAddress.TryParse(text, out _))
            {
                return true;
            }
            return text.Length <= 253 && DomainName.IsMatch(text) && !text.Split('.').Last().All(char.IsDigit);
        }

        public override string FormatErrorMessage(string name)
        {
            return ResourceText.Get("txt_Setting_Not_IP");
        }
    }
}
