/*
 * Lazily computes how the 1080x1920 design aspect compares with the screen's aspect and caches
 * each value in a static field that uses -1 as its unset marker. Each value is computed once from
 * Screen, on first read.
 */
using UnityEngine;

public class ScaleControl : MonoBehaviour {

    static Vector2 defaultRatiio = new Vector2(1080, 1920);

    static float _cr = -1;
    static float _adcr = -1;
    static float _rcr = -1;
    public static float currentRatio {
        get {
            if (_cr < 0) {
                // Example: a 1536x2048 screen gives 0.5625 / 0.75 = 0.75, while a 1080x2340 screen
                // gives about 1.22, which is clamped to 1.
                _cr = defaultRatiio.x / defaultRatiio.y / (Screen.width * 1f / Screen.height);
                if (_cr > 1)
                    _cr = 1;
            }
            return _cr;
        }
    }

    public static float currentADRatio {
        get {
            if (_adcr < 0) {
                // Same as currentRatio, except that the screen height is scaled by 182/192 first.
                _adcr = defaultRatiio.x / defaultRatiio.y / (Screen.width * 1f / (Screen.height * 182f / 192f));
                if (_adcr > 1)
                    _adcr = 1;
            }
            return _adcr;
        }
    }

    public static float currentRatioReal {
        get {
            if (_rcr < 0) {
                _rcr = defaultRatiio.x / defaultRatiio.y / (Screen.width * 1f / Screen.height);
            }
            return _rcr;
        }
    }
}
