/*
 * Token source kinds; None is zero, then Sd and Facebook.
 */
namespace BRINENOR.Common.Models
{
    public enum TokenType
    {
        None = 0,
        Sd,
        Facebook,

    }
}
