/*
 * Handles ScGameMenu's store purchases, pop-up messages, timed menu behaviour and player photos.
 * Buy buttons turn a selection into a product id and call BuyProduct. Purchase callbacks then
 * write unlocks and flags into the GameAchv stores and refresh the menu; NotifyProductPurshaced
 * depends on player_wanted_unlock and game_type_wanted_unlock having been set before the purchase
 * began. The Handle methods compare Time.time with stored reference times to run the message box
 * scale-in and auto-close, the opponent preview cycle, a delayed match start, the free-coin
 * countdown and the review prompt. Photo paths from Game Center, Google Play or the image picker
 * are saved in the player store, older files are deleted, and each texture is loaded through Etc,
 * whose callbacks push it into the menu's UI textures.
 */
using System;
using System.IO;
using UnityEngine;

public partial class ScGameMenu : MonoBehaviour    
{
    // for non consumable
    #region IAP
    private void NotifyProductPurshacedWithId(E_PRODUCT_ID id)
    {
        // Maps the product id straight to its avatar or game type, so unlike
        // NotifyProductPurshaced it needs no earlier selection state. The buyer flag is set before
        // the switch, so even an id that no case handles still marks the player as having
        // purchased something.
        GameAchv.PlayerStore.getObject().setHasAtleastOnePurshaceItem(true);
        switch (id)
        {
            // Product and avatar names do not pair by name here: PLAYER_FREE unlocks
            // AVATAR_IND_RPG and PLAYER_XAIVER unlocks AVATAR_IND_PRADA. onClickBuyPlayer uses the
            // same pairing in reverse to choose the product for an avatar.
            case E_PRODUCT_ID.PRODUCT_ID_PLAYER_CINDY:
                GameAchv.PlayerStore.getObject().setPlayerUnlocked((int)E_AVATAR_IND.AVATAR_IND_CINDY);
                break;
            case E_PRODUCT_ID.PRODUCT_ID_PLAYER_WILL:
                GameAchv.PlayerStore.getObject().setPlayerUnlocked((int)E_AVATAR_IND.AVATAR_IND_WILL);
                break;
            case E_PRODUCT_ID.PRODUCT_ID_PLAYER_MAGGIE:
                GameAchv.PlayerStore.getObject().setPlayerUnlocked((int)E_AVATAR_IND.AVATAR_IND_MAGGIE);
                break;
            case E_PRODUCT_ID.PRODUCT_ID_PLAYER_FREE:
                GameAchv.PlayerStore.getObject().setPlayerUnlocked((int)E_AVATAR_IND.AVATAR_IND_RPG);
                break;
            case E_PRODUCT_ID.PRODUCT_ID_PLAYER_XAIVER:
                GameAchv.PlayerStore.getObject().setPlayerUnlocked((int)E_AVATAR_IND.AVATAR_IND_PRADA);
                break;

            // non-consumbale ball
            case E_PRODUCT_ID.PRODUCT_ID_1_CUSHION:
                // Each game-type product unlocks the game type slot with the matching name, and
                // this method handles 8-ball UK as well.
                GameAchv.GetGameTypeStore().SetUnlocked((int)E_GAME_TYPE.GAME_TYPE_1_CUSHION);
                break;
            case E_PRODUCT_ID.PRODUCT_ID_3_CUSHION:
                GameAchv.GetGameTypeStore().SetUnlocked((int)E_GAME_TYPE.GAME_TYPE_3_CUSHION);
                break;
            case E_PRODUCT_ID.PRODUCT_ID_8_BALL:
                GameAchv.GetGameTypeStore().SetUnlocked((int)E_GAME_TYPE.GAME_TYPE_8_BALL);
                break;
            case E_PRODUCT_ID.PRODUCT_ID_8_BALL_UK:
                GameAchv.GetGameTypeStore().SetUnlocked((int)E_GAME_TYPE.GAME_TYPE_8_BALL_UK);
                break;
            case E_PRODUCT_ID.PRODUCT_ID_9_BALL:
                GameAchv.GetGameTypeStore().SetUnlocked((int)E_GAME_TYPE.GAME_TYPE_9_BALL);
                break;
            case E_PRODUCT_ID.PRODUCT_ID_10_BALL:
                GameAchv.GetGameTypeStore().SetUnlocked((int)E_GAME_TYPE.GAME_TYPE_10_BALL);
                break;
            case E_PRODUCT_ID.PRODUCT_ID_REMOVE_AD:
                // The ad-removed flag is written first, so HandleAdRemoveButton runs against the
                // updated store.
                GameAchv.PlayerStore.getObject().setAdRemoved();
                HandleAdRemoveButton();
                break;            default:
                break;
        }
    }

