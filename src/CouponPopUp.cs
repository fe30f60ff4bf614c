/*
 * Coupon entry layer: okBtnClicked checks the network and a stored user ID, normalises the typed
 * code with CodeCheck and hands it to CouponManager.CouponCheck. The answer comes back through
 * CouponManager events that are subscribed only while the layer is enabled. OnReward grants each
 * reward and ends the layer. OnFailed shows a translated toast for the returned error code and
 * ends the layer.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
using System.Text;
using System.Xml.Serialization;

public class CouponPopUp : mLayer {
	
	/// <summary>
	/// Maps error codes to switch cases. It is static, so it is built once and shared by every
	/// instance, and it stays null until the first call to Onfailed.
	/// </summary>
	static Dictionary<string, int> ky;
	
	// Use this for initialization
	public CouponPopUp() {

	}
	
	
	/// <summary>
	/// Handlers are attached only while the layer is enabled, and OnDisable removes them, so
	/// re-enabling does not stack duplicate handlers.
	/// </summary>
	void OnEnable() {
	
		Singleton<CouponManager>.Instance.OnReward += getReward;
		Singleton<CouponManager>.Instance.OnFailed += Onfailed;
	}
	
	void OnDisable() {
		if (Singleton<CouponManager>.Instance != null) {
			Singleton<CouponManager>.Instance.OnReward -= getReward;
			Singleton<CouponManager>.Instance.OnFailed -= Onfailed;
		}
	}
	
	
	
	
	/// <summary>
	/// The button sound and debug log run on every path, including the error toasts. input must not
	/// be null when a request is sent, because CodeCheck calls Contains on it.
	/// </summary>
	public void okBtnClicked(string input) {
		string mes = string.Empty;
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			// The coupon request is sent only when a user ID is set; otherwise a COUPON_ERROR_1
			// toast is shown and nothing else happens.
			if (Singleton<CouponID>.Instance.UserID == string.Empty) {
				mes = TransLanguageManager.Instance.getTranslateText("COUPON_ERROR_1");
				Singleton<MasterPopUpManager>.Instance
		         		.openToastpopup(mes);
			} else {
				Singleton<CouponManager>.Instance.CouponCheck(CodeCheck(input));
			}
			
		} else {
			mes = TransLanguageManager.Instance.getTranslateText("COUPON_NETWORK_ERROR");
			Singleton<MasterPopUpManager>.Instance.openToastpopup(mes);
		}
		Debug.Log("input: " + input);
		Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
	}
	
	/// <summary>
	/// Normalises codes to the XXXX-XXXX-XXXX form. Example: "ab-cd12-34efgh" strips to 12
	/// characters and becomes "abcd-1234-efgh". Codes that are not 12 characters after stripping
	/// dashes are returned as typed.
	/// </summary>
	public string CodeCheck(string code) {
		string result = string.Empty;
		// Every dash is removed by splitting and rejoining the pieces, so "ab--cd" becomes "abcd";
		// the empty piece between the dashes adds nothing.
		if (code.Contains("-")) {
			var orginalCode = code.Split('-');
			
			System.Text.StringBuilder sb = new System.Text.StringBuilder(string.Empty);
			
			for (int i = 0; i < orginalCode.Length; i++) {
				sb.Append(orginalCode[i]);
			}
			
			result = sb.ToString();
			
		} else {
			result = code;
		}
		
		// "ABCD1234EFGH", typed without dashes, is regrouped as "ABCD-1234-EFGH". For any other
		// length the original input is returned, not the dash-stripped copy.
		if (result.Length == 12) {
			var rarStr = new string[3];
			rarStr[0] = result.Substring(0, 4);
			rarStr[1] = result.Substring(4, 4);
			rarStr[2] = result.Substring(8, 4);
			
			System.Text.StringBuilder sb = new System.Text.StringBuilder(string.Empty);
			
			for (int i = 0; i < rarStr.Length; i++) {
				sb.Append(rarStr[i]);
				if (i < rarStr.Length - 1) {
					sb.Append('-');
				}
				
			}
			
			result = sb.ToString();
			return result;
		}
		return code;
	}
	
	/// <summary>
	/// Grants every reward in order, then ends the layer once. rewards must not be null.
	/// </summary>
	private void getReward(CouponServerData.Reward[] rewards) {
		for (int i = 0; i < rewards.Length; i++) {
			getReward (rewards[i]);
		}
		
		EndLayer();
	}

    /// <summary>
    /// Dispatches on compIdx: 0 pays compCnt gold, 1 is the fixed pre-order bundle, and any other
    /// index grants nothing.
    /// </summary>
    private void getReward(CouponServerData.Reward reward) {
        int idx = reward.compIdx;
        string itemID = string.Empty;
        int count = 0;

        switch (idx) {
            case 0:
				count = reward.compCnt;
				GoldManager.gainGold(count, true);
                    
                Singleton<MasterPopUpManager>.Instance
                        .openGoldrewardpopup(
				"EVENT", 
				"gold_icon", string.Format("{0} {1}",count, TransLanguageManager.Instance.getTranslateText("GOLD")), string.Empty, true);
                break;
            case 1:
                //한번도 구매 하지 않은 상태면 해당 루틴을 타고
                itemID = "110002";
                // Pre-order gold starts at 3000. If item 110002 is already owned, its shop price
                // is added instead of giving the look, so a listed price of 500 pays 3500 gold.
                // The price must parse as an int, or int.Parse throws.
                count = 3000;
				int goldCount = count;

                if (Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(itemID) == false) {
                    // An unowned look is bought through basicLookList.Logic with the current scene
                    // and look-change popup, and the delegate applies the look by its ID.
                    var routine = new basicLookList.Logic(Singleton<MasterPopUpManager>.Instance.nowScene,
                                                          Singleton<MasterPopUpManager>.Instance.gLookChangePopUp);
                    routine.buyProcess(Singleton<ShopManager>.Instance.getBasicLookData(itemID),
                                        delegate (){
                                            Singleton<CharacterLookManager>
                                                     .Instance.lookChangeByID(0, itemID, true);},
                                        false
                    );


                }
                else { //구매 상태에 따라 아니면 포상 골드
				goldCount += int.Parse(Singleton<ShopManager>.Instance.getBasicLookData(itemID).item.price);
                }
				// Gold is granted on both branches, so the pre-order reward always pays at least
				// 3000 and opens one coupon-reward popup.
				GoldManager.gainGold(goldCount, true);

				string goldMessage = string.Format("{0} {1}", goldCount.ToString(), TransLanguageManager.Instance.getTranslateText("GOLD"));
				
				string itemMessage = TransLanguageManager.Instance.getTranslateText("COUPON_PREORDER_REWARD");
				Singleton<MasterPopUpManager>.Instance.openCouponrewardpopup("gold_icon", goldMessage, itemMessage,  true);
				
                break;
        }
    }
	
	private void Onfailed(string code, string des) {
		string mes = code;
		string message = string.Empty;




        // The dictionary is built on the first failure. Its capacity of 9 matches the nine codes
        // added, and ky stays non-null afterwards, so Add never runs twice.
        if (ky == null) {
            ky = new  Dictionary<string, int>(9);
			        
			        ky.Add("CUBU", 0);
			        ky.Add("CUA", 1);
			        ky.Add("CEA", 2);
			        ky.Add("IC", 3);
			        ky.Add("NEU", 4);
			        ky.Add("N", 5);
			        ky.Add("NCT", 6);
			        ky.Add("NCTU", 7);
			        ky.Add("AC", 8);
        }

	    int switchInt;
	    if (mes == null || ky.TryGetValue(mes, out switchInt) == false) {
		    switchInt = -1;
	    }
		    switch (switchInt) {
		        case 0:
			        message = TransLanguageManager.Instance.getTranslateText("CUBU");
			        Singleton<MasterPopUpManager>.Instance
		         		.openToastpopup(message);
			        break;
		        case 1:
			        message = TransLanguageManager.Instance.getTranslateText("CUA");
			        Singleton<MasterPopUpManager>.Instance
		         		.openToastpopup(message);
			        break;
		        case 2:
			        message = TransLanguageManager.Instance.getTranslateText("CEA");
			        Singleton<MasterPopUpManager>.Instance
		         		.openToastpopup(message);
			        break;
		        case 3:
			        message = TransLanguageManager.Instance.getTranslateText("IC");
			        Singleton<MasterPopUpManager>.Instance
		         		.openToastpopup(message);
			        break;
		        case 4:
			        message = TransLanguageManager.Instance.getTranslateText("NEU");
			        Singleton<MasterPopUpManager>.Instance
		         		.openToastpopup(message);
			        break;
		        case 5:
			        message = TransLanguageManager.Instance.getTranslateText("N");
			        Singleton<MasterPopUpManager>.Instance
		         		.openToastpopup(message);
			        break;
		        case 6:
			        message = TransLanguageManager.Instance.getTranslateText("NCT");
			        Singleton<MasterPopUpManager>.Instance
		         		.openToastpopup(message);
			        break;
		        case 7:
			        message = TransLanguageManager.Instance.getTranslateText("NCTU");
			        Singleton<MasterPopUpManager>.Instance
		         		.openToastpopup(message);
			        break;
		        case 8:
			        message = TransLanguageManager.Instance.getTranslateText("CUA");
			        Singleton<MasterPopUpManager>.Instance
		         		.openToastpopup(message);
			        break;
			        		
			        
				default:
					// Unknown or null codes show the generic error text with the raw code
					// appended; for example, code "XYZ" ends in ".(XYZ)".
					message = string.Format("{0}.({1})",TransLanguageManager.Instance.getTranslateText("DEFAULT_ERROR"), mes);
                    Singleton<MasterPopUpManager>.Instance
		         		.openToastpopup(message);
			        break;

		    }

		// The layer ends after any failure, so the user must reopen it to try another code.
		EndLayer();
	}
}
