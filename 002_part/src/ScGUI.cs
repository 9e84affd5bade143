/*
 * Draws an immediate-mode menu whose screen is chosen by guiState: play mode, then game type, then
 * player type and game count. Each OnGUI pass draws the current screen's buttons, and a click may
 * change a selection field or guiState, so the next pass shows the new screen. Play on the
 * player-type screen copies the choices into the ScGameData component on gameData, which Awake
 * keeps alive across scene loads, and then loads a table scene.
 */
using UnityEngine;

/// <summary>
/// Menu screens; OnGUI draws only the one held in guiState.
/// </summary>
public enum GUI_STATE{STATE_SELECT_PLAY_MODE, STATE_SELECT_GAME_TYPE, STATE_SELECT_PLAYER_TYPE, STATE_SELECT_GAME_INFO};

[System.Serializable]
public class ScGUI : MonoBehaviour {

	// The Game Manager must read this data
	private E_GAME_PLAYER_TYPE gamePlayerType;
	private E_GAME_TYPE gameType;
	/// <summary>
	/// Start sets this to 3 again; the player-type screen keeps it within 1 to 1000.
	/// </summary>
	private int gameCount = 3;
	/// <summary>
	/// Must carry an ScGameData component, because updateGameData reads it by type name.
	/// </summary>
	public GameObject gameData;
	
	// Texture
	public Texture btnTexture9Ball;
	public Texture btnTexture8Ball;
	public Texture btnTexture3Cushion;
	public Texture btnTextureCheck;
	public Texture btnTexturePlay;
	public Texture btnTextureBackIcon;
	public Texture btnTextureBackGround;
	public Texture btnTextureMinusIcon;
	public Texture btnTexturePlusIcon;
	public Texture btnTexturePracticeIcon;
	public Texture btnTextureTwoPlayerIcon;
	public Texture btnTextureAIIcon;

	
	/// <summary>
	/// The menu opens on the play-mode screen, and OnGUI moves forward or back by assigning this.
	/// </summary>
	private GUI_STATE guiState = GUI_STATE.STATE_SELECT_PLAY_MODE;

	// Use this for initialization
	void Awake ()
	{
		// Marks the data object to survive scene loads, so the values written by updateGameData
		// reach the loaded table scene.
		DontDestroyOnLoad(gameData);	
	}
	