    // for consumable
    private void NotifyProductPurshaced(E_PRODUCT_ID id, bool message)
    {
        // The message flag controls two things: the success pop-up, whose text comes from the
        // store's purchase objective for this id, and the menu navigation in the avatar and
        // game-type cases. With false, the unlock still happens but nothing is shown and the
        // screen does not change.
        if (message)
        {
            string value = GameStoreKit.GetProductStore().GetPurshaceObjective(id, true);
            ShowMessage(true, value);
        }
        GameAchv.PlayerStore.getObject().setHasAtleastOnePurshaceItem(true);
        switch (id)
        {
            // coin 
            case E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELA:
            case E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELB:
            case E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELC:
            case E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELD:
            case E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELE:
            case E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELF:
                // Coin packs only refresh the displayed balance here; this method makes no change
                // to the balance itself.
                RefreshMainMenuCoin();
                break;

            case E_PRODUCT_ID.PRODUCT_ID_PLAYER_WILL:
            case E_PRODUCT_ID.PRODUCT_ID_PLAYER_MAGGIE:
            case E_PRODUCT_ID.PRODUCT_ID_PLAYER_CINDY:
            case E_PRODUCT_ID.PRODUCT_ID_PLAYER_FREE:
            case E_PRODUCT_ID.PRODUCT_ID_PLAYER_XAIVER:
                // The avatar unlocked is player_wanted_unlock rather than one derived from id. The
                // avatar screen must therefore have set that index before the purchase completes;
                // if it is still -1, the store receives -1.
                GameAchv.PlayerStore.getObject().setPlayerUnlocked(player_wanted_unlock);
                if (message)
                    onClickPlayerBuyBack();
                break;

            // non-consumbale ball
            case E_PRODUCT_ID.PRODUCT_ID_8_BALL:
            case E_PRODUCT_ID.PRODUCT_ID_9_BALL:
            case E_PRODUCT_ID.PRODUCT_ID_10_BALL:
            case E_PRODUCT_ID.PRODUCT_ID_1_CUSHION:
            case E_PRODUCT_ID.PRODUCT_ID_3_CUSHION:
                // As with avatars, the slot comes from game_type_wanted_unlock, which BuyGameType
                // stores before it starts the purchase.
                GameAchv.GetGameTypeStore().SetUnlocked(game_type_wanted_unlock);
                if (message)
                {
                    // The menu first goes Back off the purchase screen and then calls
                    // ShowHideGameTypeObjects to update which game types appear.
                    Back();
                    ShowHideGameTypeObjects();
                }
                break;

            case E_PRODUCT_ID.PRODUCT_ID_REMOVE_AD:
                GameAchv.PlayerStore.getObject().setAdRemoved();
                HandleAdRemoveButton();
                // Ad removal refreshes the coin display as well, after the ad button has been
                // handled.
                RefreshMainMenuCoin();
                break;


            default:
                break;
        }
    }

    private void NotifyProductPurshaceFailed(E_PRODUCT_ID id)
    {
        // The failure pop-up uses the same objective lookup as success, but passes false where the
        // success path passes true.
        string value = GameStoreKit.GetProductStore().GetPurshaceObjective(id, false);
        ShowMessage(true, value);
    }

