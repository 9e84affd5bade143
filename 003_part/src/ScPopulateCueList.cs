/*
 * Builds and updates the cue shop list. CCueViewObjects caches the UI objects of one grid slot by
 * path. ScPopulateCueList fills the slots from the player's cue store, with the current cue first,
 * then unlocked cues, then locked ones, and remembers which cue each slot shows. CCueEventHandler
 * reacts to slot clicks by switching cues, opening the upgrader or offering a coin purchase, and
 * redraws the affected slots. CacheAllScrollView must run before Populate or PrintCue, and Init
 * must run before ItemClicked.
 */
using UnityEngine;
using System.Collections;
using System;

public class CCueViewObjects {
    public GameObject title;
    public GameObject cue;
    public GameObject cost;
    public GameObject cost_icon;

    public GameObject buy_button_back;
    public GameObject buy_button_icon;
    public GameObject buy_button_label;

    public GameObject title_spin;
    public GameObject[] power_levels;
    public GameObject[] spin_levels;
    public GameObject[] guideline_levels;

    /// <summary>
    /// Holds the cue that PrintCue last drew into this slot; click handling uses it to map a slot
    /// index back to its cue.
    /// </summary>
    public CCue cue_attached;
    

    /// <summary>
    /// Looks up each child by path under the slot. A missing child is stored as null, which the
    /// static setters log and skip. Level cells are named x1 to x followed by max_level, so index i
    /// holds the cell named x(i+1).
    /// </summary>
    public void Cache(int max_level, string path) {
        power_levels = new GameObject[max_level];
        spin_levels = new GameObject[max_level];
        guideline_levels = new GameObject[max_level];
        this.title = GameObject.Find(path + "/lbName");
        this.cue = GameObject.Find(path + "/cue");
        this.cost = GameObject.Find(path + "/cost");
        this.cost_icon = GameObject.Find(path + "/costicon");
        this.buy_button_back = GameObject.Find(path + "/statusButton/back");
        this.buy_button_icon = GameObject.Find(path + "/statusButton/lock");
        this.buy_button_label = GameObject.Find(path + "/statusButton/label");
        for (int i=0; i<max_level; i++) { 
             power_levels[i] = GameObject.Find(path + "/levels/levelPower/x" + (i+1).ToString());
            spin_levels[i] = GameObject.Find(path + "/levels/levelSpin/x" + (i+1).ToString());
             guideline_levels[i] = GameObject.Find(path + "/levels/levelGuideLine/x" + (i+1).ToString());
        }
    }
}


public class ScPopulateCueList {

    public class CCueComparer : IComparer {
        int IComparer.Compare( System.Object x, System.Object y )  { 
            // Sorts by ascending price. Equal prices fall through to 1, so cues with the same
            // price have no fixed relative order.
            if(((CCue)x).getPrice() < ((CCue)y).getPrice()) { 
                return -1;
            }
            return 1; 
        }
    }


    CCueViewObjects[] ViewObjects;
    public ScPopulateCueList() {

    }

    string GetKey(string key){
        return Localization.instance.Get(key);
    }

    public ArrayList GetUnlockedCues(CCue[] cues, CCue exclude, bool sort) {
        ArrayList result = new ArrayList();
        for (int i = 0; i < cues.Length; i++) { 
            // exclude is compared by reference. This keeps the current cue out of both lists,
            // because Populate places it in slot 0 itself.
            if(cues[i].getUnlocked() && (cues[i] != exclude))
                result.Add(cues[i]);
        }
        if (sort) {
            result.Sort(new CCueComparer());
        }
        return result;
    }

    public ArrayList GetLockedCues(CCue[] cues, CCue exclude, bool sort) {
        ArrayList result = new ArrayList();
        for (int i = 0; i < cues.Length; i++) { 
            if(!cues[i].getUnlocked() && (cues[i] != exclude))
                result.Add(cues[i]);
        }
        if(sort){
            result.Sort(new CCueComparer());
        }
        return result;
    }

