using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security;

#pragma warning disable 1591

namespace PlayFab.PlayStreamModels
{
    /// <summary>
    /// Serializable with public fields, the form Unity's serializer and JSON serializers read.
    /// Field names must keep matching the event payload keys.
    /// </summary>
    [Serializable]
    public class CouponGrantedInventoryItem
    {
            /// <summary>
            /// Unique instance identifier of the item to be updated.
            /// </summary>
            public string InstanceId;

            /// <summary>
            /// Unique identifier describing the item being granted to the user.
            /// </summary>
            public string ItemId;

            /// <summary>
            /// Establishes the catalog version for the inventory item being updated. If null, uses the current version.
            /// </summary>
            public string CatalogVersion;
    }

    /// <summary>
    /// One log line written during a CloudScript run; ExecuteCloudScriptResult.Logs holds these.
    /// </summary>
    [Serializable]
    public class LogStatement
    {
            /// <summary>
            /// Kept as a string, so any level text the server sends passes through unchanged.
            /// </summary>
            public string Level;

            public string Message;

            /// <summary>
            /// Typed as object because logged data may be any JSON value; cast or inspect it before
            /// use.
            /// </summary>
            public object Data;
    }

    [Serializable]
    public class ScriptExecutionError
    {
            /// <summary>
            /// Error code, such as CloudScriptNotFound, JavascriptException, etc.
            /// </summary>
            public string Error;

            /// <summary>
            /// Details about the error
            /// </summary>
            public string Message;

            /// <summary>
            /// Point during the execution of the script at which the error occurred, if any.
            /// </summary>
            public string StackTrace;
    }

    /// <summary>
    /// Result of a CloudScript run, carried by TitleScheduledCloudScriptExecutedEventData.
    /// </summary>
    [Serializable]
    public class ExecuteCloudScriptResult
    {
            /// <summary>
            /// Name of the function that executed.
            /// </summary>
            public string FunctionName;

            /// <summary>
            /// Revision of the CloudScript used.
            /// </summary>
            public int Revision;

            /// <summary>
            /// Object returned from the CloudScipt function, if any.
            /// </summary>
            public object FunctionResult;

            /// <summary>
            /// One LogStatement per logged line; null when the payload has none.
            /// </summary>
            public List<LogStatement> Logs;

            /// <summary>
            /// Amount of time the function spent executing.
            /// </summary>
            public double ExecutionTimeSeconds;

            /// <summary>
            /// CPU time in seconds, reported separately from ExecutionTimeSeconds above.
            /// </summary>
            public double ProcessorTimeSeconds;

            /// <summary>
            /// Unsigned 32-bit, so the largest value it can hold is 4,294,967,295 bytes, just under
            /// 4 GiB.
            /// </summary>
            public uint MemoryConsumedBytes;

            /// <summary>
            /// Number of PlayFab API requests issued by the CloudScript function.
            /// </summary>
            public int APIRequestsIssued;

            /// <summary>
            /// Outgoing HTTP calls, counted separately from APIRequestsIssued.
            /// </summary>
            public int HttpRequestsIssued;

            /// <summary>
            /// Information about the error, if any, that occurred during execution.
            /// </summary>
            public ScriptExecutionError Error;
    }

    /// <summary>
    /// Unlike EventLocation, both codes here are not nullable, so an absent code reads as the
    /// enum's zero value instead of null.
    /// </summary>
    [Serializable]
    public class PlayerLocation
    {
            public ContinentCode ContinentCode;

            public CountryCode CountryCode;

            public string City;

            /// <summary>
            /// Null when no coordinates are known, since zero would be a real position.
            /// </summary>
            public double? Latitude;

            public double? Longitude;
    }

    [Serializable]
    public class AdCampaignAttribution
    {
            public string Platform;

            public string CampaignId;

            /// <summary>
            /// Not nullable, so an absent time reads as DateTime.MinValue.
            /// </summary>
            public DateTime AttributedAt;
    }

