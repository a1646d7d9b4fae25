/*
 * Navigation target with NotSpecified as the zero default.
 */
namespace BRINENOR.Common.Models
{
    public enum NextPage
    {
        NotSpecified,
        ChatPage,
        AdminChatPage,
    }
}