    public void SetCueParameters(GameObject [] levels, int level, bool is_full) {
        // Always walks ten cells, so levels needs at least ten entries. Example: at level 3 and
        // not full, cells 0 to 2 are green, cell 3 is yellow as the next upgrade, and cells 4 to 9
        // are grey. At level 10, or when full, no cell is yellow.
        for (int i = 0; i < 10; i++) { 
            if(i<level)
                SetSpriteColor(levels[i],Color.green);
            else
                SetSpriteColor(levels[i],Color.grey);
        }
        if(!is_full &&
           level < 10)
            SetSpriteColor(levels[level],Color.yellow);
        else
            Debug.Log("SetCueParameters is full");
    }

    public void Populate(ScPlayerStore player_store, bool sort) { 
        CCueStore cue_store = player_store.getObject().getCueStore();
        CCue[] all_cues = cue_store.getCues();
        CCue using_cue = player_store.getObject().getLocalPlayerCue();
         
        //place the using cue on top for all the time
        PrintCue(0, using_cue, true, using_cue.hasUnupgradedUpgradableItem());

        //print unlocked cues
        ArrayList unlocked_cues = GetUnlockedCues(all_cues, using_cue, sort);
        for (int i = 0; i < unlocked_cues.Count; i++) { 
            PrintCue(1+i, (CCue)unlocked_cues[i], false, ((CCue)unlocked_cues[i]).hasUnupgradedUpgradableItem());
        }

        //print locked cues
        ArrayList locked_cues = GetLockedCues(all_cues, using_cue, sort);
        for (int i = 0; i < locked_cues.Count; i++) { 
            // Slots follow on without gaps. With one current cue, two other unlocked cues and two
            // locked ones, the locked cues go to slots 3 and 4. The grid needs at least as many
            // slots as there are cues.
            PrintCue((1 + unlocked_cues.Count) + i, (CCue)locked_cues[i], false, ((CCue)locked_cues[i]).hasUnupgradedUpgradableItem());
        }



    }

    public void CacheAllScrollView(string scrollview_path, int grid_count, int level_count) {
        // Slot i is found at scrollview_path followed by /item and i. This call allocates
        // ViewObjects, which every later slot method indexes.
        ViewObjects = new CCueViewObjects[grid_count];
        for (int i = 0; i < grid_count; i++) { 
            ViewObjects[i] = new CCueViewObjects();
            ViewObjects[i].Cache(level_count, scrollview_path + "/item" + i.ToString());
        
        }
    }

    public static void SetLabel(GameObject obj, String str) { 
        if (obj == null)
        {
            Debug.Log("SetLabel, object is null");
            return;
        }

        // Only a null object is checked; the object is expected to carry a UILabel.
        UILabel lb = obj.GetComponent<UILabel>();
        lb.text = str;

    }

    public static void SetSprite(GameObject obj, String str) { 
        if (obj == null)
        {
            Debug.Log("SetSprite, object is null");
            return;
        }

        UISprite sprite = obj.GetComponent<UISprite>();
        sprite.spriteName = str;
    }


    public static void SetSpriteColor(GameObject obj, Color col) { 
        if (obj == null)
        {
            Debug.Log("SetSpriteColor, object is null");
            return;
        }

        UISprite sprite = obj.GetComponent<UISprite>();
        sprite.color = col;
    }

    public static void SetLabelColor(GameObject obj, Color col) { 
        if (obj == null)
        {
            Debug.Log("SetSpriteColor, object is null");
            return;
        }

        UILabel lb = obj.GetComponent<UILabel>();
        lb.color = col;
    }

    public CCue GetCueAt(int index) { 
        // Returns null for a slot that has not been printed since caching.
        return ViewObjects[index].cue_attached;
    }

