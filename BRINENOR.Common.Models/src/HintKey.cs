/*
 * Identifiers for hints, grouped by a screen prefix such as Carousel, Admin, Front, View, Match,
 * Profile or Chat. Every member has an explicit number, and the numbers don't follow declaration
 * order. For example, ChatViewProfile is 41 and AddZone is 43, while members declared after them
 * use 36 to 40.
 */
namespace BRINENOR.Common.Models
{
    public enum HintKey
    {
        None = 0,

        CarouselShowAdminPage = 1,
        CarouselShowFrontPage = 2,
        CarouselShowMatchList = 3,
        
        AdminEditProfilePage = 4,
        AdminEditSettingsPage = 5,
        AdminDeleteUser = 6,
        AdminShowZones = 7,
        AdminShowPhotoguide = 8,
        AdminShowInfo = 9,
        AdminSignout = 10,
        AdminShowContactSd = 11,
        AdminShowTerms = 12,

        FrontReportProfilePage = 13,
        FrontViewProfilePage = 14,
        FrontRejectProfile = 15,
        FrontUndoRejectProfile = 16,
        FrontBuySubscription = 17,

        ViewSendStar = 18,
        ViewAcceptProfile = 19,
        ViewRejectProfile = 20,
        ViewReportProfilePage = 21,
        ViewRecommendProfile = 22,

        MatchOpenChat = 23,

        ProfileClose = 24,
        ProfileSelectImage = 25,
        ProfilePreview = 26,
        ProfileSelectVideo = 27,

        ChatClose = 28,
        ChatDeleteMatch = 29,
        ChatReportProfile = 30,
        ChatSendMessage = 31,
        /// <summary>
        /// Across the whole enum, the values 0 to 44 are each used exactly once, and
        /// OpenSupportMail holds the highest number, 44.
        /// </summary>
        ChatViewProfile = 41,

        ContactSendMessage = 32,
        RecommendApp = 33,
        ZoneShowFrontPage = 34,
        ZoneDeleteZone = 35,
        SendAcceptSend = 42,
        AddZone = 43,

        FrontSwipeRejectProfile = 36,
        FrontSwipeUndoRejectProfile = 37,

        MatchListOpenChat = 38,
        MatchListViewProfile = 39,

        MatchBuySubscription = 40,
        
        OpenSupportMail = 44,
    }
}
