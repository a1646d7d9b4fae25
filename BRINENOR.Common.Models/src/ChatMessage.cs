namespace BRINENOR.Common.Models
{
	using System;

    /// <summary>
    /// A chat message; one with no recipient goes to the admin.
    /// </summary>
    public class ChatMessage
    {
        public ChatMessage()
        {
        }

        public ChatMessage(string text)
            : this(text, null)
        {
        }

        public ChatMessage(string text, string recipientId)
        {
            this.Text = text;
            this.RecipientId = recipientId;
        }

        public string Id { get; set; }

        public string SenderId { get; set; }

        public string RecipientId { get; set; }

        public string Text { get; set; }

        public ChatMessageTypes ChatMessageType { get; set; }

        public DateTimeOffset Sent { get; set; }
    }

    /// <summary>
    /// Accepts a match request, with the first chat message to the other user.
    /// </summary>
    public class AcceptMatch : ChatMessage
    {
        public AcceptMatch()
        {
        }

        public AcceptMatch(string text, string recipientId)
            : base(text, recipientId)
        {
        }
    }

    /// <summary>
    /// Accepts a received star, with the first chat message to the other user.
    /// </summary>
    public class AcceptStar : ChatMessage
    {
        public AcceptStar()
        {
        }

        public AcceptStar(string text, string recipientId)
            : base(text, recipientId)
        {
        }
    }

    /// <summary>
    /// A report of another user to the admin.
    /// </summary>
    public class AdminMessage
    {
        public string Message { get; set; }

        public string ReportedUserId { get; set; }

        public AdminMessageTypes TypeOfMessage { get; set; }
    }
}