    public int GetCueUsingIndex(CCue cue) {
        for (int i=0; i<ViewObjects.Length; i++) { 
            // Matches by reference and returns -1 when the cue is not shown in any slot.
            if (ViewObjects[i].cue_attached == cue )
                return i;
        }
        return -1;
    }

    public void PrintCue(int grid_loc, CCue cue, bool is_using, bool is_upgradable) { 
        CCueViewObjects obj = ViewObjects[grid_loc];
        SetLabel(obj.title, ScCueUpgradeView.GetCueDescription(cue));
        string title = GetKey(cue.getLongName());
        SetSprite(obj.cue, cue.getName());
        // Only locked cues show a price; for unlocked ones the cost label is cleared.
        if(!cue.getUnlocked()) { 
            SetLabel(obj.cost, cue.getPrice().ToString());
        }else{
            SetLabel(obj.cost, string.Empty);
        }
        // A bar is drawn as full, with no yellow next-level cell, when that attribute is not
        // upgradable.
        SetCueParameters(obj.power_levels,     cue.getPower(),     !cue.getPowerUpgradable());
        SetCueParameters(obj.spin_levels,      cue.getSpin(),      !cue.getSpinUpgradable());
        SetCueParameters(obj.guideline_levels, cue.getGuideLine(), !cue.getGuidelineUpgradable());
        SetCueButton(obj, cue, is_using, is_upgradable);
        
        // Recorded last, so GetCueAt and GetCueUsingIndex reflect what the slot now shows.
        obj.cue_attached = cue;

    }

    public void SetCueButton(CCueViewObjects obj, CCue cue, bool is_using, bool is_upgradable) {
        bool unlocked = cue.getUnlocked();
        // The icon is hidden first and shown again only for the current cue or a locked one, so it
        // never carries over from the slot's previous cue.
        NGUITools.SetActive(obj.buy_button_icon, false);
                        
        if (is_using) {
            if (is_upgradable) { 
                SetLabel(obj.buy_button_label, GetKey("key_upgrade"));
            }
            else {
                SetLabel(obj.buy_button_label, string.Empty);
            }
            SetSprite(obj.buy_button_icon, "white_thick");
            NGUITools.SetActive(obj.buy_button_icon, true);
        } 
        // This check runs after the current-cue branch, so a locked cue always gets the buy label.
        if(!unlocked){ 
            SetLabel(obj.buy_button_label, GetKey("key_buy"));
            NGUITools.SetActive(obj.buy_button_icon, true);
        }
        if(unlocked && !is_using){
            SetLabel(obj.buy_button_label, GetKey("key_use"));
        }
       

        // The background colour depends only on ownership: green when unlocked, red when locked.
        if (unlocked)
            SetSpriteColor(obj.buy_button_back, Color.green);
        else
            SetSpriteColor(obj.buy_button_back, Color.red);

    }

}

public class CCueEventHandler {


    ScPopulateCueList presenter;
    ScPlayerStore player_store;
    ScQuestionBox question_box;
    /// <summary>
    /// The cue and slot from the last click are remembered so OkCallback knows what to buy and
    /// which slot to redraw.
    /// </summary>
    CCue cue_underconsidirations;
    int item_index_underconsidirations;
    StoreActivator store_activator;
    GameObject game_menu;

	public CCueEventHandler() {
	}

    public static string GetKey(string key) {
        return Localization.instance.Get(key);
    }

    public void Init(ScPopulateCueList presenter_obj, ScPlayerStore player_store_obj, ScQuestionBox question_box_obj, StoreActivator store_activator_obj, GameObject game_menu_obj) {
        this.presenter = presenter_obj;
        this.player_store = player_store_obj;
        this.question_box = question_box_obj;
        this.store_activator = store_activator_obj;
        this.game_menu = game_menu_obj;
        
    }

