/*
 * Interview request kinds; RequestNewTime, numbered 1, is the only one.
 */
namespace CalbeNex.Common.Enums
{
    public enum RequsestInterviewType
    {
        RequestNewTime = 1
    }
}
