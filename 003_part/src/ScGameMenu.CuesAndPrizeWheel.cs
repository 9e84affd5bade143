using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#if UNITY_IPHONE
using System.Linq;
#endif

public partial class ScGameMenu : MonoBehaviour {

	enum E_MP_MATCH_MAKE_STATE : int {
		MP_MATCH_MAKE_STATE_IDLE,
		MP_MATCH_MAKE_STATE_FIND_MATCH,
		MP_MATCH_MAKE_STATE_GET_PLAYER_GAME_CENTER_INFO,
		MP_MATCH_MAKE_STATE_GET_REMOTE_PLAYER_GAME_PLAY_INFO_REQUEST,
		MP_MATCH_MAKE_STATE_GET_REMOTE_PLAYER_GAME_PLAY_INFO_RETRIVE_CHECK,
		MATCH_START_PRE_WAIT,
		MATCH_START,
		MATCH_FIND_TIMEOUT,
		MATCH_START_PRE_WAIT_LOCAL_MP,
		MATCH_MP_LOCAL_FOUND
	}	

#region ACHIVEMENT_CALLBACKS
    private void OnClickBuyCueItem11(){
        GameAchv.GetCueEventHandler().ItemClicked(panelNoAchievment);
    }
    private void OnClickBuyCueItem12(){
        GameAchv.GetCueEventHandler().ItemClicked(panelNoChooseClub);
    }
    private void OnClickBuyCueItem13(){
        GameAchv.GetCueEventHandler().ItemClicked(panelNoPlayerUnlock);
    }
    private void OnClickBuyCueItem14(){
        GameAchv.GetCueEventHandler().ItemClicked(panelNoGameTypeUnlock);
    }
    private void OnClickBuyCueItem15(){
        GameAchv.GetCueEventHandler().ItemClicked(panelNoSettings);
    }
    private void OnClickBuyCueItem16(){
        GameAchv.GetCueEventHandler().ItemClicked(panelNoStatEx);
    }
    private void OnClickBuyCueItem17(){
        GameAchv.GetCueEventHandler().ItemClicked(panelNoFreeCoins);
    }
    private void OnClickBuyCueItem18(){
        GameAchv.GetCueEventHandler().ItemClicked(panelNoTimeMode);
    }

	private void OnClickBuyCueItem19(){
		GameAchv.GetCueEventHandler().ItemClicked(PanelGameGuideLinesModes);
	}

	private void OnClickBuyCueItem20(){
		GameAchv.GetCueEventHandler().ItemClicked(panelNoGameCount);
	}

    private void OnClickBuyCueItem21() {
        GameAchv.GetCueEventHandler().ItemClicked(panelNoProgress);
    }
    private void OnClickBuyCueItem22() {
        GameAchv.GetCueEventHandler().ItemClicked(panelNoEnterance);
    }
    private void OnClickBuyCueItem23() {
        GameAchv.GetCueEventHandler().ItemClicked(panelNoFreeApps);
    }
    private void OnClickBuyCueItem24() {
        GameAchv.GetCueEventHandler().ItemClicked(panelNoCue);
    }
#endregion

    public enum E_UPGRADE_PANEL_CONTENT : int {
        CUE,
        XP_MULTILIERS
    }


    public void OnClickCueGuideLineUpgrade() {
        CueMCV.OnClickGuideLineUpgrade();
    }

    public void OnClickCueSpinUpgrade() {
        CueMCV.OnClickSpinUpgrade();
    }

    public void OnClickCuePowerUpgrade() {
        CueMCV.OnClickPowerUpgrade();
    }

    public void OnClickResetCue() {
        GamePlayerStore.getObject().getLocalPlayerCue().setPower(0);
        GamePlayerStore.getObject().getLocalPlayerCue().setSpin(0);
        GamePlayerStore.getObject().getLocalPlayerCue().setGuideLine(0);
        GamePlayerStore.getObject().getLocalPlayerCue().save();
        CueMCV.Show();
    }

    public void OnClickCueUpgradeInfo() {
        ShowMessage(true,GetKey("key_cue_upgrade_info"));
    }

    public void OnClickXpUpgradeInfo() {
        ShowMessage(true, GetKey("key_xp_upgrade_info"));
    }

    private IEnumerator SaveAndDownload(string save_to, string url, bool is_local)
    {
        WWW www = new WWW(url);
        yield return www;

        if (!string.IsNullOrEmpty(www.error)) {
            Debug.Log("WWW File Download Error: " + www.error);
            yield break;
        }

        // Copy the file contents to filepath
        byte[] results = www.bytes;
        System.IO.File.WriteAllBytes(save_to, results);
        Debug.Log("WWW File Saved");
        OnGooglePlayPlayerPhotoLoaded(save_to, is_local);
    }

    public void LoadImageFromURL(string save_to, string url, bool is_local) {

        if (is_local) {
            if (url != string.Empty)
                RemoveLocalPhoto();
        }
        else {
            if (url != string.Empty)
                RemoveRemotePhoto();
        }

        Debug.Log("Attempting to load file " + url + " from location " + save_to);
        StartCoroutine(SaveAndDownload(save_to, url, is_local));
    }

    public void InitPhotoLabels() {
        if (Application.platform == RuntimePlatform.Android) {
            string label_text = GetKey("key_reload_game_center_photo");
            string replaced_txt = label_text.Replace("GameCenter","Google Play");

            SetLabel("ButtonLoadGameCenterPhoto/Label", replaced_txt);
            label_text = GetKey("key_use_game_center_photo");
            replaced_txt = label_text.Replace("GameCenter", "Google Play");

            SetLabel("ButtonUseGameCenterPhptp/Label", replaced_txt);
        }
    }

	public void ShowNotification(bool en)
    {
        ActivatePanel(panelNoNotification, en);
    }

    public void OnClickCloseNotifocation()
    {
		Back();
    }
	
    public void HandleDiscountNotification() {
        if (DiscountOnce)
            return;

        int discount = PlayerPrefs.GetInt("pref_discount");
        if (discount < 2) { 
            this.ShowNotification(true);
            GameMusic.playClip(E_CLIP_ID.BUTTON_CLICK);
            DiscountOnce = true;
            PlayerPrefs.SetInt("pref_discount", discount + 1);
        }
    }

    public void OnClickNotificationStore() {
        this.ActivatePanel(panelNoBuy, true);
    }

    public void OnNotificationScaleFinished() {
        
    }
#region SPIN_CODE

    private void OnClickShowSpin() { 
        ActivatePanel(PanelNoSpin,true);
        PrizeGenerator.OnShowSpin();
    }

    public void OnClickSpin() {
        PrizeGenerator.Spin();
    }

    public void OnClicCollectPrize() {
        Prize Prize = PrizeGenerator.GetPrize();
        if(Prize == null)
            return;
        if (Prize.GetPrizeType() == E_PRIZE_TYPE.COIN) {
            GameAchv.PlayerStore.getObject().setCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN, GameAchv.PlayerStore.getObject().getCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN) + Prize.GetQuantity());
        }
        ActivatePanel(panelNoMainMenu, true);
        RefreshMainMenuCoin();
        PrizeGenerator.SetPrizeReceived();
    }


    public void OnRespin() {
        ActivatePanel(PanelNoSpin, true);
        PrizeGenerator.OnShowSpin();
    }

    public void TimeToSpinGetter(string val) {
        if (GetActivePanel() == panelNoMainMenu) { 
            SetLabel("btnSpin/timeToNextSpin", val);
        }
    }
#endregion    
}