    /// <summary>
    /// An unlocked cue that is not current makes the old current slot redraw as not in use,
    /// switches the player's cue by name and redraws this slot as in use. The current cue opens the
    /// cue upgrader. For a locked cue, the price is compared with the main player's coins. For
    /// example, a price of 500 with 300 coins asks the player to get more coins, and OK opens the
    /// store. Otherwise a confirmation showing the price leads to OkCallback.
    /// </summary>
    public void ItemClicked(int item_index) {
        CCue clicked_cue = presenter.GetCueAt(item_index);
        cue_underconsidirations = clicked_cue;
        item_index_underconsidirations = item_index;

        Debug.Log("Clicked Cue: " + clicked_cue.getLongName());
        if (true == clicked_cue.getUnlocked()) {
            CCue using_cue = player_store.getObject().getLocalPlayerCue();
            //if clicked cue is not using cue make it using
            if(using_cue != clicked_cue){ 
                int item_index_using_cue = presenter.GetCueUsingIndex(using_cue);
                // When the current cue has no slot here, the switch is abandoned before anything
                // changes.
                if (item_index_using_cue < 0){ 
                    Debug.Log("Cue not found, this should be a serious error");
                    return;
                }
                presenter.PrintCue(item_index_using_cue, using_cue, false, using_cue.hasUnupgradedUpgradableItem());
                player_store.getObject().setLocalPlayerCue(clicked_cue.getName());
                presenter.PrintCue(item_index, clicked_cue, true, clicked_cue.hasUnupgradedUpgradableItem());
            }else {
                //if clicked cue is the using cue show upgrader
                ScGameMenu gameMenu = game_menu.GetComponent<ScGameMenu>();
                if (gameMenu != null)
                    gameMenu.ShowCueUpgrader();
            }

        } else {
            int needed_coin = clicked_cue.getPrice();
            if (needed_coin > player_store.getObject().getCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN)){
                question_box.AskQuestion(true, GetKey("key_dont_have_enough_coin_for_proceed"), GetKey("key_ok"), GetKey("key_cancel"), OkCallbackForCoinBuy, CancelCallbackForCoinBuy, E_QUESTION_BOX_BUTTON_STYLE.OK_CANCEL);
            }else{
                question_box.AskQuestion(true, System.String.Concat(GetKey("key_buy_item_with_coin"),"\n", clicked_cue.getPrice().ToString()), GetKey("key_ok"), GetKey("key_cancel"), OkCallback, CancelCallback, E_QUESTION_BOX_BUTTON_STYLE.OK_CANCEL);
            }

        }

    }

    private void OkCallback() {
        // The current cue and its slot are read before setLocalPlayerCue, so the previously used
        // cue can be redrawn afterwards.
        CCue using_cue = player_store.getObject().getLocalPlayerCue();
        int item_index_using_cue = presenter.GetCueUsingIndex(using_cue);
        // Relies on the balance check already made in ItemClicked; the price is subtracted here
        // without another check.
        player_store.getObject().setCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN, player_store.getObject().getCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN) - cue_underconsidirations.getPrice() );
        player_store.getObject().setLocalPlayerCue(cue_underconsidirations.getName());
        cue_underconsidirations.setUnlocked(true);
        // Both the cue's unlocked state and the player store are saved before any slot is redrawn.
        cue_underconsidirations.save();
        player_store.getObject().save();
        if (using_cue != cue_underconsidirations)
        {
            presenter.PrintCue(item_index_using_cue, using_cue, false, using_cue.hasUnupgradedUpgradableItem());
        }
        presenter.PrintCue(item_index_underconsidirations, cue_underconsidirations, true, cue_underconsidirations.hasUnupgradedUpgradableItem());
        ScGameMenu gameMenu = game_menu.GetComponent<ScGameMenu>();
        gameMenu.RefreshMainMenuCoin();
    }

    private void CancelCallback() {
    }

    private void OkCallbackForCoinBuy(){ 
        // Opens the coin store through the activator; the cue stays locked.
        store_activator.Invoke();
    }

    private void CancelCallbackForCoinBuy(){
    }

}
