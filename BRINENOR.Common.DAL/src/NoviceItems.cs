using BRINENOR.Common.Models;

namespace BRINENOR.Common.DAL
{
    /// <summary>
    /// One hint the user is done with, named by its HintKey.
    /// </summary>
    public class NoviceItems
    {
        public NoviceItems()
        {
        }

        public NoviceItems(HintKey hintKey)
        {
            NoviceKey = hintKey.ToString();
        }

        public string NoviceKey { get; set; }
    }
}
