/*
 * Numbers note kinds: Requisition is 1, PreIdentifiedReq follows as 2.
 */
namespace CalbeNex.Common.Enums
{
    public enum NoteType
    {
        Requisition = 1,
        PreIdentifiedReq
    }
}
