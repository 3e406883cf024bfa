/*
 * Fills store labels with prices saved in PlayerPrefs, keyed by product id.
 */
using UnityEngine;
using UnityEngine.UI;
public class StoreBtn_Price : MonoBehaviour {

    public static StoreBtn_Price myScript;
	public Text[] InAppTexts;
	public int AdValue;
	void Awake(){
		myScript = this;
	}
	void Start(){
		for(int i=0; i<InAppTexts.Length; i++){
        // Text i reads product i+AdValue; a price that was never saved shows Buy.
        InAppTexts[i].text = PlayerPrefs.GetString(AdsManager.Instance.productIds[i+AdValue].id, "Buy");
		}
	}
}
