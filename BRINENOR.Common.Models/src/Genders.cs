/*
 * Gender choices numbered from zero, with All as a third value.
 */
namespace BRINENOR.Common.Models
{
    public enum Genders
    {
        Female = 0,
        Male,
        All,
    }
}
