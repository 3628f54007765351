/*
 * Codes four in-app message kinds, 1 to 4; 0 names none.
 */
namespace CalbeNex.Common.Enums
{
    public enum InAppMessageType
    {
        MESSAGETYPE = 1,
        CANDIDATERESOURCE = 2,
        INTERVIEWCANCEL = 3,
        SUBJECTBODY = 4,
    }
}
