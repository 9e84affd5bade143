/*
 * Animates a filled NGUI sprite as a radial timer. SetMode starts an appear, disappear or looping
 * ball-hit fill animation timed from Time.time, and Update advances it each frame. When no mode is
 * running, Update keeps a bouncing fill while hit is enabled and otherwise disables the component.
 * That stops further Update calls until SetMode, SetHitEn or SetRotationCtrl re-enables it.
 * prev_effect_mode is written only by Update, so it records the last mode that actually ran.
 */
using UnityEngine;

public class ScFillEffect : MonoBehaviour
{
	UIFilledSprite sprite;
	
	float effect_completion_time = 0.75f;
	float effect_start_time = 0.1f;
	
	E_EFFECT_MODE effect_mode;
	E_EFFECT_MODE prev_effect_mode;
	
	ScFillEffect script;
	
	bool rotation_en;
	bool hit_en;
	
	float rotation_en_time;
	float fill_dir = -1;
	
	void Start()
	{
		effect_mode = E_EFFECT_MODE.NONE;
		prev_effect_mode = E_EFFECT_MODE.NONE;
		
		sprite = gameObject.GetComponent<UIFilledSprite>();
		rotation_en = false;
	}
	
	public void Reset()
	{
		if( sprite != null )
			sprite.fillAmount = 1f;
			
		effect_mode = E_EFFECT_MODE.NONE;
		prev_effect_mode = E_EFFECT_MODE.NONE;
			
		rotation_en = false;
		hit_en = false;
	}
	
	public void ResetAndShowBallNotSelectedYet()
	{
		if( sprite != null )
			sprite.fillAmount = 0f;
			
		effect_mode = E_EFFECT_MODE.NONE;
		prev_effect_mode = E_EFFECT_MODE.NONE;
		
		rotation_en = false;
	}
	
	public void SetRotationCtrl( bool en )
	{
		rotation_en = en;
		
		if( en == true )
		{
			rotation_en_time = Time.time;
			ScriptEn( true );
		}
		else
		{
			ResetRotation();
		}
	}
	
	public void ScriptEn( bool en )
	{
		enabled = en;
	}
	
	public void ResetRotation()
	{
		rotation_en = false;
		
		if( sprite != null )
			sprite.transform.rotation = Quaternion.identity;
	}
	
	// ex. APPEAR, DISAPPEAR
	public void SetMode( E_EFFECT_MODE mode )
	{
		// prevent double appear, disappear
		if( prev_effect_mode == mode )
			return;
		
		// A repeat of the last mode that ran is dropped even after it has finished, for example a
		// second DISAPPEAR after one completed, until Reset clears prev_effect_mode.
		effect_mode = mode;
		effect_start_time = Time.time;
		
		if( mode == E_EFFECT_MODE.DISAPPEAR )
		{
			if( sprite != null )
				sprite.fillDirection = UIFilledSprite.FillDirection.Radial360;
			
			ScriptEn( true );
			
			ResetRotation();
		}
		else if( mode == E_EFFECT_MODE.BALL_HIT )
		{
			ScriptEn( true );
		}
		else if( mode == E_EFFECT_MODE.APPEAR )
		{
			
			if( sprite != null )
				sprite.fillDirection = UIFilledSprite.FillDirection.Radial360;
			
			ScriptEn( true );
			
			ResetRotation();
		}
		else if( mode == E_EFFECT_MODE.APPEAR_WHEN_UNSELECTED )
		{
			if( sprite != null )
				sprite.fillDirection = UIFilledSprite.FillDirection.Radial360;
			
			ScriptEn( true );
			
			ResetRotation();
		}
	}
	
	public void SetHitEn( bool en )
	{
		if( en == false )
		{
			if( hit_en == true )
			{
				// Turning hit off restores a full fill and a downward direction, so the next pulse
				// starts from 1.
				fill_dir = -1;
				sprite.fillAmount = 1f;
			}
		}
		else
		{
			ScriptEn( true );
		}
		
		hit_en = en;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( effect_mode == E_EFFECT_MODE.NONE )
		{
			if( rotation_en == true || hit_en == true )
			{
				if( hit_en == true )
				{
					float amount = sprite.fillAmount;
					
					// The step is scaled by fixedDeltaTime, not frame time, so it applies per
					// frame. With a fixed step of 0.02 it moves 0.05 per frame, about 20 frames
					// from full to empty, then reverses.
					amount += 2.5f * Time.fixedDeltaTime * fill_dir;
					
					if( amount >= 1f )
					{
						amount = 1f;
						fill_dir = -1;
					}
					else if( amount <= 0f )
					{
						amount = 0f;
						fill_dir = 1f;
					}
					
					sprite.fillAmount = amount;
				}
			}
			else
			{
				ScriptEn( false );
			}
		}
		else if( effect_mode == E_EFFECT_MODE.DISAPPEAR )
		{
			prev_effect_mode = E_EFFECT_MODE.DISAPPEAR;
			
			float total = Time.time - effect_start_time;
			
			if( total > effect_completion_time )
			{
				// Ending leaves the fill at 0 and the mode at NONE; the next Update then disables
				// the script unless rotation or hit is on.
				effect_mode = E_EFFECT_MODE.NONE;
				sprite.fillAmount = 0f;
			}
			else
			{
				// Fill falls linearly over 0.75 s: 0.3 s in gives 1 - 0.3/0.75 = 0.6.
				sprite.fillAmount = 1f - (total/effect_completion_time);
			}
		}
		else if( effect_mode == E_EFFECT_MODE.BALL_HIT )
		{
			prev_effect_mode = E_EFFECT_MODE.BALL_HIT;
			
			float total = Time.time - effect_start_time;
			
			if( total > effect_completion_time )
			{
				sprite.fillAmount = 1f;
				// Restarting the timer makes BALL_HIT loop every 0.75 s until another mode is set.
				effect_start_time = Time.time;
			}
			else
			{
				sprite.fillAmount = 1f - (total/effect_completion_time);
			}
		}
		else if( effect_mode == E_EFFECT_MODE.APPEAR )
		{
			prev_effect_mode = E_EFFECT_MODE.APPEAR;
			
			float total = Time.time - effect_start_time;
			
			if( total > effect_completion_time )
			{
				sprite.fillAmount = 1f;
				effect_mode = E_EFFECT_MODE.NONE;
			}
			else
			{
				sprite.fillAmount = total/effect_completion_time;
			}
		}
	}
}
