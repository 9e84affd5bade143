/*
 * Tracks on/off states for up to 200 keys, each identified by the character code of its string's
 * first character, so "a" and "abc" share one slot.
 */
using UnityEngine;

//--------------------------------------------CKey: Key Class -------------
[System.Serializable]
public class CKey{
	public bool keyState;
	
	public CKey()
	{
		keyState = false;
		
	}
}

//--------------------------------------------CKeyboard: Keyboard Class containing key instances----
[System.Serializable]
public class CKeyboard{
	
	public CKey[] keys;
	
	public CKeyboard()
	{

	}
	
	public virtual void initKeyboard()
	{
		Debug.Log("Keyboar Initttttttttttttt");
		// initKeyboard must run before any other call, and only codes 0-199 are usable.
		keys = new CKey[200];
		for(int i = 0 ; i< 200; i++)
			keys[i] = new CKey();
	}
	
	public virtual bool toggleKey( string key )
	{
		int ch =key[0];
		keys[ch].keyState = !keys[ch].keyState;
		return keys[ch].keyState;
	}
	
	public virtual bool getKeyState( string key )
	{
		int ch =key[0];
		return keys[ch].keyState;
	}
	
	public virtual bool resetKeyState(string key)
	{
		int ch =key[0];
		keys[ch].keyState = false;
		return false;
	}
}
