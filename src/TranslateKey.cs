/*
 * Collects the text keys the game passes to the translation lookups. Each value must match a key
 * entry in the language files exactly, including hyphens and case. A key absent from a file yields
 * an empty string from getTranslateText and leaves a TransLanguage label unchanged.
 */
using UnityEngine;

public class TranslateKey : MonoBehaviour {

    /// <summary>
    /// Five keys, indexed 0 to 4. readonly fixes only the array reference, so the elements can
    /// still be reassigned.
    /// </summary>
    public readonly static string[] BoyFriendlyNamesKey = new string[] {"BOY_FRIENDLY-NAME_1",
        "BOY_FRIENDLY-NAME_2",
        "BOY_FRIENDLY-NAME_3",
        "BOY_FRIENDLY-NAME_4",
        "BOY_FRIENDLY-NAME_5"};
    /// <summary>
    /// For TransLanguage with StrFormat, keys are joined by commas; for example, GOLD and
    /// RECHARGE_GOLD become "GOLD,RECHARGE_GOLD". A key containing a comma would be split apart
    /// there.
    /// </summary>
    public const string Translate_GOLD = "GOLD";
    public const string Translate_RECHARGE_GOLD ="RECHARGE_GOLD";

    /// <summary>
    /// The _2 variants are separate keys, and each needs its own entry in every language file.
    /// </summary>
    public const string Translate_COMMON_BUY = "COMMON_BUY";
    public const string Translate_COMMON_OK = "COMMON_OK";
    public const string Translate_COMMON_OK_2 = "COMMON_OK_2";
    public const string Translate_COMMON_CANCEL = "COMMON_CANCEL";
    public const string Translate_COMMON_CANCEL_2 = "COMMON_CANCEL_2";

    /// <summary>
    /// Translate_EndingBack resolves to the key COMMON_BACK, not to an ENDING key.
    /// </summary>
    public const string Translate_EndingAlert = "ENDING_ALERT";
    public const string Translate_EndingOutside = "ENDING_OUTSIDE";
    public const string Translate_EndingBack = "COMMON_BACK";

    public const string Translate_RoomTitle = "BOY-ROOM";
    public const string Translate_Lock_1 = "BOY-ROOM_LOCK_1";
    public const string Translate_Lock_2 = "BOY-ROOM_LOCK_2";
    public const string Translate_Alert_1 = "BOY-ROOM_ALERT_1";
    public const string Translate_Alert_2 = "BOY-ROOM_ALERT_2";

    /// <summary>
    /// Field names and values differ here, so searches of the language files must use the string
    /// values.
    /// </summary>
    public const string videoTranslateKey = "RECHARD_GOLD_VALUE";
    public const string Translate_charisma = "FULL_ATTRACTION";
    public const string Translate_ATTRACTION_VALUE = "ATTRACTION_VALUE";
    public const string Translate_getGold = "COMMON_GETGOLD";
    public const string Translate_celebrate = "COMMON_CELEBRATE";
    public const string Translate_SpdateOpen = "SPECIAL-DATE_OPEN";
    public const string Translate_SpdateAlert = "SPECIAL-DATE_ALERT_1";

    public const string Translate_NmEndingTitle = "ENDING_NORMAL-END";

    public const string Translate_HpEndingTitleFormat = "ENDING_HAPPY-END";
    public const string Translate_EndingSelect = "SELECT_ENDING";
    public const string Translate_EndingTitle = "ENDING_TITLE";

    public const string Translate_Attendance = "MY-ROOM_ATTENDANCE";
    public const string Translate_Record = "MY-ROOM_GO_RECORD";

    public const string Translate_ResourceApply = "RESOURCE_APPLY";
    public const string Translate_ResourceComplete = "RESOURCE_COMPLETE";

    public const string Translate_ResourceAlert_1 = "RESOURCE_ALERT_1";
    public const string Translate_ResourceAlert_2 = "RESOURCE_ALERT_2";

    public const string Translate_CouponInput = "COUPON_INPUT";

    /// <summary>
    /// Numbered keys such as NETWORK_ERROR_1 and NETWORK_ERROR_2 are distinct entries, not one text
    /// with a suffix added at runtime.
    /// </summary>
    public const string Translate_NETWORK_ERROR_1 = "NETWORK_ERROR_1";
    public const string Translate_NETWORK_ERROR_2 = "NETWORK_ERROR_2";

    public const string Translate_EVENT_REWARD = "EVENT_REWARD";

	public const string Translate_RESERVATION_GIFT = "RESERVATION_GIFT";

    /// <summary>
    /// The share texts come in numbered sets of four and three, and each number needs its own entry
    /// per language.
    /// </summary>
    public const string Translate_SHARE_MENT_1 = "SHARE-MENT_1";
    public const string Translate_SHARE_MENT_2 = "SHARE-MENT_2";
    public const string Translate_SHARE_MENT_3 = "SHARE-MENT_3";
    public const string Translate_SHARE_MENT_4 = "SHARE-MENT_4";

    public const string Translate_TWITTER_SHARE_1 = "TWITTER_SHARE_1";
    public const string Translate_TWITTER_AUTH_ERROR_IOS = "TWITTER_AUTH_ERROR_IOS";

    public const string Translate_MY_ITEM_SHARE_MENT_1 = "MY-ITEM_SHARE-MENT_1";
    public const string Translate_MY_ITEM_SHARE_MENT_2 = "MY-ITEM_SHARE-MENT_2";
    public const string Translate_MY_ITEM_SHARE_MENT_3 = "MY-ITEM_SHARE-MENT_3";

    /// <summary>
    /// Like all keys, these are fixed strings, so a typo in a language file shows up as missing
    /// text rather than as an error.
    /// </summary>
    public const string Translate_NAME_ALERT_1 = "NAME_ALERT_1";
    public const string Translate_NAME_ALERT_2 = "NAME_ALERT_2";
    public const string Translate_NAME_ALERT_3 = "NAME_ALERT_3";
    public const string Translate_BOY_PRESENT = "BOY_PRESENT";
    public const string Translate_BOY_GIFT_DESC = "BOY_GIFT_DESC";
    public const string Translate_LIKE_VALUE_UP = "LIKE-VALUE_UP";
	/// <summary>
	/// The remaining keys mix underscores and hyphens as separators, so the values must be copied
	/// exactly.
	/// </summary>
	public const string Translate_STORY_BACK_ALERT = "STORY_BACK_ALERT";
	public const string Translate_PROLOGUE = "PROLOGUE";
	public const string Translate_STORY_SNS_ALERT = "STORY_SNS-ALERT";
	public const string Translate_STORY_SNS_SEND = "STORY_SNS-SEND";
	public const string Translate_SELECTION_BUY = "SELECTION_BUY";
	public const string Translate_LIKE_VALUE_CHECK = "LIKE-VALUE_CHECK";
    public const string Translate_ILLUST_OPEN = "ILLUST_OPEN";
}
