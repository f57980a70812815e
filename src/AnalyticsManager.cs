/*
 * Forwards game events (turns, missions, mecha actions, tutorial and UI interactions, options,
 * transactions) to a sibling AnalyticsWrapper after starting the DeltaDNA SDK in Start. Start runs
 * only when analyticsEnabled is set. It picks the app ID by environment, starts the SDK, then
 * caches the wrapper. Every event method checks that cached wrapper, so while analytics is
 * disabled, or before Start has run, events are dropped without error. Quitting the application
 * sends a final GameEnded through the same path.
 */
using DeltaDNA;
using UnityEngine;

[RequireComponent(typeof(AnalyticsWrapper))]
[DisallowMultipleComponent]
public class AnalyticsManager : Singleton<AnalyticsManager>
{
    [HideInInspector] public string missionID = string.Empty;

    public string APP_ID
    {
        // Only DEVELOPMENT selects APP_ID_DEV; any other environment value yields APP_ID_PROD.
        get { return (environment == AppEnvironment.DEVELOPMENT) ? APP_ID_DEV : APP_ID_PROD; }
    }

    public string APP_ID_DEV;
    public string APP_ID_PROD;

    public string COLLECT_URL;
    public string ENGAGE_URL;

    public AppEnvironment environment = AppEnvironment.DEVELOPMENT;

    /// <summary>
    /// Off by default. While false, Start neither starts the SDK nor caches the wrapper, so every
    /// event method below does nothing beyond optional logging.
    /// </summary>
    public bool analyticsEnabled = false;

    public bool logEnabled = true;

    /// <summary>
    /// Stays null unless Start ran with analytics enabled, and the event methods' null checks
    /// depend on that.
    /// </summary>
    AnalyticsWrapper analyticsWrapper;

    void Awake()
    {
        // Keeps this object alive across scene loads so later scenes can still send events through
        // it.
        DontDestroyOnLoad(gameObject);
    }

    public void Start()
    {
        if (analyticsEnabled)
        {
            // Logging level and client version are configured before StartSDK, which receives the
            // environment-dependent app ID and the two service URLs.
            DDNA.Instance.SetLoggingLevel(DeltaDNA.Logger.Level.DEBUG);
            DDNA.Instance.ClientVersion = Application.version;
            DDNA.Instance.StartSDK(APP_ID, COLLECT_URL, ENGAGE_URL);
            // RequireComponent ensures an AnalyticsWrapper sits on the same GameObject, so this
            // lookup finds it.
            analyticsWrapper = GetComponent<AnalyticsWrapper>();
            if (logEnabled) Debug.Log("[AnalyticsManager] Analytics started");
        }
    }

    public void OnApplicationQuit()
    {
        // If analytics was never started, this only logs, because the wrapper is still null.
        GameEnded();
    }

    public void EndTurn(int turn)
    {
        if (analyticsWrapper != null) analyticsWrapper.EndTurn(turn);
        // This log is written even when the wrapper is null, so "Event sent" does not confirm the
        // event reached the SDK. The same holds for every method below.
        if (logEnabled) Debug.Log("[AnalyticsManager] Event sent: EndTurn");
    }

    public void FtueInteraction(string UIAction, string UIName, string UIType, string ftueStep)
    {
        // Arguments are passed to the wrapper in the same order they arrive: action, name, type,
        // step.
        if (analyticsWrapper != null) analyticsWrapper.FtueInteraction(UIAction, UIName, UIType, ftueStep);
        if (logEnabled) Debug.Log("[AnalyticsManager] Event sent: FtueInteraction");
    }

    public void GameEnded()
    {
        if (analyticsWrapper != null) analyticsWrapper.GameEnded();
        if (logEnabled) Debug.Log("[AnalyticsManager] Event sent: GameEnded");
    }

    public void LevelUp(int energy)
    {
        if (analyticsWrapper != null) analyticsWrapper.LevelUp(energy);
        if (logEnabled) Debug.Log("[AnalyticsManager] Event sent: LevelUp");
    }

    public void MechaAction()
    {
        if (analyticsWrapper != null) analyticsWrapper.MechaAction();
        if (logEnabled) Debug.Log("[AnalyticsManager] Event sent: MechaAction");
    }

    public void MechaLevelUp(string mechaName ,int mechaLevel)
    {
        if (analyticsWrapper != null) analyticsWrapper.MechaLevelUp(mechaName, mechaLevel);
        if (logEnabled) Debug.Log("[AnalyticsManager] Event sent: MechaLevelUp");
    }

    public void MechaMove()
    {
        if (analyticsWrapper != null) analyticsWrapper.MechaMove();
        if (logEnabled) Debug.Log("[AnalyticsManager] Event sent: MechaMove");
    }

    public void MissionAbandoned(int turn)
    {
        if (analyticsWrapper != null) analyticsWrapper.MissionAbandoned(turn);
        if (logEnabled) Debug.Log("[AnalyticsManager] Event sent: MissionAbandoned");
    }

    public void MissionCompleted(int turn)
    {
        if (analyticsWrapper != null) analyticsWrapper.MissionCompleted(turn);
        if (logEnabled) Debug.Log("[AnalyticsManager] Event sent: MissionCompleted");
    }

    public void MissionFailed(int turn)
    {
        if (analyticsWrapper != null) analyticsWrapper.MissionFailed(turn);
        if (logEnabled) Debug.Log("[AnalyticsManager] Event sent: MissionFailed");
    }

    public void MissionStarted(int turn)
    {
        if (analyticsWrapper != null) analyticsWrapper.MissionStarted(turn);
        if (logEnabled) Debug.Log("[AnalyticsManager] Event sent: MissionStarted");
    }

    public void Options(string action, string option)
    {
        if (analyticsWrapper != null) analyticsWrapper.Options(action, option);
        if (logEnabled) Debug.Log("[AnalyticsManager] Event sent: Options");
    }

    public void StartTurn(int turn)
    {
        if (analyticsWrapper != null) analyticsWrapper.StartTurn(turn);
        if (logEnabled) Debug.Log("[AnalyticsManager] Event sent: StartTurn");
    }

    public void Transaction(Product productsSpent, Product productsReceived)
    {
        if (analyticsWrapper != null) analyticsWrapper.Transaction(productsSpent, productsReceived);
        if (logEnabled) Debug.Log("[AnalyticsManager] Event sent: Transaction");
    }

    /// <summary>
    /// With the defaults, UiInteraction("Settings") sends UIType "Home" and UIAction "TAP". Note
    /// that the parameter order differs from FtueInteraction.
    /// </summary>
    public void UiInteraction(string UIName, string UIType = "Home", string UIAction = "TAP")
    {
        if (analyticsWrapper != null) analyticsWrapper.UiInteraction(UIName, UIType, UIAction);
        if (logEnabled) Debug.Log("[AnalyticsManager] Event sent: UiInteraction");
    }
}
