/*
 * Marks the device as high performance when Unity reports more than 2048 MB of system memory,
 * checked once in Start. Two helpers read available and total memory in megabytes. On Android they
 * ask ActivityManager.MemoryInfo over JNI; elsewhere both fall back to
 * SystemInfo.systemMemorySize.
 */
using UnityEngine;

public class SystemInfoAccess : SingleInstance <SystemInfoAccess>{

	public bool isDeviceHighPerformance = true;

	/// <summary>
	/// This is 1024 × 1024; dividing MemoryInfo's byte counts by it gives megabytes, so 3221225472
	/// bytes becomes 3072.
	/// </summary>
	private const uint kMegabyte = 1048576u;

	void Awake() {
		Instance = this;
	}

	void Start() {
		CheckSystemInfo();
	}

	void CheckSystemInfo() {
		isDeviceHighPerformance = SystemInfo.systemMemorySize > 2048;
	}

    /// <summary>
    /// Takes the current activity from UnityPlayer, fetches its activity service and has it fill a
    /// new MemoryInfo object. The callers' using blocks dispose that object.
    /// </summary>
    AndroidJavaObject getMemoryInfo() {
    	AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

    	AndroidJavaObject mainActiviy = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        
   		AndroidJavaObject activityManager = mainActiviy.Call<AndroidJavaObject>("getSystemService", "activity");

  		AndroidJavaObject memoryInfo = new AndroidJavaObject("android.app.ActivityManager$MemoryInfo");

  		activityManager.Call("getMemoryInfo", memoryInfo);

        return memoryInfo;
    }

    int getAvailMemory() {
    	int availableMegabytes;
    	if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaObject memoryInfo = getMemoryInfo()) {
				// Available memory = availMem
				availableMegabytes =(int) (memoryInfo.Get<long>("availMem") / kMegabyte);
				
			}

    	} else {
    		return SystemInfo.systemMemorySize;
    	}
    	return availableMegabytes;

    }
    int getTotalMemory() {
    	int totalMegabytes;
    	if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaObject memoryInfo = getMemoryInfo()) {
				
				totalMegabytes = (int) (memoryInfo.Get<long>("totalMem") / kMegabyte);
				
			}
    	} else {
    		return SystemInfo.systemMemorySize;
    	}
    	return totalMegabytes;
    }
}
