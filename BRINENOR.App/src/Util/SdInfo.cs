using System;
using BRINENOR.Common.DAL;
using BRINENOR.Common.Models;

namespace BRINENOR.App.Util
{
    /// <summary>
    /// The app's version code and name, and the device it runs on.
    /// </summary>
    public class SdInfo : ISdInfo
    {
        public SdInfo(int code, string name, string deviceInfo)
        {
            Code = code;
            Name = name;
            DeviceInfo = deviceInfo;
        }

        public int Code { get; }
        public string Name { get; }
        public string DeviceInfo { get; }
    }

    /// <summary>
    /// What a push notification that opened the app carries: its type, an id, and the page to
    /// open with its parameter.
    /// </summary>
    public class PushMessageContent
    {
        public PushMessageContent(Notification notification, string id, NextPage nextPage, string pageParameter)
        {
            Notification = notification;
            Id = id;
            NextPage = nextPage;
            PageParameter = pageParameter;
        }

        public Notification Notification { get; }
        public string Id { get; }
        public NextPage NextPage { get; }
        public string PageParameter { get; }
    }

    /// <summary>
    /// Tells a failed network connection from other errors; each platform knows its own exceptions.
    /// </summary>
    public abstract class NetworkErrorClassifierBase
    {
        public abstract bool IsNetworkError(Exception ex);
    }
}
