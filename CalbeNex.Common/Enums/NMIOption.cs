/*
 * Numbers three NMI views from 1: Summary, Attachements, then Notes.
 */
namespace CalbeNex.Common.Enums
{
    public enum NMIOption
    {
        Summary = 1,
        Attachements,
        Notes
    }
}