    [Serializable]
    public class PushNotificationRegistration
    {
            public PushNotificationPlatform? Platform;

            public string NotificationEndpointARN;
    }

    [Serializable]
    public class PlayerLinkedAccount
    {
            /// <summary>
            /// authenticated identity provider (Facebook, Google, etc)
            /// </summary>
            public LoginIdentityProvider? Platform;

            /// <summary>
            /// user's unique id within that provider.
            /// </summary>
            public string PlatformUserId;

            /// <summary>
            /// username at that provider, if defined
            /// </summary>
            public string Username;

            /// <summary>
            /// email address at that provider, if defined
            /// </summary>
            public string Email;
    }

    [Serializable]
    public class PlayerStatistic
    {
            /// <summary>
            /// ID used to refer to a statistic on a particular player, to do updates and queries through the API. 
            /// </summary>
            public string Id;

            /// <summary>
            /// numerical version of the game statistic - will be zero for any statistic that has never had a version assoaciated
            /// </summary>
            public int StatisticVersion;

            /// <summary>
            /// value for the player statistic - will be zero if there is no value
            /// </summary>
            public int StatisticValue;

            /// <summary>
            /// The statistic name, minus the version portion (if any).  For example, the name for "HighScore2" is "HighScore"
            /// </summary>
            public string Name;
    }

    /// <summary>
    /// Same shape as NameId but a separate type. The task events use this one and the scheduled
    /// CloudScript event uses NameId, and the two do not convert into each other.
    /// </summary>
    [Serializable]
    public class NameIdentifier
    {
            public string Name;

            public string Id;
    }

    /// <summary>
    /// Every flag reads as false when absent from the payload.
    /// </summary>
    [Serializable]
    public class APISettings
    {
            /// <summary>
            /// Title is allowed to call AddUserVirtualCurrency (not recommended for this to be true)
            /// </summary>
            public bool AllowClientToAddVirtualCurrency;

            /// <summary>
            /// title is allowed to call SubtractUserVirtualCurrency (not recommended for this to be enabled)
            /// </summary>
            public bool AllowClientToSubtractVirtualCurrency;

            /// <summary>
            /// Client is allowed to call PlayerStatisticUpdate (not recommended for this to be enabled)
            /// </summary>
            public bool AllowClientToPostPlayerStatistics;

            /// <summary>
            /// title is allowed to call RegisterGame with Steam-formatted ID's
            /// </summary>
            public bool AllowClientToStartGames;

            /// <summary>
            /// title is allowed to call DeleteUsers
            /// </summary>
            public bool AllowServerToDeleteUsers;

            /// <summary>
            /// use the sanbox version of BillingSession for ValidateGooglePlayPurchase
            /// </summary>
            public bool UseSandboxPayments;

            /// <summary>
            /// Use the External Game Server Provider calls
            /// </summary>
            public bool UseExternalGameServerProvider;

            /// <summary>
            /// Allow users of this title to have non-unique display names
            /// </summary>
            public bool AllowNonUniquePlayerDisplayNames;
    }

    /// <summary>
    /// Both codes are nullable here, so a missing code stays null rather than falling back to the
    /// enum's zero value.
    /// </summary>
    [Serializable]
    public class EventLocation
    {
            public ContinentCode? ContinentCode;

            public CountryCode? CountryCode;

            public string City;

            public double? Latitude;

            public double? Longitude;
    }

    [Serializable]
    public class NameId
    {
            public string Name;

            public string Id;
    }

    /// <summary>
    /// Links an event to the trigger and the parent event that produced it.
    /// </summary>
    [Serializable]
    public class PlayStreamEventHistory
    {
            /// <summary>
            /// The id of the trigger/rule that generated this event.
            /// </summary>
            public string ParentTriggerId;

            /// <summary>
            /// The id of the parent event that caused this event to be generated.
            /// </summary>
            public string ParentEventId;

            /// <summary>
            /// Whether or not this event has generated child events.
            /// </summary>
            public bool TriggeredEvents;
    }

}
