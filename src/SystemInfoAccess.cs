using UnityEngine;

public class SystemInfoAccess : SingleInstance <SystemInfoAccess>{

	public bool isDeviceHighPerformance = true;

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

    AndroidJavaObject getMemoryInfo() {
    	AndroidJavaClass byClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

    	AndroidJavaObject mainActiviy = byClass.GetStatic<AndroidJavaObject>("currentActivity");
        
   		AndroidJavaObject activityManager = mainActiviy.Call<AndroidJavaObject>("getSystemService", "activity");

  		AndroidJavaObject memoryInfo = new AndroidJavaObject("android.app.ActivityManager$MemoryInfo");

  		activityManager.Call("getMemoryInfo", memoryInfo);

        return memoryInfo;
    }

    int getAvailMemory() {
    	int availableKylobytes;
    	if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaObject memoryInfo = getMemoryInfo()) {
				// Available memory = availMem
				availableKylobytes =(int) (memoryInfo.Get<long>("availMem") / kMegabyte);
				
			}

    	} else {
    		return SystemInfo.systemMemorySize;
    	}
    	return availableKylobytes;

    }
    int getTotalMemory() {
    	int totalKylobytes;
    	if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaObject memoryInfo = getMemoryInfo()) {
				
				totalKylobytes = (int) (memoryInfo.Get<long>("totalMem") / kMegabyte);
				
			}
    	} else {
    		return SystemInfo.systemMemorySize;
    	}
    	return totalKylobytes;
    }
}