    private bool AddEditorCoin(int coin)
    {
        // Only the macOS editor takes this shortcut. It adds coins straight to the local balance
        // and skips the store.
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            // The new balance is the main player's current coins plus coin; for example, 2500 +
            // 10000 = 12500. Returning true tells the caller to skip the real purchase.
            GameAchv.PlayerStore.getObject().setCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN, coin + GameAchv.PlayerStore.getObject().getCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN));
            RefreshMainMenuCoin();
            ShowMessage(true, coin + " Editor Coin Added");
            return true;
        }
        // On every other platform, including the Windows editor and device builds, false lets the
        // caller go on to the store.
        return false;
    }

    private void onClickBuyCoinX0()
    {
        // Only this first coin button checks the editor shortcut; the other coin buttons always go
        // through BuyProduct.
        if (AddEditorCoin(10000))
            return;
        const E_PRODUCT_ID id = E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELA;
        // A false result from BuyProduct is treated as a connection problem, so the localised
        // check-connection text is shown and the error clip played. A successful call shows
        // nothing here.
        if (!BuyProduct(id))
        {
            ShowMessage(true, GetKey("key_check_internet_connection"));
            GameMusic.playClip(E_CLIP_ID.ERROR);
        }
    }

    private void onClickBuyCoinX1()
    {
        // Same pattern as the first coin button, without the editor shortcut, for the second coin
        // level.
        const E_PRODUCT_ID id = E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELB;
        if (!BuyProduct(id))
        {
            ShowMessage(true, GetKey("key_check_internet_connection"));
            GameMusic.playClip(E_CLIP_ID.ERROR);
        }
    }

    private void onClickBuyCoinX2()
    {
        const E_PRODUCT_ID id = E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELC;
        if (!BuyProduct(id))
        {
            ShowMessage(true, GetKey("key_check_internet_connection"));
            GameMusic.playClip(E_CLIP_ID.ERROR);
        }
    }

    private void onClickBuyCoinX3()
    {
        E_PRODUCT_ID id = E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELD;
        if (!BuyProduct(id))
        {
            ShowMessage(true, GetKey("key_check_internet_connection"));
            GameMusic.playClip(E_CLIP_ID.ERROR);
        }
    }

    private void onClickBuyCoinX4()
    {
        E_PRODUCT_ID id = E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELE;
        if (!BuyProduct(id))
        {
            ShowMessage(true, GetKey("key_check_internet_connection"));
            GameMusic.playClip(E_CLIP_ID.ERROR);
        }
    }

    private void onClickBuyCoinX5()
    {
        E_PRODUCT_ID id = E_PRODUCT_ID.PRODUCT_ID_COIN_LEVELF;
        if (!BuyProduct(id))
        {
            ShowMessage(true, GetKey("key_check_internet_connection"));
            GameMusic.playClip(E_CLIP_ID.ERROR);
        }
    }

    private void onClickBuyRemoveAd()
    {
        const E_PRODUCT_ID id = E_PRODUCT_ID.PRODUCT_ID_REMOVE_AD;
        if (!BuyProduct(id))
        {
            ShowMessage(true, GetKey("key_check_internet_connection"));
            GameMusic.playClip(E_CLIP_ID.ERROR);
        }
    }

    private void SetMessageBoxCloseDelegate(CloseMessageBoxCallback val)
    {
        // Only one close callback is held. A new one replaces the old, and passing null clears it.
        OnCloseMessageBoxCallBack = val;
    }

    // message box implementations
    public void OnClickCloseQuestionBox()
    {
        QuestionBox.AskQuestionSuspend();
    }

    public void OnClickCloseMessageBox()
    {
        // The panel is hidden before the callback runs, and the callback is cleared after it
        // returns, so each registration fires at most once. If the callback registers a new
        // callback, the clear that follows removes that one too.
        NGUITools.SetActive(panelMessageBox, false);
        if (OnCloseMessageBoxCallBack != null)
        {
            OnCloseMessageBoxCallBack();
            SetMessageBoxCloseDelegate(null);
        }
    }

    public void ShowMessage(bool show, string message = "")
    {
        // The show time drives the scale-in and the 30-second auto-close in HandleShowMessage. It
        // is stamped again on every show, even when the box is already open, which restarts both.
        if (show)
            message_show_time = Time.time;

        NGUITools.SetActive(panelMessageBox, show);
        if (show)
        {
            // Each show re-centres the panel and looks up its label by scene path. Hiding leaves
            // the old text in the label.
            panelMessageBox.transform.localPosition = Vector3.zero;
            GameObject.Find("PanelMessageBox/text").GetComponent<UILabel>().text = message;
        }
    }

    // will be called every frame
    private void HandleShowMessage()
    {
        // The scale-in lasts 8% of message_duration; for example, a duration of 5 gives 0.4
        // seconds.
        float scale_animation_time = message_duration * 0.08f;

        if (NGUITools.GetActive(panelMessageBox))
        {
            if ((Time.time - message_show_time) <= scale_animation_time)
            {
                Vector3 tmp_vec_a = new Vector3();
                Vector3 tmp_vec_b = new Vector3();

                tmp_vec_a.Set(0.1f, 0.1f, 0.1f);
                tmp_vec_b.Set(0.8f, 0.8f, 0.8f);

                // The Lerp parameter is the fraction of the scale-in that has passed. At 0.2 s
                // into a 0.4 s scale-in it is 0.5, so each axis scales to 0.1 + 0.5 × 0.7 = 0.45.
                Vector3 tmp_vec = Vector3.Lerp(tmp_vec_a, tmp_vec_b, (float)(Time.time - message_show_time) / scale_animation_time);
                panelMessageBox.transform.localScale = tmp_vec;
            }
            else
            {
                // The last scale-in frame can stop short of 0.8. Afterwards, the scale is snapped
                // to 0.8 whenever the x axis differs from it by more than 0.05.
                if (Mathf.Abs(panelMessageBox.transform.localScale.x - 0.8f) > 0.05f)
                {
                    Vector3 tmp_vec = new Vector3();
                    tmp_vec.Set(0.8f, 0.8f, 0.8f);
                    panelMessageBox.transform.localScale = tmp_vec;
                }

                // A message closes itself 30 seconds after it was shown, through the same path as
                // the close button, so any pending close callback still runs.
                if ((Time.time - message_show_time) > 30f)
                {
                    OnClickCloseMessageBox();
                }
            }
        }
    }

    private void onClickBuyPlayer()
    {
        // -1 means no avatar is picked, so nothing is bought.
        if (player_wanted_unlock == -1)
            return;

        // PLAYER_XAIVER is the fallback product for any avatar index not listed below.
        E_PRODUCT_ID id = E_PRODUCT_ID.PRODUCT_ID_PLAYER_XAIVER;
        switch (player_wanted_unlock)
        {
            case (int)E_AVATAR_IND.AVATAR_IND_CINDY:
                id = E_PRODUCT_ID.PRODUCT_ID_PLAYER_CINDY;
                break;
            case (int)E_AVATAR_IND.AVATAR_IND_MAGGIE:
                id = E_PRODUCT_ID.PRODUCT_ID_PLAYER_MAGGIE;
                break;
            case (int)E_AVATAR_IND.AVATAR_IND_RPG:
                id = E_PRODUCT_ID.PRODUCT_ID_PLAYER_FREE;
                break;
            case (int)E_AVATAR_IND.AVATAR_IND_PRADA:
                id = E_PRODUCT_ID.PRODUCT_ID_PLAYER_XAIVER;
                break;
            case (int)E_AVATAR_IND.AVATAR_IND_WILL:
                id = E_PRODUCT_ID.PRODUCT_ID_PLAYER_WILL;
                break;
        }

        // Unlike the coin buttons, a failure here shows the connection message without playing the
        // error clip.
        if (!BuyProduct(id))
        {
            ShowMessage(true, GetKey("key_check_internet_connection"));
        }
        else
        {
        }
    }

    private void BuyGameType(int no)
    {
        // 1-cushion is the fallback product for any number not listed below.
        E_PRODUCT_ID id = E_PRODUCT_ID.PRODUCT_ID_1_CUSHION;

        // The wanted slot is stored before the purchase starts because NotifyProductPurshaced
        // reads it to decide which game type to unlock. It stays set even when BuyProduct fails.
        game_type_wanted_unlock = no;

        switch (no)
        {
            case (int)E_GAME_TYPE.GAME_TYPE_1_CUSHION:
                id = E_PRODUCT_ID.PRODUCT_ID_1_CUSHION;
                break;
            case (int)E_GAME_TYPE.GAME_TYPE_3_CUSHION:
                id = E_PRODUCT_ID.PRODUCT_ID_3_CUSHION;
                break;
            case (int)E_GAME_TYPE.GAME_TYPE_8_BALL:
                id = E_PRODUCT_ID.PRODUCT_ID_8_BALL;
                break;
            case (int)E_GAME_TYPE.GAME_TYPE_8_BALL_UK:
                id = E_PRODUCT_ID.PRODUCT_ID_8_BALL_UK;
                break;
            case (int)E_GAME_TYPE.GAME_TYPE_9_BALL:
                id = E_PRODUCT_ID.PRODUCT_ID_9_BALL;
                break;
            case (int)E_GAME_TYPE.GAME_TYPE_10_BALL:
                id = E_PRODUCT_ID.PRODUCT_ID_10_BALL;
                break;
        }

        if (!BuyProduct(id))
        {
            ShowMessage(true, GetKey("key_check_internet_connection"));
        }
        else
        { 
        }
    }


    #endregion
    // start up methods
    #region sprite_animation,  randomize_opponent,free coin
    // it will slow animate the sprite for funniness
    private void InitSpriteAnimation()
    {
        // The opponent preview runs only for a real-versus-AI match outside time attack. An early
        // return from either check leaves SpriteAnimateEn as it was. The allowed players come from
        // the currently selected club.
        if (gamePlayerType != E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI)
            return;
        if (clubInd == E_CLUB_IND.CLUB_IND_TIME_ATTACK)
            return;
        players_allowed = GameAchv.GetClubStore().Clubs[(int)clubInd].GetAllowedPlayers();
        if (players_allowed == null)
            return;

        // Each opponent is shown for 0.2 seconds. Sprite names are copied into an array up front;
        // the per-step code still looks up each name for the label.
        sprite_display_duration = 0.2f;
        sprites_to_be_animated = new string[players_allowed.Length];
        for (int i = 0; i < players_allowed.Length; ++i)
        {
            sprites_to_be_animated[i] = GameAchv.PlayerStore.getObject().getPlayer(players_allowed[i]).playerSprite;
        }

        sprite_animation_ref_time = Time.time;
        sprite_ind = 0;
        // The first opponent is shown at once, upright and not mirrored, and the timer starts from
        // now.
        spriteOppent.spriteName = sprites_to_be_animated[sprite_ind];
        spriteOppent.transform.localRotation = Quaternion.identity;
        labelOpponent.text = GameAchv.PlayerStore.getObject().getPlayer(players_allowed[0]).playerName;
        spriteOppent.invert = false;
        // Animation is enabled for one or more opponents, but SpriteAnimate only changes the
        // picture when there are at least two.
        if (sprites_to_be_animated.Length >= 1)
            SpriteAnimateEn = true;
    }

    private void EndSpriteAnimation()
    {
    }

    private void SpriteAnimate()
    {
        // Moves to the next opponent once more than sprite_display_duration has passed since the
        // last switch, wrapping by modulo: with three opponents the index runs 0, 1, 2, 0. The
        // reference time is reset to the current time, so a long frame delays the next switch
        // rather than skipping an entry.
        float elp_time = Time.time - sprite_animation_ref_time;

        if (sprites_to_be_animated.Length > 1)
        {
            if (elp_time > sprite_display_duration)
            {
                ++sprite_ind;
                sprite_ind %= sprites_to_be_animated.Length;
                sprite_animation_ref_time = Time.time;
                spriteOppent.spriteName = sprites_to_be_animated[sprite_ind];
                spriteOppent.transform.localRotation = Quaternion.identity;
                labelOpponent.text = GameAchv.PlayerStore.getObject().getPlayer(players_allowed[sprite_ind]).playerName;

            }
        }
    }

    private void HandleAnimatePlayerSelection()
    {

        // SpriteAnimateEn is set only by a completed InitSpriteAnimation. The null check covers a
        // call made before the sprite array exists.
        if (SpriteAnimateEn == false)
            return;

        // The preview only advances while the single player panel is visible.
        if (NGUITools.GetActive(panels[panelNoSinglePlayer]))
        {
            if (sprites_to_be_animated == null)
                return;

            SpriteAnimate();
        }
    }

    private int FinalizeOppentSelect()
    {
        // Returns -1 when there is no AI opponent to pick (not real-versus-AI, or time attack) and
        // 1 otherwise. It does not check which opponent the preview is showing.
        if (gamePlayerType != E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI)
        {
            return -1;
        }
        if (clubInd == E_CLUB_IND.CLUB_IND_TIME_ATTACK)
        {
            return -1;
        }
        return 1;
        }

    private void StartDelayedSinglePlayerGame(float duration)
    {
        // Nothing starts if the club check fails. Otherwise the time stamp arms
        // HandleDelayedSinglePlayerGame, and the start and menu buttons are hidden during the
        // wait; a button that is missing from the scene is skipped.
        if (!CheckClubAvailabilty())
            return;

        delayed_single_player_ref_time = Time.time;
        delayed_single_player_duration = duration;
        GameMusic.playClip(E_CLIP_ID.MATCH_START);

        GameObject obj = GameObject.Find("btnStartGame");
        if (obj != null)
        {
            NGUITools.SetActive(obj, false);
        }

        obj = GameObject.Find("btnMenu");
        if (obj != null)
        {
            NGUITools.SetActive(obj, false);
        }

    }

    private void HandleDelayedSinglePlayerGame()
    {
        // A positive reference time means a start is pending. Once the duration passes,
        // onClickStartGame runs and the time is set to -1 so it fires only once. For example,
        // armed at 12.0 with a duration of 1.5, the game starts on the first check after 13.5.
        if (delayed_single_player_ref_time > 0)
        {
            if ((Time.time - delayed_single_player_ref_time) > delayed_single_player_duration)
            {
                onClickStartGame();
                delayed_single_player_ref_time = -1;
            }
        }
    }

    // free coin
    private int InitFreeCoin()
    {
        // Both free-coin helpers return 0 without reading any state.
        return 0;
    }

    private int GetFreeCoin()
    {
        return 0;
    }

    private void HandleFreeCoin()
    {
        // The version-change award comes first. Once more than 4 seconds have passed since
        // load_time, the flag is cleared so it pays only once, the free-coin sessions are reset,
        // and 100 coins are added for the main player. The method then returns without running the
        // countdown that call.
        if (GameAchv.PlayerStore.getObject().getVersionChange() && (Time.time - load_time) > 4.0f)
        {
            GameAchv.PlayerStore.getObject().setVersionChange(false);
            ShowMessage(true, GetKey("key_update_award"));
            //first time update 
            GameAchv.PlayerStore.getObject().resetFreeCoinSessionCount((int)E_PLAYER_IND.PLAYER_IND_MAIN);
            GameAchv.PlayerStore.getObject().setCoinInc((int)E_PLAYER_IND.PLAYER_IND_MAIN, 100, false);
            RefreshMainMenuCoin();
            GameMusic.playClip(E_CLIP_ID.COIN_ADD);
            return;
        }

        // The timer value is read from the store before the panel check. The countdown below
        // compares it with time_for_free_coin.
        float time = GameAchv.PlayerStore.getObject().getLocalPlayerCoinRunOutElpTime();

        // The countdown is only shown and awarded while the main panel is active.
        if (!NGUITools.GetActive(panels[panelNoMainMenu]))
            return;

        int cnt_a = GameAchv.PlayerStore.getObject().getFreeCoinSessionCount((int)E_PLAYER_IND.PLAYER_IND_MAIN);

        // The countdown needs at least one session left and a positive timer. If either is
        // missing, the free-coin panel is left as it is rather than hidden.
        if (cnt_a > 0 && time > 0)
        {
            if (!NGUITools.GetActive(panelFreeCoin))
                NGUITools.SetActive(panelFreeCoin, true);

            UILabel obj = GameObject.Find("PanelFreeCoin/labelTime").GetComponent<UILabel>();

            // The remaining seconds are shown as two-digit minutes and seconds. For ft = 125.7, mn
            // = 2 and sc = (int)5.7 = 5, so the label reads 02:05. Past 99 minutes the minutes
            // print with more digits, and at or below zero the label reads 00:00.
            float ft = time_for_free_coin - time;
            if (ft > 0)
            {
                int mn = (int)(ft / 60.0f);
                int sc = (int)(ft - (mn * 60.0f));
                string str_mn;
                string str_sc;
                if (mn < 10)
                {
                    str_mn = "0" + mn.ToString();
                }
                else
                {
                    str_mn = mn.ToString();
                }
                if (sc < 10)
                {
                    str_sc = "0" + sc.ToString();
                }
                else
                {
                    str_sc = sc.ToString();
                }
                obj.text = str_mn + ":" + str_sc;
            }
            else
            {
                obj.text = "00:00";
            }

            // The payout happens once the timer reaches the target. The panel is then hidden, and
            // both the coin label and the level-and-coin display are refreshed.
            if (time >= time_for_free_coin)
            {
                // The local balance is set to 50, not increased by 50, and then one free-coin
                // session is used up.
                GameAchv.PlayerStore.getObject().setCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN, 50);
                GameAchv.PlayerStore.getObject().consumeFreeCoinSessionCount((int)E_PLAYER_IND.PLAYER_IND_MAIN);
                ShowMessage(true, GetKey("key_timer_run_award"));
                NGUITools.SetActive(panelFreeCoin, false);
                RefreshMainMenuCoin();
                ShowMainMenuLevelAndCoin(true);
                GameMusic.playClip(E_CLIP_ID.COIN_ADD);
            }
        }
    }
    #endregion
    #region game_center
    // game center UI events
    private void OnClickGameCenterGUI()
    {
        // The login prompt appears only when the player is not authenticated and the platform is
        // not the macOS editor, the Windows editor or the macOS player. On those three platforms
        // the live service opens regardless.
        if (!GameCenter.IsPlayerAuthenticated() && Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor &&
            Application.platform != RuntimePlatform.OSXPlayer)
        {
            ShowMessage(true, GetFirstLoginString());
            return;
        }

        
        
        GameCenter.ShowLiveUserPlayService();
    }

     // these should only called from game-center handlers
    private void SetLocalPlayerThumb()
    {
    }
    
    private void OnClickFacebook()
    {
      Application.OpenURL("fb://profile/100000000000000");
    }

    private void FindTexturesForLocalPlayer()
    {
        // Finds the four local-player texture widgets by scene path. This must run before
        // SetLocalPlayerTextures, which uses them without null checks. The error logs only report
        // an object that is found but has no UITexture.
        mainMenuTexture = GameObject.Find("TextureProfile").GetComponent<UITexture>();
        singlePlayerThumbForLocalPlayer = GameObject.Find("PanelAll/Panel/PanelCharacterThumb1/textThumb1").GetComponent<UITexture>();
        if (singlePlayerThumbForLocalPlayer == null)
        {
            Debug.LogError("singlePlayerThumbForLocalPlayer err");
        }
        multiPlayerThumbForLocalPlayer = GameObject.Find("PanelGameCenter/Panel/PanelCharacterThumb1/textMPThumb1").GetComponent<UITexture>();
        if (multiPlayerThumbForLocalPlayer == null)
        {
            Debug.LogError("multiPlayerThumbForLocalPlayer err");
        }
        previewTexture = GameObject.Find("textPreviewThumb1").GetComponent<UITexture>();
    }

    private void FindTexturesForRemotePlayer()
    {
        // Same lookup for the remote thumbnail, which SetRemotePlayerTextures and
        // ResetRemotePlayerAvatarsAndTextures both use.
        multiPlayerThumbForRemotePlayer = GameObject.Find("PanelGameCenter/Panel/PanelCharacterThumb2/textMPThumb2").GetComponent<UITexture>();
        if (multiPlayerThumbForRemotePlayer == null)
        {
            Debug.LogError("multiPlayerThumbForRemotePlayer err");
        }
    }

    private void SetLocalPlayerTextures()
    {
        Debug.Log("Setting SetLocalPlayerTextures...");
        // A null texture is logged but still assigned to all four widgets.
        if (LocalPlayerTexture == null)
        {
            Debug.Log("unfortunatley  LocalPlayerTexture is null");
        }

        mainMenuTexture.mainTexture = LocalPlayerTexture;
        singlePlayerThumbForLocalPlayer.mainTexture = LocalPlayerTexture;
        multiPlayerThumbForLocalPlayer.mainTexture = LocalPlayerTexture;
        previewTexture.mainTexture = LocalPlayerTexture;
    }

    private void SetRemotePlayerTextures()
    {
        Debug.Log("Setting SetRemotePlayerTextures...");
        // The remote thumbnail is always shown, but the default avatar is hidden only when a
        // texture arrived. A null texture therefore leaves the avatar visible next to an empty
        // thumbnail.
        NGUITools.SetActive(multiPlayerThumbForRemotePlayer.gameObject, true); ;
        multiPlayerThumbForRemotePlayer.mainTexture = RemotePlayerTexture;

        if (RemotePlayerTexture != null)
        {
            NGUITools.SetActive(mpAvatar.gameObject, false);
        }
    }

    private void ResetRemotePlayerAvatarsAndTextures()
    {
        // Reverses SetRemotePlayerTextures: the default avatar is shown again and the remote
        // thumbnail hidden.
        NGUITools.SetActive(mpAvatar.gameObject, true);
        NGUITools.SetActive(multiPlayerThumbForRemotePlayer.gameObject, false);
    }

    public void textureLoadedGameCenter(Texture2D texture)
    {
        // Success callback for every local photo load, whether from Game Center, the picker or
        // startup. The texture is stored first so that SetLocalPlayerTextures can read it.
        this.LocalPlayerTexture = texture;
        SetLocalPlayerTextures(); // this will update the textures
    }

    public void textureLoadFailedGameCenter(string err)
    {
        // Failures are only logged, and the widgets keep whatever texture they already had.
        Debug.Log("Etc Error: " + err);
    }

    public void textureLoadedGameCenterForRemotePlayer(Texture2D texture)
    {
        this.RemotePlayerTexture = texture;       
        SetRemotePlayerTextures(); // this will update the textures
    }

    public void textureLoadFailedGameCenterForRemotePlayer(string err)
    {
        Debug.Log("Etc Error: " + err);
    }

    private string GetNumberInString(string str)
    {
        // Returns the tail of str starting at its first digit 0–9, or an empty string if str has
        // no digit; for example, "ab1c" gives "1c".
        string ret = string.Empty;
        int n = 0;
        for (int i = 0; i < str.Length; ++i)
        {
            switch (str[i])
            {
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                    n = i;
                    return str.Substring(n);
            }
        }
        return ret;
    }
    // will not be called when not supported
    public void OnGameCenterPlayerPhotoLoaded(string path)
    {
        // The photo is attributed by checking whether the path contains the digit tail of each
        // player's name, local first, so a path that matches both goes to the local player. An
        // empty tail matches every path, because Contains with an empty string is true.
        if (path.Contains(GetNumberInString(GameCenter.GetLocalPlayerName())))
        {
            SetLocalPlayerPhotoPath(path);
        }
        else if (path.Contains(GetNumberInString(GameCenter.GetOpponentName())))
        {
            SetRemotePlayerPhotoPath(path);
        }
        else
        {
            Debug.Log("Unknown Path: " + path);
        }
    }
    public void OnGooglePlayPlayerPhotoLoaded(string path, bool is_local)
    {

        // The caller states whose photo it is through is_local, so no name matching is needed.
        if (is_local)
        {
            SetLocalPlayerPhotoPath(path);
        }
        else
        {
            SetRemotePlayerPhotoPath(path);
        }

    }

    // can be called multiple time
    public void SetLocalPlayerPhotoPath(string path)
    {
        try
        {
            Debug.Log("SetLocalPlayerPhotoPath :" + path);
            // When the user's own photo is not selected, the previous Game Center file is deleted
            // if the path changed, the new path is stored and the texture is loaded. When it is
            // selected, only the path is recorded and no texture is loaded. A repeat call with the
            // same path keeps the file.
            if (!GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN).getUseUserPhoto())
            {
                string remove_path = GameAchv.PlayerStore.getObject().getPhotoPathGameCenter((int)E_PLAYER_IND.PLAYER_IND_MAIN);
                if (remove_path != string.Empty && remove_path != path)
                {
                    DeleteFile(remove_path);
                    Debug.Log("photo is deleted, prev: " + remove_path + " current: " + path);
                }

                GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN).setGameCenterPhoto(path);
                // Where supported, loading runs as a coroutine on this MonoBehaviour; otherwise
                // the synchronous loader reports to the same callbacks.
                if (Etc.IsAsyncTextureLoadingSupported())
                    StartCoroutine(Etc.TextureFromFileAtPathAsync(path, textureLoadedGameCenter, textureLoadFailedGameCenter));
                else
                    Etc.TextureFromFileAtPath(path, textureLoadedGameCenter, textureLoadFailedGameCenter);
            }
            else
            {
                GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN).setGameCenterPhoto(path);
            }
        }
        catch (Exception e)
        {

        }
    }

    public void RemoveRemotePhoto()
    {
        try
        {
            // Deletes the stored remote file, if there is one, then clears the saved path so a
            // later SetRemotePlayerPhotoPath has no old file to delete.
            string remove_path = GameAchv.PlayerStore.getObject().getPhotoPathGameCenter((int)E_PLAYER_IND.PLAYER_IND_REMOTE);
            if (remove_path != string.Empty)
            {
                DeleteFile(remove_path);
                Debug.Log("photo is deleted for Remote, prev: " + remove_path);
            }

            GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_REMOTE).setGameCenterPhoto(string.Empty);

        }
        catch (Exception e)
        {

        }
    }

    public void RemoveLocalPhoto()
    {
        try
        {
            // Same as RemoveRemotePhoto, for the main player's Game Center photo path.
            string remove_path = GameAchv.PlayerStore.getObject().getPhotoPathGameCenter((int)E_PLAYER_IND.PLAYER_IND_MAIN);
            if (remove_path != string.Empty)
            {
                DeleteFile(remove_path);
                Debug.Log("photo is deleted for Remote, prev: " + remove_path);
            }

            GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN).setGameCenterPhoto(string.Empty);

        }
        catch (Exception e)
        {

        }
    }

    // can be called multiple time
    public void SetRemotePlayerPhotoPath(string path)
    {
        try
        {
            Debug.Log("SetRemotePlayerPhotoPath :" + path);
            // The remote photo always replaces the old file and loads, since the opponent has no
            // user-photo setting.
            string remove_path = GameAchv.PlayerStore.getObject().getPhotoPathGameCenter((int)E_PLAYER_IND.PLAYER_IND_REMOTE);
            if (remove_path != string.Empty && path != remove_path)
            {
                DeleteFile(remove_path);
                Debug.Log("photo is deleted for Remote, prev: " + remove_path + " current: " + path);
            }
            GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_REMOTE).setGameCenterPhoto(path);
            if (Etc.IsAsyncTextureLoadingSupported())
                StartCoroutine(Etc.TextureFromFileAtPathAsync(path, textureLoadedGameCenterForRemotePlayer, textureLoadFailedGameCenterForRemotePlayer));
            else
                Etc.TextureFromFileAtPath(path, textureLoadedGameCenterForRemotePlayer, textureLoadFailedGameCenterForRemotePlayer);

        }
        catch (Exception e)
        {
        }
    }
    #endregion
    #region photo_user_interface_manager
    private void OnClickUserPhoto()
    {
        // ActivatePhotoMenu records the current panel before the settings panel opens, then
        // achievement data is shown.
        ActivatePhotoMenu();
        ShowAchvData();
    }

    private void OnClickChooseCustomPhoto()
    {
        Etc.PromptForPhoto(0.5f, E_PHOTO_TYPE.ALBUM);
    }

    private void OnClickChooseGameCenterPhoto()
    {
        try
        {
            // With no Game Center path saved, an alert with one localised close button is shown
            // and the photo setting stays unchanged. Otherwise the use-user-photo flag is set to 0
            // before the texture is loaded from getPhotoPath.
            string path_gc = GameAchv.PlayerStore.getObject().getPhotoPathGameCenter((int)E_PLAYER_IND.PLAYER_IND_MAIN);
            if (path_gc == string.Empty)
            {
                string[] lbls = { GetKey("key_close") };
                Etc.ShowAlertWithTitleMessageAndButtons("Connect GameCenter", "GameCenter Photo is Unavailable", lbls);
                return;
            }
            GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN).setUseUserPhoto(0);
            if (Etc.IsAsyncTextureLoadingSupported())
                StartCoroutine(Etc.TextureFromFileAtPathAsync(GameAchv.PlayerStore.getObject().getPhotoPath((int)E_PLAYER_IND.PLAYER_IND_MAIN), textureLoadedGameCenter, textureLoadFailedGameCenter));
            else
                Etc.TextureFromFileAtPath(GameAchv.PlayerStore.getObject().getPhotoPath((int)E_PLAYER_IND.PLAYER_IND_MAIN), textureLoadedGameCenter, textureLoadFailedGameCenter);
        }
        catch (Exception e)
        {

        }
        
    }

    private void OnClickReloadGameCenterPhoto()
    {
        // The flag is switched back to the Game Center photo before the new download is requested.
        GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN).setUseUserPhoto(0);
        GameCenter.LoadProfilePhotoForLocalPlayer();
    }

    private void EtcImagePickerChoseCancelled()
    {
    }

    private void InitEtcManager()
    {
        // Subscribes the picker, picker-cancel and alert handlers. ReleaseEtcEvents removes the
        // same three by passing false, so the two calls should be paired.
        if (Etc == null)
            return;
        Etc.AddRemoveImagePickerChoseEvent(EtcImagePickerChose, true);
        Etc.AddRemoveImagePickerChoseCancelledEvent(EtcImagePickerChoseCancelled, true);
        Etc.AddRemoveEtcAlertButtonClickedEvent(EtcAlertButtonClicked, true);
    }

    private void ReleaseEtcEvents()
    {
        if (Etc == null)
            return;

        Etc.AddRemoveImagePickerChoseEvent(EtcImagePickerChose, false);
        Etc.AddRemoveImagePickerChoseCancelledEvent(EtcImagePickerChoseCancelled, false);
        Etc.AddRemoveEtcAlertButtonClickedEvent(EtcAlertButtonClicked, false);
    }

    private void EtcImagePickerCanceled()
    {
        Debug.Log("imagePickerCancelled");
    }

    private void DeleteFile(string path)
    {
        // Empty paths and missing files are skipped, and a missing file is logged. File.Delete can
        // still throw, for example on an access error; every caller in this class calls it inside
        // a try block.
        if (path == string.Empty)
            return;

        if (!System.IO.File.Exists(path))
        {
            Debug.Log("File cannot be deleted: " + path);
            return;
        }
        System.IO.File.Delete(path);
        Debug.Log("File is deleted successully: " + path);
    }


    private void EtcImagePickerChose(string imagePath)
    {
        try
        {
            Debug.Log("image picker chose image: " + imagePath);
            // A newly picked photo replaces the previous user photo file when the path differs.
            // The flag is switched to the user photo and the path stored before the texture loads
            // through the local-player callbacks.
            string remove_path = GameAchv.PlayerStore.getObject().getPhotoPathUser((int)E_PLAYER_IND.PLAYER_IND_MAIN);
            if (remove_path != string.Empty && remove_path != imagePath)
            {
                DeleteFile(remove_path);
            }
            GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN).setUseUserPhoto(1);
            GameAchv.PlayerStore.getObject().getPlayer((int)E_PLAYER_IND.PLAYER_IND_MAIN).setUserPhoto(imagePath);
            if (Etc.IsAsyncTextureLoadingSupported())
                StartCoroutine(Etc.TextureFromFileAtPathAsync(imagePath, textureLoadedGameCenter, textureLoadFailedGameCenter));
            else
                Etc.TextureFromFileAtPath(imagePath, textureLoadedGameCenter, textureLoadFailedGameCenter);
        }
        catch (Exception e)
        {
            Debug.Log("Exception: " + e);
        }
    }

    private void InitPhotoLoad()
    {
        try
        {
            // Loads whatever path the store reports for the main player at startup. File.Exists is
            // false for an empty path, so both an empty and a missing path only log and leave the
            // widgets unchanged.
            string path = GameAchv.PlayerStore.getObject().getPhotoPath((int)E_PLAYER_IND.PLAYER_IND_MAIN);
            if (!File.Exists(path))
            {
                Debug.Log("InitPhotoLoad error for image path: " + path);
                return;
            }
            if (path != string.Empty)
            {
                if (Etc.IsAsyncTextureLoadingSupported())
                    StartCoroutine(Etc.TextureFromFileAtPathAsync(path, textureLoadedGameCenter, textureLoadFailedGameCenter));
                else
                    Etc.TextureFromFileAtPath(path, textureLoadedGameCenter, textureLoadFailedGameCenter);
                return;
            }
        }
        catch (Exception e)
        {
            Debug.Log("Exception: " + e);
        }
    }

    private void ActivatePhotoMenu()
    {
        // The panel that was open before settings is saved so onClickBackToMenuFromSettings can
        // return to it.
        photo_parent_panel = GetActivePanel();
        ActivatePanel(panelNoSettings, true);
    }

    private void onClickBackToMenuFromSettings()
    {
        ActivatePanel(photo_parent_panel, true, false);
    }

    private void OnClickRatePoolClub()
    {
        int val = GameAchv.PlayerStore.getObject().getCoinForReview();
        Etc.AskForReview(GetKey("key_rate_now"), GetKey("key_rate_desc"), "APP_STORE_APP_ID");
    }

    private void OnClickPhotoThumb()
    {
        OnClickChooseCustomPhoto();
    }

    private void HandleAskForReview()
    {
        // The review prompt waits until 3 seconds after load and then asks only if the store's
        // askAppRate agrees. Once wait_for_review is true, this method does not ask again, and
        // nothing in this class sets it back to false.
        if ((Time.time - load_time) < 3.0f)
            return;
        
        if (!wait_for_review && GameAchv.PlayerStore.getObject().askAppRate())
        {
            wait_for_review = true;
            OnClickRatePoolClub();
        }
    }

    #endregion
}
