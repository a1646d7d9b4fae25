/*
 * Records a star passed between two users: sender, recipient and timeout moment.
 */
namespace BRINENOR.Common.Models
{
	using System;

    public class Star
    {
        public string Id { get; set; }
        public string StarSentTo { get; set; }
        public string StarReceivedFrom { get; set; }
        public DateTimeOffset StarTimeout { get; set; }
    }
}
