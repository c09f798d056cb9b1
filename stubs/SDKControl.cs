// Stand-in for the SDK's APK/version check, not the SDK: like a licence server it always refuses.
public static class SDKControl
{
    public static bool checkApk() => false;
}
