using System;
using System.Collections.Generic;
using System.Security;

namespace PlayFab.PlayStreamModels
{
    /// <summary>
    /// Triggered whenever PlayStream detects a change in a title's HTTP Error rate.
    /// </summary>
    public class TitleHighErrorRateEventData : PlayStreamEventBase
    {
            /// <summary>
            /// URL for the chart that illustrates spike.
            /// </summary>
            public string GraphUrl;

            /// <summary>
            /// Id of the alert event.
            /// </summary>
            public string AlertEventId;

            /// <summary>
            /// The name of the API that experienced the spike.
            /// </summary>
            public string API;

            /// <summary>
            /// The error code that triggered the spike notification.
            /// </summary>
            public string ErrorCode;

            /// <summary>
            /// The level of the spike alert.
            /// </summary>
            public AlertLevel? Level;

            /// <summary>
            /// The state of the spike alert.
            /// </summary>
            public AlertStates? AlertState;        
    }

    /// <summary>
    /// Triggered whenever a player's password is reset by an administrator.
    /// </summary>
    public class TitleInitiatedPlayerPasswordResetEventData : PlayStreamEventBase
    {
            /// <summary>
            /// The identifier of the player.
            /// </summary>
            public string PlayerId;

            /// <summary>
            /// The email address associated with the player. 
            /// </summary>
            public string PlayerRecoveryEmailAddress;

            /// <summary>
            /// The identifier of the password reset process.
            /// </summary>
            public string PasswordResetId;

            /// <summary>
            /// The identifier of the user who triggered the reset.
            /// </summary>
            public string UserId;

            /// <summary>
            /// The developer account that owned the user doing the resetting.
            /// </summary>
            public string DeveloperId;
    }

    /// <summary>
    /// Triggered whenever a value has changed on the Limit Break form.
    /// </summary>
    public class TitleLimitChangedEventData : PlayStreamEventBase
    {
            /// <summary>
            /// The identifier of the limit that has changed.
            /// </summary>
            public string LimitId;

            /// <summary>
            /// The formatted display name of the limit.
            /// </summary>
            public string LimitDisplayName;

            /// <summary>
            /// The unit of measurment for the limit. 
            /// </summary>
            public MetricUnit? Unit;

            /// <summary>
            /// A unique identifier for the transaction.
            /// </summary>
            public string TransactionId;

            /// <summary>
            /// Limit price before the change. It is nullable, so null means the event carried no
            /// previous price, which is not the same as a price of zero.
            /// </summary>
            public double? PreviousPriceUSD;

            /// <summary>
            /// Limit amount before the change, in the unit given by Unit; null when the event omits
            /// it.
            /// </summary>
            public double? PreviousValue;

            /// <summary>
            /// Price after the change, in US dollars going by the name; null when absent.
            /// </summary>
            public double? PriceUSD;

            /// <summary>
            /// Limit amount after the change, in the same Unit as PreviousValue, so the two compare
            /// directly.
            /// </summary>
            public double? Value;
    }

    /// <summary>
    /// Triggered when a game build has been modified by an admin
    /// </summary>
    public class TitleModifiedGameBuildEventData : PlayStreamEventBase
    {
            /// <summary>
            /// Identifier for the build.
            /// </summary>
            public string BuildId;

            /// <summary>
            /// List of regions where the build is available.
            /// </summary>
            public List<Region> Regions;

            /// <summary>
            /// If set, the minimum number of free game slots to keep available.
            /// </summary>
            public int MinFreeGameSlots;

            /// <summary>
            /// If set, the maximum number of games the
            /// </summary>
            public int MaxGamesPerHost;

            /// <summary>
            /// The identifier of the PlayFab user performing the change.
            /// </summary>
            public string UserId;

            /// <summary>
            /// The identifier of the PlayFab developer account that owns the
            /// specified user.
            /// </summary>
            public string DeveloperId;
    }

