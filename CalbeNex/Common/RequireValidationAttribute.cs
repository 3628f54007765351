using System;

namespace CalbeNex.Common.Validators
{
    /// <summary>
    /// Marks a view whose entries are to be validated before its data is saved.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RequireValidationAttribute : Attribute
    {
    }
}
