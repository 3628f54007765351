/*
 * Shared regular-expression patterns kept as string constants.
 */
namespace CalbeNex.Utilities
{
    public class Common
    {

        public const string EmailRegex = @"^([^@\s\.""\(\)\[\]\{\}\\/~`!#$%^*()={}[\]|,:;<>?]+\.)*[^@\s\.""\(\)\[\]\{\}\\/~`!#$%^*()={}[\]|,:;<>?]+@[^@\s\.""\(\)\[\]\{\}\\/+'&~`!#$%^*()={}[\]|,:;<>?]+(\.[^@\s\.""'\(\)\[\]\{\}\\/+'&~`!#$%^*()={}[\]|,:;<>?]+)+$";
        public const string FILE_NAME_REGEX = @"[^A-Za-z0-9_. ]+";
        public const string RegexForNonAscii = @"[^\x00-\x7F]+";
    }
}
