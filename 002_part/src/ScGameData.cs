using UnityEngine;

/// <summary>
/// Settings chosen in the menu and read by the table scene; survives scene loads and is filled
/// through the setters.
/// </summary>
[System.Serializable]
public class ScGameData : MonoBehaviour
{
	//! Singleplayer / Multiplayer game
	public E_GAME_PLAYER_TYPE dataGamePlayerType;
	//! 8 Ball, 9 Ball or 3 Cussion
	public E_GAME_TYPE dataGameType;
	//! The sub game count. After this amount a new game will start. E.g. after selecting 9 Ball, you play 3 9 ball games.
	public int dataGameCount = 3;
	//! The game will end if the minimum cushion count or the carom point count has reached after 1 Game.
	public int dataCaromPointCountPerGame = 10;
	//! AI skill setting
	public E_GAME_AI_SKILL[] dataGameAiSkill;
	//! If enabled, then the first player will select automatically
	public bool dataGameRandomizeFirstPlayer = true;
	//! Avatar 1 & Avatar 2 im AvatarArray
	public int[] dataSelectedAvatars;
	//! Player names
	public string[] dataSelectedPlayerNames;
	//! Licence of the Game
	//! Free, Casual, Profi
	public E_LICENCE dataLicence;
	//! Club of the game
	public E_CLUB_IND dataClub;
	//! Duration of the Shoot 15, 30, 60 seconds
	public E_SHOT_DURATION dataShotDuration;
	//! The Trajectory (3 Cushion) & The Prediction (9 Ball) line
	public bool dataGuideLinesEn;
	/// <summary>
	/// Defaults to false in Awake.
	/// </summary>
	public bool dataLocalMpGame;

	// Use this for initialization
	void Awake ()
	{
		// The DataScript should persis over scenes

		dataSelectedAvatars = new int[2];
		// All pair arrays hold exactly two slots, one per player; their setters copy indices 0 and
		// 1 and need inputs of at least that length.
		dataSelectedPlayerNames = new string[2];
		dataGameAiSkill = new E_GAME_AI_SKILL[2];

		dataSelectedPlayerNames[0] = string.Empty;
		dataSelectedPlayerNames[1] = string.Empty;

		dataClub = E_CLUB_IND.CLUB_IND_VIRTUAL;
		dataLocalMpGame = false;

		// Keeps this object across scene loads, which the menu also requests for the same object.
		DontDestroyOnLoad(this);	
	}

	public void setGamePlayerType(E_GAME_PLAYER_TYPE type)
	{
		dataGamePlayerType = type;
	}

	public void setGameType(E_GAME_TYPE type)
	{
		dataGameType = type;
	}

	public void setGameCount(int cnt)
	{
		dataGameCount = cnt;
	}
	
	public void setCaromPointPerGame(int point)
	{
		dataCaromPointCountPerGame = point;
	}
	
	public void setGameAiSkill(E_GAME_AI_SKILL[] skill)
	{
		dataGameAiSkill[0] = skill[0];
		dataGameAiSkill[1] = skill[1];
	}

	public void setFirstPlayerRadomize(bool randomized)
	{
		dataGameRandomizeFirstPlayer = randomized;
	}

	public void setSelectedAvatars(int[] avatars)
	{
		dataSelectedAvatars[0] = avatars[0];
		dataSelectedAvatars[1] = avatars[1];
	}

	public void setPlayerNames(string[] names)
	{
		dataSelectedPlayerNames[0] = names[0];
		dataSelectedPlayerNames[1] = names[1];
	}

	public void setLicence(E_LICENCE lic)
	{
		dataLicence = lic;
	}

	public void setShotDuration(E_SHOT_DURATION dur){
		dataShotDuration = dur;
	}

	public void setGuideLinesEn(bool en){
		dataGuideLinesEn = en;
	}

	public void setLocalMpGame(bool en){
		dataLocalMpGame = en;
	}

	public E_GAME_PLAYER_TYPE getGamePlayerType()
	{
		return dataGamePlayerType;
	}

	public E_GAME_TYPE getGameType()
	{
		return dataGameType;
	}

	public bool isPoolType(){
		// Pool game types return true; every other type, including three-cushion, returns false.
		switch(dataGameType){
		case E_GAME_TYPE.GAME_TYPE_9_BALL:
		case E_GAME_TYPE.GAME_TYPE_8_BALL:
		case E_GAME_TYPE.GAME_TYPE_8_BALL_UK:
		case E_GAME_TYPE.GAME_TYPE_10_BALL:
			return true;
		default : return false;
		}
	}

	public int getGameCount()
	{
		return dataGameCount;
	}

	public int getCaromPointPerGame()
	{
		return dataCaromPointCountPerGame;
	}

	public E_GAME_AI_SKILL[] getGameAiSkill()
	{
		// Returns the internal array itself, so a caller writing into it changes the stored
		// skills.
		return dataGameAiSkill;
	}

	public bool getFirstPlayerRadomize()
	{
		return dataGameRandomizeFirstPlayer;
	}

	/// <summary>
	/// Fills the caller's array rather than returning one; it must have at least two slots.
	/// </summary>
	public void getSelectedAvatars(int[] avatars)
	{
		avatars[0] = dataSelectedAvatars[0];
		avatars[1] = dataSelectedAvatars[1];
	}

	public string[] getPlayerNames()
	{
		// Returns the internal array itself, so a caller writing into it changes the stored names.
		return dataSelectedPlayerNames;
	}

	public E_LICENCE getLicence()
	{
		return dataLicence;
	}

	public E_CLUB_IND getClubInd()
	{
		return dataClub;
	}

	public E_SHOT_DURATION getShotDuration(){
		return dataShotDuration;
	}

	public bool getGuideLinesEn(){
		return dataGuideLinesEn;
	}

	public bool getLocalMpGame(){
		return dataLocalMpGame;
	}

	// DEBUG
	public void printGameData()
	{
		Debug.Log("Printing Game Data...");
		Debug.Log( dataGamePlayerType );
		Debug.Log( dataGameType );
		Debug.Log( dataGameCount );
		Debug.Log( dataGameAiSkill );
	}
}