    /// <summary>
    /// Triggered whenever a news item is updated.
    /// </summary>
    public class TitleNewsUpdatedEventData : PlayStreamEventBase
    {
            /// <summary>
            /// The identifier of the news item.
            /// </summary>
            public string NewsId;

            /// <summary>
            /// The title of the news item.
            /// </summary>
            public string NewsTitle;

            /// <summary>
            /// The date the news item was created.
            /// </summary>
            public DateTime DateCreated;

            /// <summary>
            /// The status of the news item.
            /// </summary>
            public NewsStatus? Status;
    }

    /// <summary>
    /// Triggered whenever API permissions are changed for a title.
    /// </summary>
    public class TitlePermissionsPolicyChangedEventData : PlayStreamEventBase
    {
            /// <summary>
            /// The name of the policy that was modified.
            /// </summary>
            public string PolicyName;

            /// <summary>
            /// The new policy document.
            /// </summary>
            public string NewPolicy;

            /// <summary>
            /// The identifier of the PlayFab user performing the change.
            /// </summary>
            public string UserId;

            /// <summary>
            /// The identifier of the PlayFab developer account that owns the specified user.
            /// </summary>
            public string DeveloperId;
    }

    /// <summary>
    /// Triggered whenever a studio-built-in Cloud Script function is published.
    /// </summary>
    public class TitlePublishedCloudScriptEventData : PlayStreamEventBase
    {
            /// <summary>
            /// Revision of the cloud script to publish.
            /// </summary>
            public int Revision;

            /// <summary>
            /// The identifier of the PlayFab user performing the cloud script publish.
            /// </summary>
            public string UserId;

            /// <summary>
            /// The identifier of the PlayFab developer account that owns the specified user.
            /// </summary>
            public string DeveloperId;
    }

    /// <summary>
    /// Triggered whenever the user requests a change to the Limit Break form.
    /// </summary>
    public class TitleRequestedLimitChangeEventData : PlayStreamEventBase
    {
            /// <summary>
            /// The identifier of the limit that has changed.
            /// </summary>
            public string LimitId;

            /// <summary>
            /// The formatted display name of the limit.
            /// </summary>
            public string LimitDisplayName;

            /// <summary>
            /// The unit of measurment for the limit.
            /// </summary>
            public MetricUnit? Unit;

            /// <summary>
            /// A unique identifier for the transaction.
            /// </summary>
            public string TransactionId;

            /// <summary>
            /// Level name in force before the requested change, paired with LevelName below.
            /// </summary>
            public string PreviousLevelName;

            /// <summary>
            /// Price before the request; null when the event omits it, which differs from a price
            /// of zero.
            /// </summary>
            public double? PreviousPriceUSD;

            /// <summary>
            /// Limit amount before the request, in the unit given by Unit.
            /// </summary>
            public double? PreviousValue;

            /// <summary>
            /// Level name the user asked for.
            /// </summary>
            public string LevelName;

            /// <summary>
            /// Requested price; null when absent.
            /// </summary>
            public double? PriceUSD;

            /// <summary>
            /// Requested limit amount, in the same Unit as PreviousValue.
            /// </summary>
            public double? Value;

            /// <summary>
            /// Identifier of the PlayFab user who made the request, as in the other event types.
            /// </summary>
            public string UserId;

            /// <summary>
            /// PlayFab developer account that owns UserId.
            /// </summary>
            public string DeveloperId;
    }

    /// <summary>
    /// Triggered whenever a scheduled cloud script execution is complete.
    /// </summary>
    public class TitleScheduledCloudScriptExecutedEventData : PlayStreamEventBase
    {
            /// <summary>
            /// Scheduled task that triggered the cloud script run.
            /// </summary>
            public NameId ScheduledTask;

            /// <summary>
            /// The name of the function to trigger.
            /// </summary>
            public string FunctionName;

            /// <summary>
            /// Result of the cloud script execution.
            /// </summary>
            public ExecuteCloudScriptResult CloudScriptExecutionResult;
    }

