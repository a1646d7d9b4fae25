/*
 * Chat channel kinds; user-to-user is zero, then admin and test.
 */
namespace BRINENOR.Common.Models
{
    public enum ChatMessageTypes
    {
        User_User_Chat = 0,
        User_Admin_Chat,
        Test_Chat,
    }
}
