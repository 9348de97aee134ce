/*
 * Shows the current hint price and a countdown. The price is the GameData multiplier times
 * GameConfig's base hint cost. It is recomputed once config is ready and again whenever the
 * multiplier changes. The countdown shows only while the multiplier differs from 1.
 */
using UnityEngine.UI;
using System.Collections;

using UnityEngine;

public class HintPriceObject : MonoBehaviour {

    [SerializeField]
    private Text priceText;

    [SerializeField]
	private Text coundDownText;

    [SerializeField]
	private GameObject coundDownObject;

	void Start() {
        SingleInstance <GameData>.Instance.onHintCostMultiplyChange += onHintCostMultiplyChange;
        SingleInstance <GameData>.Instance.onCountDownUpdateAction += onCountDownUpdateAction;
        onHintCostMultiplyChange(); 
	}

	void onCountDownUpdateAction(long m, long s) {
		// D2 pads each value to two digits, so 3 minutes 7 seconds shows as 03:07.
		coundDownText.text = string.Format( "{0:D2}:{1:D2}", m, s); 
	}

    void onHintCostMultiplyChange() { 
		StartCoroutine( setup()); 
    }

    IEnumerator setup() { 
		while (!SingleInstance <GameConfig>.Instance.Ready) {
            yield return null;
		}
		
        // For example, a multiplier of 2 and 25 required coins shows 50.
        priceText.text = (SingleInstance <GameData>.Instance.HintCostMultiply * SingleInstance <GameConfig>.Instance.HintRequiredCoins).ToString();

        coundDownObject.SetActive( SingleInstance <GameData>.Instance.HintCostMultiply != 1);
		if (!coundDownObject.activeSelf) {
			coundDownText.text = "--:--";
		}
	}
}
