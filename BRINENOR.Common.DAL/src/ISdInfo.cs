/*
 * Exposes a read-only numeric code, a name and device info text.
 */
namespace BRINENOR.Common.DAL
{
	public interface ISdInfo
	{
		int Code { get; }
		string Name { get; }
		string DeviceInfo { get; }
	}
}
