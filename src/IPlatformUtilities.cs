/// <summary>
/// Declares one platform query that returns whether location permission is granted.
/// </summary>
public interface IPlatformUtilities
{ 
    bool IsLocationPermissionGranted();
}
