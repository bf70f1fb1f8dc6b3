// Values the remote settings service would send; these are its defaults.
public static class RemoteSettingsConfig
{
    // Seconds between two double-reward ads.
    public static float X2AdsDelayTime = 300;
    // The rate menu shows on every Nth victory.
    public static int RateMenuExperimentDelay = 3;
}
