using UnityEngine;
using Xunit;

/// <summary>Scripts that no code attaches: each is put on an object in the menu level with the
/// start's add command, as a scene would hold it, and run through the start's loop.</summary>
public class SceneScriptTests
{
	static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual); }

	/// <summary>The IMGUI menu: a game type, two players, one game more; Play writes ScGameData and
	/// loads the game type's table (pool 1, carom 2), where a shot is played.</summary>
	[Theory]
	[InlineData("375 515", E_GAME_TYPE.GAME_TYPE_9_BALL, 1)]
	[InlineData("85 515", E_GAME_TYPE.GAME_TYPE_8_BALL, 1)]
	[InlineData("645 515", E_GAME_TYPE.GAME_TYPE_3_CUSHION, 2)]
	public void GuiMenuWritesGameDataAndLoadsTheTableOfItsGameType(string gameTypeButton, E_GAME_TYPE gameType, int level)
	{
		using (TestHost host = new TestHost())
		{
			// Taps at screen points (y from the bottom of the 960 x 640 screen): Single Player,
			// the game type, Next, Two Player, plus, Next.
			host.Run("run 5", "add GUI ScGUI gameData=@GameDataObject", "run 1", "tap 480 570", "tap " + gameTypeButton, "tap 855 70", "tap 355 515", "tap 150 290");
			Assert.Equal(0, Application.loadedLevel);
			host.Run("tap 855 70", "run 3s");
			ScGameData data = TestHost.Find<ScGameData>("GameDataObject");
			Assert.Equal(gameType, data.dataGameType);
			Assert.Equal(E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_OFFLINE, data.dataGamePlayerType);
			Assert.Equal(4, data.dataGameCount);
			Assert.Equal(level, Application.loadedLevel);
			RuleTests.Shot(host, "hit 0 1", "rail 1 0");
			Assert.Equal(1, (int)RuleTests.Play.getPlayerTurn());
			TestHost.NoExceptions();
		}
	}

	/// <summary>The input axes reach the character motor, turned by the object's rotation; a half
	/// push gives a quarter speed, and Jump is held.</summary>
	[Fact]
	public void FpsInputReachesMotor()
	{
		using (TestHost host = new TestHost())
		{
			host.Run("add Player FPSInputController");
			GameObject player = GameObject.Find("Player");
			player.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			host.Run("axis Vertical 0.5", "button Jump on", "run 2");
			CharacterMotor motor = player.GetComponent<CharacterMotor>();
			Near(new Vector3(0.25f, 0f, 0f), motor.inputMoveDirection);
			Assert.True(motor.inputJump);
			TestHost.NoExceptions();
		}
	}

	/// <summary>NGUI's inventory examples: items equipped on start, a random one on click, slots
	/// that pick up and put down, and a model attached at a point.</summary>
	[Fact]
	public void InventoryEquipsSwapsAndAttaches()
	{
		using (TestHost host = new TestHost())
		{
			host.Run("add Database InvDatabase items=slot:Weapon;minItemLevel:3;maxItemLevel:5;attachment:@Sword", "add Hero/Hand InvAttachmentPoint slot=Weapon");
			Transform hand = GameObject.Find("Hero/Hand").transform;
			hand.localPosition = new Vector3(1f, 2f, 0f);
			host.Run("add Hero EquipItems itemIDs=0,7", "run 1");
			InvBaseItem sword = TestHost.Find<InvDatabase>("Database").items[0];
			GameObject hero = GameObject.Find("Hero");
			InvEquipment equipment = hero.GetComponent<InvEquipment>();
			InvGameItem first = equipment.GetItem(InvBaseItem.Slot.Weapon);
			Assert.Same(sword, first.baseItem);
			Assert.InRange(first.itemLevel, 3, 5);
			Assert.Null(hero.GetComponent<EquipItems>());
			// The equipped item's model stands at the attachment point of its slot.
			Assert.Contains("children: Sword(Clone)\n", host.Run("show Hero/Hand"));
			Near(Vector3.zero, hand.GetChild(0).localPosition);

			host.Run("add BtnRandom EquipRandomItem equipment=@Hero", "click BtnRandom");
			InvGameItem second = equipment.GetItem(InvBaseItem.Slot.Weapon);
			Assert.NotSame(first, second);
			Assert.Same(sword, second.baseItem);

			// The stored item is picked up, put in the weapon slot, and the weapon goes to storage.
			host.Run("add Bag UIItemStorage", "add Bag/Slot0 UIStorageSlot storage=@Bag", "add Hero/WeaponSlot UIEquipmentSlot equipment=@Hero slot=Weapon");
			UIItemStorage storage = TestHost.Find<UIItemStorage>("Bag");
			InvGameItem stored = new InvGameItem(0, sword);
			storage.Replace(0, stored);
			host.Run("click Bag/Slot0", "click Hero/WeaponSlot", "click Bag/Slot0");
			Assert.Same(stored, equipment.GetItem(InvBaseItem.Slot.Weapon));
			Assert.Same(second, storage.GetItem(0));
			Assert.Equal(1, hand.childCount);
			// Taken off, the item leaves the attachment point empty.
			host.Run("click Hero/WeaponSlot");
			Assert.Equal(0, hand.childCount);
			TestHost.NoExceptions();
		}
	}

	/// <summary>The viewport camera takes the screen rectangle between its two markers, as seen by
	/// the main camera, and its size from the rectangle's height.</summary>
	[Fact]
	public void ViewportFitsMarkers()
	{
		using (TestHost host = new TestHost())
		{
			Camera main = Camera.main;
			main.orthographic = true;
			GameObject.Find("TopLeft").transform.position = new Vector3(-3.75f, 2.5f, 10f);
			GameObject.Find("BottomRight").transform.position = new Vector3(3.75f, -2.5f, 10f);
			host.Run("add MiniMap UIViewport topLeft=@TopLeft bottomRight=@BottomRight fullSize=4", "run 1");
			Camera cam = TestHost.Find<Camera>("MiniMap");
			Assert.Equal(new Rect(0.25f, 0.25f, 0.5f, 0.5f), cam.rect);
			Assert.Equal(2f, cam.orthographicSize);
			TestHost.NoExceptions();
		}
	}

	/// <summary>The text effects: random digits turn into the text one character at a time, the
	/// full text stays, and the reveal starts again 5 s after it ended.</summary>
	[Fact]
	public void TextEffectsRevealDigitByDigit()
	{
		using (TestHost host = new TestHost())
		{
			host.Run("add PanelFx/lbScore ScTextEffect label=@PanelFx/lbScore textFinal=1234 digitDuration=0.1", "run 1", "run 0.25s");
			UILabel label = TestHost.Find<UILabel>("PanelFx/lbScore");
			Assert.Matches("^12[0-9][0-9]$", label.text);
			host.Run("run 1s");
			Assert.Equal("1234", label.text);
			host.Run("run 4.5s");
			Assert.Matches("^[0-9]{4}$", label.text);
			Assert.NotEqual("1234", label.text);

			host.Run("add PanelFx/lbFloat UILabel text=+50", "add PanelFx/lbFloat ScFloatingTextEffect", "run 1", "run 0.1s");
			UILabel floating = TestHost.Find<UILabel>("PanelFx/lbFloat");
			Assert.Matches("^\n[0-9]\n[0-9]\n[0-9]$", floating.text);
			host.Run("run 0.3s");
			Assert.Matches("^\\+5\n[0-9]$", floating.text);
			host.Run("run 0.5s");
			Assert.Equal("+50", floating.text);
			host.Run("send PanelFx/lbFloat SetFinalText +75", "run 0.2s");
			Assert.Equal("+75", floating.text);
			TestHost.NoExceptions();
		}
	}

	/// <summary>The panel moves from where it stands to the target over the duration, and stops there.</summary>
	[Fact]
	public void PanelTransitionMovesOverDuration()
	{
		using (TestHost host = new TestHost())
		{
			host.Run("add PanelMove ScPanelTransitionEffect", "run 1", "send PanelMove Enable true false 100,0,0 1", "run 24");
			GameObject panel = GameObject.Find("PanelMove");
			Near(new Vector3(50f, 0f, 0f), panel.transform.localPosition);
			host.Run("run 1s");
			Near(new Vector3(100f, 0f, 0f), panel.transform.localPosition);
			panel.transform.localPosition = Vector3.zero;
			host.Run("run 1");
			Near(Vector3.zero, panel.transform.localPosition);
			TestHost.NoExceptions();
		}
	}

	/// <summary>The back key shows a loaded StartApp ad, else quits.</summary>
	[Fact]
	public void BackKeyShowsLoadedAdElseQuits()
	{
		using (TestHost host = new TestHost())
		{
			host.Run("add StartAppBack StartAppBackPlugin", "run 1", "raise StartApp.StartAppWrapper.RaiseReceiveAd", "key Escape", "run 1");
			Assert.False(Application.quitRequested);
			host.Run("key Escape", "run 1");
			Assert.True(Application.quitRequested);
			TestHost.NoExceptions();
		}
	}

	/// <summary>On the game center object: the event listener stays, a second tagged copy loses it;
	/// the StartApp ad caches, shows, and shows no more once ads are removed.</summary>
	[Fact]
	public void GameCenterListenerAndStartAppAd()
	{
		using (TestHost host = new TestHost())
		{
			GameObject center = GameObject.Find("GameCenter");
			host.Run("add GameCenter ScGameCenterEventListnerMP", "add GameCenter ScAdStartApp");
			ScAdStartApp ad = center.GetComponent<ScAdStartApp>();
			GameObject copy = new GameObject("GameCenterCopy") { tag = "TagGameCenter" };
			copy.AddComponent<ScGameCenterEventListnerMP>();
			host.Run("run 1");
			Assert.NotNull(center.GetComponent<ScGameCenterEventListnerMP>());
			Assert.Null(copy.GetComponent<ScGameCenterEventListnerMP>());
			Assert.NotNull(copy);

			Assert.False(ad.HasCashed());
			host.Run("raise StartApp.StartAppWrapper.RaiseReceiveAd");
			Assert.True(ad.HasCashed());
			host.Run("send GameCenter ShowInterstitial");
			Assert.True(ad.GetShowAdRequested());
			Assert.False(ad.HasCashed());
			host.Run("raise StartApp.StartAppWrapper.RaiseAdDisplayed");
			Assert.False(ad.GetShowAdRequested());

			host.Run("raise StartApp.StartAppWrapper.RaiseReceiveAd");
			center.GetComponent<ScPlayerStore>().getObject().setAdRemoved();
			host.Run("send GameCenter ShowInterstitial");
			Assert.False(ad.GetShowAdRequested());
			Assert.True(ad.HasCashed());
			TestHost.NoExceptions();
		}
	}

	/// <summary>The searchable store finds an item by its store id and sets its value; an unknown id changes nothing.</summary>
	[Fact]
	public void SearchableStoreSetsValueById()
	{
		CSearchableItemStore store = new CSearchableItemStore();
		store.InitItems(2);
		store.items[0].Set("board_a");
		store.items[1].Set("board_b");
		store.SetItemValue("board_b", 7);
		store.SetItemValue("board_c", 9);
		Assert.Equal(7, store.Find("board_b").val);
		Assert.Equal(0, store.items[0].val);
		Assert.Null(store.Find("board_c"));
	}
}
