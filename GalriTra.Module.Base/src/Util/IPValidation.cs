/*
 * Validation attribute accepting a value only when its string form parses as an IP address;
 * failures report one fixed localized message.
 */
using GalriTra.Resource;
using GalriTra.Util.Extension;
using System.ComponentModel.DataAnnotations;
using System.Net;

namespace GalriTra.Module.Base.Util
{
    public class IPValidation : ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            if (value.IsNull())
            {
                return false;
            }
            if (!IPAddress.TryParse(value.ToString(), out IPAddress ipAddress))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The member name is ignored, so every field shows identical text.
        /// </summary>
        public override string FormatErrorMessage(string name)
        {
            return Strings.Txt_Setting_Not_IP;
        }
    }
}
