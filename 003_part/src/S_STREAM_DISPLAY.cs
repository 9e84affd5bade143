/*
 * Tracks one unlock popup panel. Each Show method skips if panelShowing is set; otherwise it
 * activates the panel, fills its child label (and, for clubs and players, its sprite), recenters
 * it and sets panelShowing. Reset clears the flags but neither hides the panel nor touches
 * dispTime. The Show methods change the passed disp's panel and flags, while club and player data
 * come from this instance's GameAchv.
 */
using UnityEngine;

class S_STREAM_DISPLAY
{
    public float dispTime;
    public bool dispStarted;
    public bool panelShowing;
    public bool unlocked;
    public float dispDuration;
    public GameObject panel;
    public ScAchivement GameAchv;

    public void Reset()
    {
        dispStarted = false;
        panelShowing = false;
        unlocked = false;
    }

    public bool IsDispEnded()
    {
       // The comparison is strict and in seconds: with dispTime 10 and dispDuration 3, Time.time
       // 13 returns false and 13.5 returns true.
       if ((Time.time - dispTime) > dispDuration)                                
           return true;
        return false;
    }

    public void HidePanel()
    {
        NGUITools.SetActive(panel, false);
    }

    public void ShowLevelUnlocked(S_STREAM_DISPLAY disp, int level)
    {
        if (disp.panelShowing == true)
            return;

        // The panel is activated before its children are looked up because GameObject.Find only
        // returns active objects.
        NGUITools.SetActive(disp.panel, true);

        string panelName = disp.panel.name;
        // The lookup goes by a path built from the panel's name, so lbItemName must sit directly
        // under an active object of that name.
        UILabel spriteLabel = GameObject.Find(panelName + "/lbItemName").GetComponent<UILabel>();
        spriteLabel.text = level.ToString();
        disp.panel.transform.localPosition = Vector3.zero;
        disp.panelShowing = true;
    }

    public void ShowClubUnlocked(S_STREAM_DISPLAY disp, int club)
    {
        if (disp.panelShowing == true)
            return;

        NGUITools.SetActive(disp.panel, true);

        string panelName = disp.panel.name;
        UILabel spriteLabel = GameObject.Find(panelName + "/lbItemName").GetComponent<UILabel>();
        UISprite spriteInfo = GameObject.Find(panelName + "/spriteInfo").GetComponent<UISprite>();
        // club is used directly as an index into the store's Clubs, so it must be in range.
        spriteLabel.text = GameAchv.GetClubStore().Clubs[club].Name;
        spriteInfo.spriteName = GameAchv.GetClubStore().Clubs[club].SpriteName;
        disp.panel.transform.localPosition = Vector3.zero;
        disp.panelShowing = true;
    }

    public void ShowPlayerUnlocked(S_STREAM_DISPLAY disp, int player)
    {
        if (disp.panelShowing == true)
            return;

        NGUITools.SetActive(disp.panel, true);

        string panelName = disp.panel.name;
        UILabel spriteLabel = GameObject.Find(panelName + "/lbItemName").GetComponent<UILabel>();
        UISprite spriteInfo = GameObject.Find(panelName + "/spriteInfo").GetComponent<UISprite>();
        spriteLabel.text = GameAchv.PlayerStore.getObject().getAvatarName(player);
        spriteInfo.spriteName = GameAchv.PlayerStore.getObject().getAvatarSpriteName(player);
        disp.panel.transform.localPosition = Vector3.zero;
        disp.panelShowing = true;
    }
}
