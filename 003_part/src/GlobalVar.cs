/*
 * Process-wide static slots for one shared player store, pool-game logic script, live-services
 * object and game-center data object; each property is a plain get/set with no initialization, so
 * each reads null until some caller assigns it.
 */
using UnityEngine;

public static class GlobalVar
{
	private static ScGameLogicPoolGames _gameScript = null;
	private static CLiveUserPlayServicesBase _gameCenter;
	private static ScGameCenterDataObject _gameCenterDataObj;
	private static ScPlayerStore _playerStore;
	
	public static ScPlayerStore PlayerStore
	{
		get
		{
			return _playerStore;
		}
		
		set
		{
			_playerStore = value;
		}
	}

	public static ScGameLogicPoolGames GameScript
	{
		get
		{
			return _gameScript;
		}
		
		set
		{
			_gameScript = value;
		}
	}
	
	public static CLiveUserPlayServicesBase GameCenter
	{
		get
		{
			return _gameCenter;
		}
		
		set
		{
			_gameCenter = value;
		}
	}

	public static ScGameCenterDataObject GameCenterDataObj
	{
		get
		{
			return _gameCenterDataObj;
		}
		
		set
		{
			_gameCenterDataObj = value;
		}
	}
}
