// Part of the app server stand-in: hands out writable temporary blob addresses in the blob storage
// named by the settings (Azurite here) and checks that an upload is there.
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;

namespace BRINENOR.StandIn
{
    public class Blobs
    {
        private readonly CloudBlobContainer container;

        public Blobs(string connectionString)
        {
            container = CloudStorageAccount.Parse(connectionString).CreateCloudBlobClient().GetContainerReference("media");
        }

        public async Task Init()
        {
            await container.CreateIfNotExistsAsync(BlobContainerPublicAccessType.Blob, null, null);
        }

        /// <summary>
        /// An address that may be written for the next hour, with its write signature.
        /// </summary>
        public string NewUploadUrl(string suffix)
        {
            var blob = container.GetBlockBlobReference($"upload/{Guid.NewGuid():N}{suffix}");
            var sas = blob.GetSharedAccessSignature(new SharedAccessBlobPolicy
            {
                Permissions = SharedAccessBlobPermissions.Write | SharedAccessBlobPermissions.Create,
                SharedAccessExpiryTime = DateTimeOffset.UtcNow.AddHours(1),
            });
            return blob.Uri + sas;
        }

        /// <summary>
        /// The readable address of an uploaded blob, or null when nothing was committed there.
        /// </summary>
        public async Task<string> Uploaded(string uploadUrl)
        {
            if (string.IsNullOrEmpty(uploadUrl))
                return null;
            var uri = new Uri(uploadUrl);
            var path = uri.GetLeftPart(UriPartial.Path);
            if (!path.StartsWith(container.Uri + "/"))
                return null;
            var blob = container.GetBlockBlobReference(path.Substring(container.Uri.ToString().Length + 1));
            return await blob.ExistsAsync() ? blob.Uri.ToString() : null;
        }
    }
}
