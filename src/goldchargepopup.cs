/*
 * Gold shop popup with tabs for offer-wall and video ad charges, in-app gold packs and one-time
 * social rewards. setGoldchargepopup picks the tab and wires each button list to its click handler
 * by method name. It also marks social rewards already claimed and resets the daily video count on
 * a new day. Ad and Twitter results come back through events subscribed in OnEnable and dropped in
 * OnDisable. Every click handler except a locked share sets doSomeEvent, and EndLayer uses it to
 * offer the offer wall to a player who closes without doing anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class goldchargepopup : mLayer
{
    /// <summary>
    /// Number of social reward slots; OnApplicationPause accepts share indexes 0 to 4.
    /// </summary>
    public const int shareEventCount = 5;
    /// <summary>
    /// Gold named in the reward toast; shareComplete grants the same 300 as a literal.
    /// </summary>
    const int shareEventGold = 300;
    const int videoRewardGold = 300;

    /// <summary>
    /// Daily video limit: stored counts 0 through 4 still allow a video.
    /// </summary>
    const int videoLimitCount = 5;

    const int AdRemoveBtnIdx = 2;

    const string twitShareImg = "share_00";

    public UILabel videoLabel;
    public UILabel videoPriceLabel;
    public UIToggle[] toggle;
    public List<UIButton> freeChargeBtn;
    public List<UIButton> IAPGoldBtn;

    public UILabel[] IAPitemName;
    public UILabel[] priceLabel;
    /// <summary>
    /// Gold per pack by button index; with a comma-grouping culture, 30000 is shown as 30,000 GOLD.
    /// </summary>
    private int[] IAPGold = new int[3] { 30000, 50000, 100000 };
    private int[] IAPPrice = new int[3] { 3300, 5500, 11000 };

    public GameObject RemovedAdBtn;

    public List<UIButton> SNSShareBtn;
    public GameObject[] completeBtn;

    /// <summary>
    /// Reset on each setup, set by the click handlers, read by EndLayer.
    /// </summary>
    bool doSomeEvent = false;
    /// <summary>
    /// Blocks further social clicks while one is in progress; it is released after 1 s for the
    /// tweet, or on app resume for the link rewards.
    /// </summary>
    bool shareBtnLock = false;

    /// <summary>
    /// Index of a link reward waiting for the player to return to the app, -1 when none.
    /// </summary>
    int shareIdx = -1;

    #region producer
    void OnEnable()
    {
        // Subscriptions are added on enable and removed on disable, so a hidden popup receives no
        // callbacks and re-enabling does not subscribe twice.
        BecomeVideoAds.BecomeVideoAdsFinished += this.videoLabelUpdate;


        SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnTwitterInitedAction += OnTwitterInit;
        SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnAuthCompleteAction += OnTwitterAuth;
        SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnPostingCompleteAction += OnTwitterPost;
    }

    void OnDisable()
    {
        BecomeVideoAds.BecomeVideoAdsFinished -= this.videoLabelUpdate;

        SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnTwitterInitedAction -= OnTwitterInit;
        SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnAuthCompleteAction -= OnTwitterAuth;
        SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnPostingCompleteAction -= OnTwitterPost;
    }

    public void setGoldchargepopup(int pageIdx = 0)
    {
        doSomeEvent = false;
        // pageIdx selects the tab toggle and must be a valid index into toggle.
        toggle[pageIdx].value = true;

        method Method = new method();
        Debug.Log("isUseBecomeAd : " + BecomeAdPlugin.Instance.isUseBecomeAd());
        // With ads off, every free-charge button is hidden; otherwise each one is wired to
        // freeChargeClick with itself as the argument, so the handler can find its index.
        for (int i = 0; i < freeChargeBtn.Count; i++)
        {
            if (BecomeAdPlugin.Instance.isUseBecomeAd())
            {
                Method.setBtnEvent(freeChargeBtn[i], this, "freeChargeClick", freeChargeBtn[i], typeof(UIButton));
            }
            else
            {
                freeChargeBtn[i].gameObject.SetActive(false);
            }
        }


        // IAPitemName, priceLabel and IAPGold are read at the same index, so this needs at most
        // three buttons and matching labels; button 0 gets price key GOLD_CHARGE_IAP_PRICE_1.
        for (int i = 0; i < IAPGoldBtn.Count; i++)
        {
            Method.setBtnEvent(IAPGoldBtn[i], this, "IAPGoldClick", IAPGoldBtn[i], typeof(UIButton));
            IAPitemName[i].text = string.Format("{0:N0} GOLD", IAPGold[i]);
            priceLabel[i].text = TransLanguageManager.Instance.getTranslateText("GOLD_CHARGE_IAP_PRICE_" + (i + 1).ToString());
        }

        for (int i = 0; i < SNSShareBtn.Count; i++)
        {
            Method.setBtnEvent(SNSShareBtn[i], this, "SNSShareClick", SNSShareBtn[i], typeof(UIButton));

            // Rewards already claimed in saved data show their completed state again.
            if (DataTable.Instance.IsCompleteSNSEvent[i] == true)
            {
                updateShareBtn(i);
            }

        }

        // A new day zeroes the video count before the label is refreshed.
        if (videoCheck())
        {
            DataTable.Instance.VideoCount.data = 0;
        }
        videoPriceLabel.text = videoRewardGold.ToString();
        videoLabelUpdate();
    }

    #endregion

    #region user button event methods
    public void freeChargeClick(UIButton from)
    {
        doSomeEvent = true;
        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
        // Only position 0 opens the offer wall; 1 to 3 do nothing, and IndexOf's -1 for a button
        // outside the list reaches the log.
        switch (freeChargeBtn.IndexOf(from))
        {
            case 0://Tapjoy
                BecomeOfferwallAds.Instance.ShowOfferwallTapjoy();
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            default:
                Debug.Log("freeChargeClick idx error.");
                break;
        }
    }

    public void videoChargeClick()
    {
        doSomeEvent = true;
        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);

        // The developer unlock skips the daily limit check.
        if (DevelopModeManager.UnlockVideoLimit)
        {
            BecomeVideoAds.Instance.ShowVideo();
            return;
        }

        // At count 4 a video still plays; at 5 a toast says none are left.
        if (DataTable.Instance.VideoCount.data < videoLimitCount)
        {
            BecomeVideoAds.Instance.ShowVideo();
            return;
        }
        else
        {
            string ment = TransLanguageManager.Instance.getTranslateText("GOLD_CHARGE_VIDEO_EMPTY");
            MasterPopUpManager.Instance.openToastpopup(ment);
        }
    }

    private void videoLabelUpdate()
    {
        string ment = TransLanguageManager.Instance.getTranslateText("GOLD_CHARGE_VIDEO_AD");
        // The translated template gets the current count first and the limit of 5 second.
        videoLabel.text = string.Format(ment, DataTable.Instance.VideoCount.data, videoLimitCount);
    }

    private bool videoCheck()
    {
        // Without a successful time sync the count is never reset.
        if (TimeManager.Instance.isSuccess)
        {
            string readTime = DataTable.Instance.VideoTime.data;
            // A missing saved time becomes DateTime's default, whose year 1 is earlier than any
            // current year, so the check returns true.
            DateTime lastConnectTime = readTime != string.Empty ? DateTime.Parse(readTime) : default(DateTime);

            // A later year always counts as a new day; within one year day 41 after day 40 does,
            // while the same day does not.
            if (TimeManager.Instance.Now.Year > lastConnectTime.Year)
            {
                return true;
            }
            else if (TimeManager.Instance.Now.Year == lastConnectTime.Year)
            {
                if (TimeManager.Instance.Now.DayOfYear > lastConnectTime.DayOfYear)
                {
                    return true;
                }
            }
            return false;
        }
        else
        {
            return false;
        }
    }

    public void IAPGoldClick(UIButton from)
    {
        doSomeEvent = true;
        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
        // Each index buys its own product ID; an unknown button logs an error and buys nothing.
        switch (IAPGoldBtn.IndexOf(from))
        {
            case 0:
                BecomeInappManager.Instance.InappPurchase("phantom_global_3");
                break;
            case 1:
                BecomeInappManager.Instance.InappPurchase("phantom_global_5");
                break;
            case 2:
                BecomeInappManager.Instance.InappPurchase("phantom_global_10");
                break;
            default:
                Debug.LogError("[dev] IAPGoldClick idx error.");
                return;
        }
    }

    public void SNSShareClick(UIButton from)
    {
        int idx = SNSShareBtn.IndexOf(from);
        // While locked, a click does nothing at all, not even the sound.
        if (shareBtnLock == false)
        {
            Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
            doSomeEvent = true;
            shareBtnLock = true;
            switch (idx)
            {
                case 0: //twit
                    Debug.Log("twit Share");
                    // The coroutine is started by name, so this string must match the method; it
                    // unlocks after 1 s whether or not the tweet posts.
                    StartCoroutine("unlockShare");
                    ShareTwit();
                    break;
                case 1: //카카오톡 마크
                    Debug.Log("yello ID");
                    // Link rewards pay gold and mark the slot before the link opens; the toast and
                    // button change wait for the resume in OnApplicationPause, and sharing stays
                    // locked until then.
                    shareComplete(idx);
                    shareIdx = idx;
                    Application.OpenURL("http://channel.example/home/@studio");
                    break;
                case 2: //페이스북 팔로잉
                    Debug.Log("facebook subscribe");
                    shareComplete(idx);
                    shareIdx = idx;
                    // The page depends on the game language, with a default for languages not
                    // listed.
                    Application.OpenURL(getFaceBookUrl(TransLanguageManager.Instance.GlobalLanguage));
                    break;
                case 3: //트위터 팔로잉
                    Debug.Log("twit follow");
                    shareComplete(idx);
                    shareIdx = idx;
                    Application.OpenURL("https://microblog.example/studio_games");
                    break;
                case 4: //카카오톡 스토리
                    Debug.Log("kakao story subscribe");
                    shareComplete(idx);
                    shareIdx = idx;
                    Application.OpenURL("https://story.example/ch/studio_game");
                    break;
                default:
                    Debug.Log("SNSShareClick idx error : " + idx);
                    break;
            }
        }
    }

    private string getFaceBookUrl(TransLanguageManager.LanguageType language)
    {
        string url = string.Empty;
        switch (language)
        {
            case TransLanguageManager.LanguageType.JPN:
                url = "https://social.example/studio_jp/";
                break;
            case TransLanguageManager.LanguageType.THA:
                url = "https://social.example/studio_tw/";
                break;
            default:
                url = "https://social.example/studio_us/";
                break;
        }
        return url;
    }

    IEnumerator unlockShare()
    {
        yield return new WaitForSeconds(1.0f);
        shareBtnLock = false;
    }

    /// <summary>
    /// Grants 300 gold and records the slot in the saved flags, so later setups show it completed.
    /// </summary>
    private void shareComplete(int btnIdx)
    {
        GoldManager.gainGold(300);

        DataTable.Instance.IsCompleteSNSEvent[btnIdx] = true;
    }

    /// <summary>
    /// completeBtn runs parallel to SNSShareBtn: the share button at this index is hidden and its
    /// completed marker shown.
    /// </summary>
    private void updateShareBtn(int btnIdx)
    {
        SNSShareBtn[btnIdx].gameObject.SetActive(false);
        completeBtn[btnIdx].SetActive(true);
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Runs when the app resumes with a link reward pending; for shareIdx 2 it shows the gold
        // toast, swaps button 2, unlocks sharing and clears shareIdx.
        if ((false == pauseStatus) && (shareIdx > -1) && (shareIdx < shareEventCount))
        {
            MasterPopUpManager.Instance.openToastpopup(string.Format("+{0} {1}", shareEventGold, TransLanguageManager.Instance.getTranslateText("GOLD")));
            updateShareBtn(shareIdx);
            shareBtnLock = false;
            shareIdx = -1;
        }
    }

    void ShareTwit()
    {
        // The image comes from the language-specific resource path under share/.
        Sprite screenShot = Resources.Load<Sprite>(TransLanguageManager.resPath + "share/" + twitShareImg);

        // The translated text gets the shared game URL in its first slot.
        string ment = string.Format(TransLanguageManager.Instance.getTranslateText("TWIT_SHARE_MENT"), baseManager.Shared_URL);
        TwitterSendImage(ment, screenShot);
    }

    /// <summary>
    /// Unlike the link rewards, the tweet reward is paid only here, after a successful post.
    /// </summary>
    void TwitOnShared()
    {
        shareComplete(0);
        MasterPopUpManager.Instance.openToastpopup(string.Format("+{0} {1}", shareEventGold, TransLanguageManager.Instance.getTranslateText("GOLD")));
        updateShareBtn(0);
    }

    private void OnTwitterInit(TWResult res)
    {
        Debug.Log("OnTwitterInit : " + res.IsSucceeded);
        if (res.IsSucceeded)
        {
        }


    }

    private void OnTwitterAuth(TWResult res)
    {
        Debug.Log("OnTwitterAuth : " + res.IsSucceeded);
        // After a successful sign-in the share is tried again, because TwitterSendImage returned
        // without posting.
        if (res.IsSucceeded)
        {
            ShareTwit();
        }
    }

    private void OnTwitterPost(TWResult res)
    {
        Debug.Log("OnTwitterPost : " + res.IsSucceeded);
        // A post that ends after the tweet reward was paid pays nothing more.
        if (res.IsSucceeded && !DataTable.Instance.IsCompleteSNSEvent[0])
        {
            TwitOnShared();
        }
    }

    private void TwitterSendText(string message)
    {

        // When not signed in, this only starts sign-in and drops the message.
        if (!SPTwitter.Instance.IsAuthed)
        {
            SPTwitter.Instance.AuthenticateUser();
            return;
        }

        SPTwitter.Instance.Post(message);
    }

    private void TwitterSendImage(string message, Sprite Image)
    {
        // When not signed in, only sign-in starts; OnTwitterAuth then calls ShareTwit again.
        if (!SPTwitter.Instance.IsAuthed)
        {
            SPTwitter.Instance.AuthenticateUser();
            return;
        }

        Texture2D tex = Image.texture;
        // Apply pushes the texture's pixel data before the texture is passed to Post.
        tex.Apply();
        SPTwitter.Instance.Post(message, tex);
    }
    #endregion

    public override void EndLayer()
    {
        // A player who closes without any action while ads are on gets an offer popup: the NO text
        // labels OK, which has no callback, and the YES text labels cancel, which opens the offer
        // wall.
        if (doSomeEvent == false && BecomeAdPlugin.Instance.isUseBecomeAd())
        {
            string ment1 = TransLanguageManager.Instance.getTranslateText("FREE_CHARGE_NOTICE");
            string ment2 = TransLanguageManager.Instance.getTranslateText("NO");
            string ment3 = TransLanguageManager.Instance.getTranslateText("YES");
            MasterPopUpManager.Instance.openOkCancelPopUp(ment1, null, ment2, ment3, BecomeOfferwallAds.Instance.ShowOfferwallTapjoy);
        }
        base.EndLayer();
    }
}