    /// <summary>
    /// Triggered when a Secret Key has been added, updated or deleted.
    /// </summary>
    public class TitleSecretKeyEventData : PlayStreamEventBase
    {
            /// <summary>
            /// Identifier for the Secret Key
            /// </summary>
            public string SecretKeyId;

            /// <summary>
            /// Friendly name given to the key. 
            /// </summary>
            public string SecretKeyName;

            /// <summary>
            /// True if the key has yet to reach its expiration date.
            /// </summary>
            public bool? Disabled;

            /// <summary>
            /// Clients will stop receiving signed requests using the redacted key on the specified expiration date.
            /// </summary>
            public DateTime? ExpiryDate;

            /// <summary>
            /// True if the key has been deleted.
            /// </summary>
            public bool? Deleted;

            /// <summary>
            /// The identifier of the PlayFab user performing the Secret Key update.
            /// </summary>
            public string UserId;

            /// <summary>
            /// The identifier of the PlayFab developer account that owns the specified user.
            /// </summary>
            public string DeveloperId;
    }

    /// <summary>
    /// Triggered whenever a task is started.
    /// </summary>
    public class TitleStartedTaskEventData : PlayStreamEventBase
    {
            /// <summary>
            /// Scheduled task that was started.
            /// </summary>
            public NameIdentifier ScheduledTask;

            /// <summary>
            /// The task type that was run. 
            /// </summary>
            public string TaskType;

            /// <summary>
            /// Typed as object because its shape depends on TaskType, so callers must cast or
            /// inspect it before use.
            /// </summary>
            public object Parameter;

            /// <summary>
            /// The task instance id for this run.
            /// </summary>
            public string TaskInstanceId;

            /// <summary>
            /// The identifier of the PlayFab user running the specified task.
            /// </summary>
            public string ScheduledByUserId;

            /// <summary>
            /// The identifier of the PlayFab user performing the task update.
            /// </summary>
            public string UserId;

            /// <summary>
            /// The identifier of the PlayFab developer account that owns the specified user.
            /// </summary>
            public string DeveloperId;
    }

    /// <summary>
    /// Triggered whenever a statistic version is changed.
    /// </summary>
    public class TitleStatisticVersionChangedEventData : PlayStreamEventBase
    {
            /// <summary>
            /// The name of the statistic version that was modified.
            /// </summary>
            public string StatisticName;

            /// <summary>
            /// The version number of the new statistic version.
            /// </summary>
            public uint StatisticVersion;

            /// <summary>
            /// The interval of the new scheduled reset. 
            /// </summary>
            public StatisticResetIntervalOption? ScheduledResetInterval;

            /// <summary>
            /// The time a new scheduled reset occurs. 
            /// </summary>
            public DateTime? ScheduledResetTime;
    }

    /// <summary>
    /// Triggered whenever a new store is added or an existing store is updated.
    /// </summary>
    public class TitleStoreUpdatedEventData : PlayStreamEventBase
    {
            /// <summary>
            /// Catalog version that was updated.
            /// </summary>
            public string CatalogVersion;

            /// <summary>
            /// Identifier for the store.
            /// </summary>
            public string StoreId;

            /// <summary>
            /// Deleted. 
            /// </summary>
            public bool Deleted;

            /// <summary>
            /// The identifier of the PlayFab user performing the title store update.
            /// </summary>
            public string UserId;

            /// <summary>
            /// The identifier of the PlayFab developer account that owns the specified user.
            /// </summary>
            public string DeveloperId;
    }

    /// <summary>
    /// Triggered whenever a task is updated.
    /// </summary>
    public class TitleUpdatedTaskEventData : PlayStreamEventBase
    {
            /// <summary>
            /// The task that was updated. 
            /// </summary>
            public NameIdentifier ScheduledTask;

            /// <summary>
            /// If true, the task has been renamed. 
            /// </summary>
            public bool HasRenamed;

            /// <summary>
            /// The identifier of the PlayFab user performing the task update.
            /// </summary>
            public string UserId;

            /// <summary>
            /// The identifier of the PlayFab developer account that owns the specified user.
            /// </summary>
            public string DeveloperId;
    }

}
