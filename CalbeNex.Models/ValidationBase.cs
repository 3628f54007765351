namespace CalbeNex.Models
{
    /// <summary>
    /// Root of the bindable models. The rules of a model are its DataAnnotations attributes; no
    /// caller asks this base for anything more.
    /// </summary>
    public abstract class ValidationBase
    {
    }
}
