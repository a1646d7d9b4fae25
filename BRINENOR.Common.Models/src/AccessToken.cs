namespace BRINENOR.Common.Models
{
    /// <summary>
    /// A token sent with each signed-in request, in the request header named by <see cref="Header"/>.
    /// </summary>
    public class AccessToken
    {
        public string Header { get; set; }

        public string Token { get; set; }
    }
}
