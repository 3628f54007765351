/*
 * Runs a CustomizedField's FieldValue through CryptographyHelper in either direction, overwriting
 * the value on the passed instance and returning that same instance.
 */
using CalbeNex.Common;
using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex
{
    public static class WELNEVIKEncryptDecryptUtility
    {
        public static CustomizedField Decrypt(CustomizedField customizedField)
        {
            // A null field, or a null or empty value, is returned untouched, so callers can pass
            // either through without checking first.
            if (customizedField != null && !string.IsNullOrEmpty(customizedField.FieldValue))
            {
                customizedField.FieldValue = CryptographyHelper.DecryptStringIVAppended(customizedField.FieldValue);
            }
            return customizedField;
        }

        public static CustomizedField Encrypt(CustomizedField customizedField)
        {
            if (customizedField != null && !string.IsNullOrEmpty(customizedField.FieldValue))
            {
                customizedField.FieldValue = CryptographyHelper.EncryptStringIncludeIV(customizedField.FieldValue);
            }
            return customizedField;
        }
    }
}
