/*
 * Defines image size choices and per-size integer values.
 */
namespace CalbeNex.Common.Enums
{
    public enum ImageResizedTypes
    {
        Small = 1,
        Medium = 2,
        Large = 3,
        Actual = 4
    }

    public enum ImageResizedValueForImageType
    {
        Small = 10,
        Medium = 5,
        Large = 2,
        /// <summary>
        /// Shares 2 with Large, so the two compare equal and ToString may give either name.
        /// </summary>
        Greater_Then_OneThousand = 2,
        Greater_Then_TwoThousand = 3,
        Greater_Then_ThreeThousand = 4,
        Default = 1,
    }
}
