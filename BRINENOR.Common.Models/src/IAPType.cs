/*
 * In-app purchase store kinds: Apple is zero, Google is one.
 */
namespace BRINENOR.Common.Models
{
    public enum IAPType
    {
        Apple = 0,
        Google,
    }
}
