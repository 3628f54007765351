namespace CalbeNex.Models
{
    /// <summary>
    /// Carries only the result of the decline.
    /// </summary>
    public class DeclineCandidateResponse : ResponseBase
    {
    }
}
