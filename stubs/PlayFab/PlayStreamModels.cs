// Stand-in for the PlayFab SDK's PlayStream model base types, which the game's PlayFab/PlayStreamModels files name.
namespace PlayFab.PlayStreamModels
{
    public class PlayStreamEventBase { }

    public enum AlertLevel { }
    public enum AlertStates { }
    public enum MetricUnit { }
    public enum StatisticResetIntervalOption { }
    public enum PushNotificationPlatform { }
    public enum NewsStatus { }
    public enum LoginIdentityProvider { }
    public enum Region { }
    public enum CountryCode { }
    public enum ContinentCode { }
}
