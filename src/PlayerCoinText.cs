/*
 * Shows the coin balance and pulses its parent when the balance rises. Once GameConfig is ready it
 * records the balance and subscribes to balance changes. Each change rewrites the text, and only
 * an increase plays the scale animation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
 
 public class PlayerCoinText : MonoBehaviour {
 	private Tween scaleTween;
 	private Text coinText;
 	private float lastCoinValue;

 	private RectTransform rt;
 	public PlayerCoinText() {

 	}
 	void Awake() {
 		coinText = GetComponent <Text>();
 		rt = transform.parent as RectTransform;
 	}
 	void Start() {
 		StartCoroutine (setup());
 	}

 	IEnumerator setup() {
		while (!SingleInstance <GameConfig>.Instance.Ready) {
            yield return null;
		}
		
		lastCoinValue = SingleInstance <GameData>.Instance.CoinBalance;
        coinText.text = SingleInstance <GameData>.Instance.CoinBalance.ToString();
        SingleInstance <GameData>.Instance.onCoinBalanceChange += ()=>{ 
        	coinText.text = SingleInstance <GameData>.Instance.CoinBalance.ToString();
        	if (lastCoinValue < SingleInstance <GameData>.Instance.CoinBalance) {
        		// Killing the previous tween keeps pulses from overlapping when coins arrive in
        		// quick succession. The new pulse grows to 1.2 over 0.3 s, then returns to 1 over
        		// 0.2 s.
        		if (scaleTween != null) {
        			scaleTween.Kill();

        		}
        		scaleTween = rt.DOScale( Vector3.one * 1.2f, 0.3f)
        			.OnComplete( 
        				()=>{
        					rt.DOScale( Vector3.one, 0.2f);
        				});
        	}
        	lastCoinValue = SingleInstance <GameData>.Instance.CoinBalance;
        };
	}
 }
