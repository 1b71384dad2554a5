/*
 * String keys for messages passed between parts of the app. A message reaches a listener only when
 * the sender and the listener use exactly the same string. Most keys equal their constant's name,
 * so a constant can be renamed without breaking existing pairs, as long as its value stays the
 * same.
 */
namespace DorreRio.Constants
{
    public static class MessagingCenterConstants
    {
        public const string AuthenticationFailed = "AuthenticationFailed";

        public const string AuthenticationSuccess = "AuthenticationSuccess";

        // Top Brand Customer Sale
        public const string LoadTopSaleWebPage = "LoadTopSaleWebPage";

        // Map
        public const string SetMapCenter = "SetMapCenter";
        /// <summary>
        /// SetMapMarker and SetMapMarkers differ only by a final s, so mixing them up sends a
        /// message to a different set of listeners.
        /// </summary>
        public const string SetMapMarker = "SetMapMarker";
        public const string SetMapMarkers = "SetMapMarkers";
        public const string AddMapMarker = "AddMapMarker";
        public const string ClearMapMarker = "ClearMapMarker";
        public const string MapClicked = "MapClicked";
        public const string MapPositionSelected = "MapPositionSelected";

        // Doctor Schedule Details
        public const string DoctorScheduleDetailSaved = "DoctorScheduleDetailSaved";

        // Doctor Schedule Managment
        public const string CollectionViewClearSelection = "CollectionViewClearSelection";

        public const string RefreshCollectionList = "RefreshCollectionList";

        public const string FlyoutMenuInitialized = "FlyoutMenuInitialized";

        public const string MenuInitialized = "MenuInitialized";

        public const string UserDataChanged = "UserDataChanged";

        public const string AppConfigurationChanged = "AppConfigurationChanged";

        public const string AppNamingConfigurationChanged = "AppNamingConfigurationChanged";

        public const string ScheduleDoctorUpdated = "ScheduleDoctorUpdated";

        public const string InvokeWebViewEval = "InvokeWebViewEval";

        // Auto Complete View Model
        public const string ItemFocused = "ItemFocused";

        // Date Picker
        public const string DateSelected = "DateSelected";

        // Date Picker
        public const string ShowDatePicker = "ShowDatePicker";

        // Contact Point
        public const string ContactPointSelected = "ContactPointSelected";

        /// <summary>
        /// Sits under the contact point heading but is a separate key, and is matched independently
        /// of ContactPointSelected.
        /// </summary>
        public const string DistanceSelected = "DistanceSelected";

        public const string AddSearchBar = "AddSearchBar";     

        public const string RefreshAuthenticationData = "RefreshAuthenticationData";

        public const string PopupDismiss = "PopupDismiss";

        public const string KeyPerformanceValueSelected = "KeyPerformanceValueSelected";

        public const string CollectionVIewItemSourceChange = "KeyPerformanceValueSelected";

        public const string SeniorAccompaniedSelected = "SeniorAccompaniedSelected";
    }
}