	// Use this for initialization
	void Start ()
	{
		// Store default values of the game
		gamePlayerType = E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI;
		// With these defaults, the check marks first show 8 Ball and Play with AI, and the count
		// shows 3.
		gameType = E_GAME_TYPE.GAME_TYPE_8_BALL;
		gameCount = 3;
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// Copies the three selections into ScGameData and sets the club to CLUB_IND_LONDON; it is
	/// called only from the Play button, just before the level loads.
	/// </summary>
	void updateGameData()
	{
		// If gameData has no ScGameData, the lookup yields null and the next call throws.
		ScGameData script = (ScGameData)gameData.GetComponent("ScGameData");
		script.setGamePlayerType(gamePlayerType);
		script.setGameType(gameType);
		script.setGameCount(gameCount);
		script.dataClub = E_CLUB_IND.CLUB_IND_LONDON;
	}

	/// <summary>
	/// Unity can call this several times per frame for layout and repaint events, but GUI.Button
	/// returns true only on the click event, so each click changes state once.
	/// </summary>
	void OnGUI()
	{
		GUIStyle buttonStyle = new GUIStyle();

		int buttonWidth = 0;
		int buttonHeight = 0;
		int margin = 0;

		// Next and Back are anchored to the bottom-right corner: on an 800x600 screen, Next spans
		// x 645-745 and Back spans x 475-575, both at y 480-580.
		Rect iconRectNext = new Rect(Screen.width - 155 , Screen.height - 120, 100 , 100 );

		Rect iconRectBack = new Rect(Screen.width - 325 , Screen.height - 120, 100 , 100 );
	

		buttonStyle.fontSize = 16;

		if( guiState == GUI_STATE.STATE_SELECT_PLAY_MODE )
		{
			buttonWidth = 300;
			buttonHeight = 100;
			margin = 50;
			
			// The three buttons are centred by subtracting half of the 300 width and stacked at y
			// 20, 170 and 320, from height 100 plus a margin of 50.
			if( GUI.Button( new Rect(Screen.width/2 - buttonWidth/2 , 20 , buttonWidth , buttonHeight) , "Single Player" ) )
			{
				guiState = GUI_STATE.STATE_SELECT_GAME_TYPE;
			}
			
			
			if( GUI.Button( new Rect( Screen.width/2 - buttonWidth/2 , margin + 20 + buttonHeight , buttonWidth, buttonHeight) , "Online Play" ) )
			{

			}
			
			if( GUI.Button( new Rect( Screen.width/2 - buttonWidth/2 , margin + margin + 20 + buttonHeight + buttonHeight, buttonWidth, buttonHeight) , "Settings" ) )
			{
				
			}
		}
		else if( guiState == GUI_STATE.STATE_SELECT_GAME_TYPE )
		{

			// Each label shares its icon's x and y but is 70 wider. icon3HeadRect holds the 8 Ball
			// button and icon15HeadRect holds the 3 Cushion button.
			Rect icon3HeadRect = new Rect(10 , 50, 150 , 150 );
			Rect label3HeadRect = new Rect(10, 50, 220 , 150 );
			Rect icon9HeadRect = new Rect(300 , 50, 150 , 150 );
			Rect label9HeadRect = new Rect(300, 50, 220 , 150 );
			Rect icon15HeadRect = new Rect(570 , 50, 150 , 150 );
			Rect label15HeadRect = new Rect(570, 50, 220 , 150 );

			buttonStyle.fixedHeight = 0;
			buttonStyle.fixedWidth = 0;

			// A click only selects the type; the screen changes only through the Play button.
			if( GUI.Button( icon9HeadRect, btnTexture9Ball ) )
			{
				gameType = E_GAME_TYPE.GAME_TYPE_9_BALL;
			} 
			GUI.Label( label9HeadRect,"9 Ball");

			if( GUI.Button( icon3HeadRect, btnTexture8Ball ) )
			{
				gameType = E_GAME_TYPE.GAME_TYPE_8_BALL;
			} 
			GUI.Label( label3HeadRect,"8 Ball");


			if( GUI.Button( icon15HeadRect, btnTexture3Cushion ) )
			{
				gameType = E_GAME_TYPE.GAME_TYPE_3_CUSHION;
			} 
			GUI.Label( label15HeadRect,"3 Cushion");

			
			// The check texture is drawn after the buttons, so it lies on top of the selected
			// icon.
			if( gameType == E_GAME_TYPE.GAME_TYPE_9_BALL )
				GUI.Label( icon9HeadRect , btnTextureCheck );
			else if( gameType == E_GAME_TYPE.GAME_TYPE_8_BALL )
				GUI.Label( icon3HeadRect , btnTextureCheck );
			else if( gameType == E_GAME_TYPE.GAME_TYPE_3_CUSHION )
				GUI.Label( icon15HeadRect , btnTextureCheck );
			

			// All three known types move to the player-type screen; any other gameType leaves the
			// screen unchanged.
			if( GUI.Button( iconRectNext , btnTexturePlay ) )
			{
				if( gameType == E_GAME_TYPE.GAME_TYPE_9_BALL )
					guiState = GUI_STATE.STATE_SELECT_PLAYER_TYPE;
				else if( gameType == E_GAME_TYPE.GAME_TYPE_8_BALL )
					guiState = GUI_STATE.STATE_SELECT_PLAYER_TYPE;
				else if( gameType == E_GAME_TYPE.GAME_TYPE_3_CUSHION )
					guiState = GUI_STATE.STATE_SELECT_PLAYER_TYPE;
			}


			if( GUI.Button( iconRectBack , btnTextureBackIcon ) )
			{
				guiState = GUI_STATE.STATE_SELECT_PLAY_MODE;
			}
	

		}
		else if( guiState == GUI_STATE.STATE_SELECT_PLAYER_TYPE )
		{
			// Labels sit at y 30, 20 pixels above their icons.
			Rect icon1HeadRect = new Rect(100 , 50, 150 , 150 );
			Rect label1HeadRect = new Rect(100, 30, 100 , 150 );
			Rect icon2HeadRect = new Rect(280 , 50, 150 , 150 );
			Rect label2HeadRect = new Rect(280, 30, 150 , 150 );
			Rect icon3HeadRect = new Rect(460 , 50, 150 , 150 );
			Rect label3HeadRect = new Rect(460, 30, 150 , 150 );
			Rect icon4HeadRect = new Rect(640 , 50, 150 , 150 );
			Rect label4HeadRect = new Rect(640, 30, 150 , 150 );
			Rect iconSubGamesPlusRect = new Rect(100, 300, 100 , 100 );
			Rect iconSubGamesMinusRect = new Rect(330, 300, 100 , 100 );
			Rect labelSubGames = new Rect(215, 350, 100 , 30 );


			// Sets white text, then writes the colour back with alpha forced to 1.
			buttonStyle.normal.textColor = Color.white;
			Color color = buttonStyle.normal.textColor;
			color.a = 1;
			buttonStyle.normal.textColor = color;


			
			if( GUI.Button( icon1HeadRect , btnTexturePracticeIcon ) )
			{
				gamePlayerType = E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER;
			}
			GUI.Label( label1HeadRect," Practice",buttonStyle);

			if( GUI.Button( icon2HeadRect , btnTextureTwoPlayerIcon ) )
			{
				gamePlayerType = E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_OFFLINE;
			}
			GUI.Label( label2HeadRect," Two Player",buttonStyle);

			if( GUI.Button( icon3HeadRect , btnTextureAIIcon ) )
			{
				gamePlayerType = E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI;
			}
			GUI.Label( label3HeadRect," Play with AI",buttonStyle);

			// AI To AI reuses the AI icon, so only its label tells it apart from Play with AI.
			if( GUI.Button( icon4HeadRect , btnTextureAIIcon ) )
			{
				gamePlayerType = E_GAME_PLAYER_TYPE.PLAYER_TYPE_AI_TO_AI;
			}
			GUI.Label( label4HeadRect," AI To AI",buttonStyle);

			// Each check mark is drawn over the icon of the current player type.
			if( gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER )
				GUI.Label( icon1HeadRect , btnTextureCheck );

			if( gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_OFFLINE )
				GUI.Label( icon2HeadRect , btnTextureCheck );

			if( gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI )
				GUI.Label( icon3HeadRect , btnTextureCheck );

			if( gamePlayerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_AI_TO_AI )
				GUI.Label( icon4HeadRect , btnTextureCheck );

			// The string is built before the plus and minus buttons, so after a click the new
			// count shows on the next pass.
			string labelGame = "Game Count: " + gameCount;

			// Plus is at x 100 and minus at x 330, with the count label at x 215 between them.
			if( GUI.Button( iconSubGamesPlusRect , btnTexturePlusIcon ) )
			{
				gameCount++;
				// Clamped: at 1000 a plus click stays 1000, and at 1 a minus click stays 1.
				if( gameCount > 1000 )
					gameCount = 1000;
			}
			GUI.Label( labelSubGames , labelGame );

			if( GUI.Button( iconSubGamesMinusRect , btnTextureMinusIcon ) )
			{
				gameCount--;
				if( gameCount < 1 )
					gameCount = 1;
			}


			// Pool games play on the table scene at build index 1 and carom on index 2; index 0
			// holds this menu.
			if( GUI.Button( iconRectNext , btnTexturePlay ) )
			{
				// Send gameType & gamePlayerType to GameManager
				updateGameData();
				// Load the selected map after update game data
				if( gameType == E_GAME_TYPE.GAME_TYPE_9_BALL )
					Application.LoadLevel(1);
				else if( gameType == E_GAME_TYPE.GAME_TYPE_8_BALL )
					Application.LoadLevel(1);
				else if( gameType == E_GAME_TYPE.GAME_TYPE_3_CUSHION )
					Application.LoadLevel(2);
			}


			// Going back keeps the chosen player type and count for when the player returns.
			if( GUI.Button( iconRectBack , btnTextureBackIcon ) )
			{
				guiState = GUI_STATE.STATE_SELECT_GAME_TYPE;
			}

		}
		else if( guiState == GUI_STATE.STATE_SELECT_GAME_INFO )
		{

		}

	}

}
