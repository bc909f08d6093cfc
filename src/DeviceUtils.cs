using UnityEngine;

public class DeviceUtils {
    // This class is not a unity script
    // It just handles all the native code

    public static string Platform() {
        return Application.platform.ToString();
    }

    public static string LanguageCode() {
        #if UNITY_ANDROID
            using ( AndroidJavaClass jc = new AndroidJavaClass( "com.cynero.DeviceUtils" ) ) {
                return jc.CallStatic<string>( "NativeGetLanguageCode" ).ToLower();
            }
        #else
            return "en";
        #endif    
    }

    public static string CountryCode() {
        using ( AndroidJavaClass jc = new AndroidJavaClass( "com.cynero.DeviceUtils" ) ) {
            return jc.CallStatic<string>( "NativeGetCountryCode" ).ToLower();
        }
    }
    

    public static void AskForPushPermissions() {
    }

    public static string GetPushToken() {
        return AppSalesSDK.Instance.GetPushToken();
    }
}
