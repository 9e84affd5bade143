/*
 * A persistent component that owns the player's progression objects and spends the coins kept in
 * ScPlayerStore. Start builds the XP, club, game-type and cue objects, passing the saved-data
 * reset flag to the XP and game-type stores. It initializes the cue handler without a store
 * callback, which SetQuestionBox later supplies. Before each coin check or spend, the balance is
 * read again from the main player's slot in ScPlayerStore, and each spend writes the new balance
 * back. TotalCoin is only a cached copy.
 */
using UnityEngine;

public class ScAchivement : Prime31.MonoBehaviourGUI
{
    public ScClubStore ClubStore;
    public int TotalCoin;
    public ScXPStore XpStore;
    public int Level;
    public ScPlayerStore PlayerStore;
    public ScGameTypeStore GameTypeStore;
    public ScPopulateCueList CuePresenter;
    public CCueEventHandler CueEventHandler;
    public ScQuestionBox QuestionBox;
    public GameObject GameMenu;

    public void SetGameMenuObject(GameObject obj)
    {
        GameMenu = obj;
    }

    void OnDestroy()
    {
    }
    // Use this for initialization
    void Awake()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("TagGameCenter");
        if (objs.Length > 1)
        {
            Debug.Log("Auto object destruction, " + "Game MP Achivement");
            Destroy(this);
            return;
        }
        DontDestroyOnLoad(this);
    }
    void Start()
    {
        Level = 1;
        // This default is replaced by the stored balance at the end of Start.
        TotalCoin = 1000;
        PlayerStore = (ScPlayerStore)GameObject.Find("GameCenter").GetComponent("ScPlayerStore");
        XpStore = new ScXPStore(PlayerStore.getObject().isResetAllSavedData());
        ClubStore = new ScClubStore();
        GameTypeStore = new ScGameTypeStore(PlayerStore.getObject().isResetAllSavedData());
        CuePresenter = new ScPopulateCueList();
        CueEventHandler = new CCueEventHandler();
        // The null store-activator callback is replaced when SetQuestionBox calls Init again.
        // SetQuestionBox needs Start to have run, because it uses CueEventHandler.
        CueEventHandler.Init(CuePresenter, PlayerStore, QuestionBox, null, GameMenu);

        // The club state is checked against the main player's current level.
        ClubStore.CheckClubState(PlayerStore.getObject().getLevel((int)E_PLAYER_IND.PLAYER_IND_MAIN));
        TotalCoin = PlayerStore.getObject().getCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN);
        Debug.Log("TotalCoin: " + TotalCoin);
    }

    public void SetQuestionBox(ScQuestionBox box, StoreActivator store_activator_callback)
    {
        QuestionBox = box;
        CueEventHandler.Init(CuePresenter, PlayerStore, QuestionBox, store_activator_callback, GameMenu);
    }

    public ScClubStore GetClubStore()
    {
        return ClubStore;
    }

    public ScXPStore GetXpStore()
    {
        return XpStore;
    }

    public void SaveData() { }

    public void LoadFromSavedData() { }

    public void LoadFromGameCenter()
    {

    }

    public void UpdateClubData()
    {
    }

    public bool ConsumeCoinForAchvUpdate(int ind, ref int requred_coin)
    {
        bool IsCompleted;
        IsCompleted = false;
        // An achievement that is already complete returns true without spending, and requred_coin
        // is left unchanged.
        int NeedMultiplier = XpStore.GetNextMultiplier(ind, ref IsCompleted);
        if (IsCompleted)
        {
            return true;
        }


        TotalCoin = GetTotalCoin();
        int RequiredCoin = XpStore.GetRequiredCoinForNextMultiplier(ind);
        // With 800 coins and 500 required, the multiplier is acquired, 300 is stored and
        // requred_coin is set to 0. With 300 coins, the method returns false and requred_coin is
        // 200.
        if (TotalCoin >= RequiredCoin)
        {
            XpStore.AcquireForNextMultiplier(ind);
            TotalCoin -= RequiredCoin;
            PlayerStore.getObject().setCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN, TotalCoin);
            requred_coin = 0;
            return true;
        }
        else
        {
            requred_coin = RequiredCoin - TotalCoin;
            return false;
        }

    }

    public string GetAchvText(int ind)
    {
        bool IsCompleted = false;
        int RequiredCoin = XpStore.GetRequiredCoinForNextMultiplier(ind);
        int required_multiplier = XpStore.GetNextMultiplier(ind, ref IsCompleted);
        // A completed achievement shows only the localized completed text. Otherwise it shows the
        // multiplier and its coin price, such as "2x XP: 500" followed by the localized coin word.
        if (IsCompleted)
            return Localization.instance.Get("key_completed");

        return required_multiplier + "x XP: " + RequiredCoin + " " + Localization.instance.Get("key_coins");
    }

    public int GetLastAcquiredMultiplierInd(int ind)
    {
        return XpStore.GetCurrentMultiplierInd(ind);
    }

    public int GetTotalCoin()
    {
        TotalCoin = PlayerStore.getObject().getCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN);
        return TotalCoin;
    }

    public int GetLocalPlayerScore()
    {
        return 0;
    }

    public int GetScore(int ind)
    {
        return 0;
    }

    public void SetScore(int ind)
    {
       
    }

    public ScGameTypeStore GetGameTypeStore()
    {
        return GameTypeStore;
    }

    public void ConsumePracticeModeCoin()
    {
        int total_coin = GetTotalCoin();
        // There is a fixed 10-coin charge with no balance check here; IsPracticeModeAccessible
        // uses the same 10-coin limit. The final GetTotalCoin refreshes the cached TotalCoin.
        PlayerStore.getObject().setCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN, total_coin - 10);
        GetTotalCoin();
    }
    public void ConsumeCarrerModeCoin(int coin)
    {
        // Subtracts the given cost from the stored balance directly, then refreshes TotalCoin.
        PlayerStore.getObject().setCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN, PlayerStore.getObject().getCoin((int)E_PLAYER_IND.PLAYER_IND_MAIN) - coin);
        GetTotalCoin();
    }

    public bool IsPracticeModeAccessible()
    {
        TotalCoin = GetTotalCoin();
        if (TotalCoin < 10)
            return false;
        else
            return true;
    }

    public bool IsClubAccessable(int ind)
    {
        TotalCoin = GetTotalCoin();
        // A locked club is refused whatever the balance. Otherwise the fee may equal the balance:
        // a fee of 500 with 500 coins is accessible.
        if (ClubStore.Clubs[ind].IsLocked)
            return false;
        if (TotalCoin >= ClubStore.Clubs[ind].EntranceFee)
            return true;
        else
            return false;
    }

    public int GetMostValubleAccesableClub()
    {
        int n = ClubStore.ClubCount;
        // Returns 6 when no club is accessible.
        int ind_found = 6;
        // Every club is checked and the last accessible index wins, so the result is the highest
        // accessible index.
        for (int i = 0; i < n; i++)
        {
            if (IsClubAccessable(i))
            {
                ind_found = i;
            }
        }

        return ind_found;
    }

    public ScPopulateCueList GetCuePresenter()
    {
        return CuePresenter;
    }

    public CCueEventHandler GetCueEventHandler()
    {
        return CueEventHandler;
    }
}
