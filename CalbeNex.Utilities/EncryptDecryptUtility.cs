/*
 * Encodes a short string as hex by XOR-ing each character with the character at the same position
 * in a fixed key string, and decodes such hex back. Decrypt reads two digits per character against
 * the same key prefix. Both return an empty string on failure and append to the caller's errorMsg
 * instead of throwing.
 */
namespace CalbeNex.Utilities
{
    public class EncryptDecryptUtility
    {
        public static string Encrypt(string textToEncrypt, ref string errorMsg)
        {
            string key = string.Empty;

            try
            {
                // Null becomes empty, and surrounding whitespace is trimmed before encoding, so
                // Decrypt never restores it.
                textToEncrypt = !string.IsNullOrEmpty(textToEncrypt) ? textToEncrypt.Trim() : string.Empty;
                string strkey = "ENCRYPTION_KEY_PLACEHOLDER";
                // Input longer than the key string returns empty with no error message, since each
                // character needs its own key character.
                if (textToEncrypt.Length > strkey.Length)
                {
                    return key;
                }
                int textChar, xorValue, index;
                string hex;
                string keyPart = strkey.Substring(0, textToEncrypt.Length);

                for (index = 0; index < textToEncrypt.Length; index++)
                {
                    char keyChar = System.Convert.ToChar(keyPart.Substring(index, 1));
                    textChar = System.Convert.ToChar(textToEncrypt.Substring(index, 1));
                    xorValue = keyChar ^ textChar;
                    // Lowercase hex without padding, so a value of 10 gives "a", which is padded
                    // below to "0a".
                    hex = string.Format("{0:x}", xorValue).ToString();
                    if (hex.Length == 1)
                    {
                        hex = "0" + hex;
                    }

                    key = key + hex;
                }
            }
            catch (System.Exception ex)
            {
                errorMsg = errorMsg + "Error in function Encrypt - " + ex.Message;
            }

            return key;
        }

        public static string Decrypt(string textToDecrypt, ref string errorMsg)
        {
            string key = string.Empty;

            try
            {
                // Eight hex digits use the first four key characters, and an odd trailing digit is
                // ignored. Null input, or input longer than twice the key, throws and is caught
                // below.
                string strkey = "ENCRYPTION_KEY_PLACEHOLDER".Substring(0, textToDecrypt.Length / 2);
                {
                    string hexPair;
                    int keyChar, byteValue, result;
                    for (int i = 0; i < textToDecrypt.Length / 2; i++)
                    {
                        keyChar = System.Convert.ToChar(strkey.Substring(i, 1));
                        hexPair = textToDecrypt.Substring(i * 2, 2);
                        try
                        {
                            // A pair that is not hex, such as "zz", stops decoding and returns
                            // empty.
                            byteValue = int.Parse(hexPair, System.Globalization.NumberStyles.HexNumber, null);
                        }
                        catch (System.Exception e)
                        {
                            errorMsg = errorMsg + "Error in function Decrypt - " + e.Message;
                            return string.Empty;
                        }

                        // XOR with the same key character undoes Encrypt's step.
                        result = keyChar ^ byteValue;
                        key = key + System.Convert.ToChar(result).ToString();
                    }
                }
                return key;
            }
            catch (System.Exception ex)
            {
                errorMsg = errorMsg + "Error in function Decrypt - " + ex.Message;
                return string.Empty;
            }
        }
    }
}
