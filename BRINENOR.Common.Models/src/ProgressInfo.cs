namespace BRINENOR.Common.Models
{
	using System;

    /// <summary>
    /// Lets the caller follow an upload of <see cref="Size"/> bytes.
    /// </summary>
    public class ProgressInfo
    {
        public ProgressInfo(long size)
        {
            this.Size = size;
        }

        public long Size { get; }

        public long Uploaded { get; private set; }

        /// <summary>
        /// Raised with the bytes uploaded so far.
        /// </summary>
        public event EventHandler<long> ProgressChanged;

        public void Progress(long uploaded)
        {
            this.Uploaded = uploaded;
            this.ProgressChanged?.Invoke(this, uploaded);
        }
    }
}
