/*
 * Plays the pool table's sound effects through one shared AudioSource, with maxSoundLevel as the
 * ceiling for every volume. Callers first hand in the clips through the setters and then call the
 * event methods as things happen in the game. Each event method sets the source's volume and then
 * calls PlayOneShot, so the volume set by the latest event replaces the one before.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CSoundManag
{
  public CSoundManag(AudioSource audioSource, float globalSoundVolume)
  {
    audiSrc = audioSource;
    maxSoundLevel = globalSoundVolume;
  }

  public virtual void setAudioClipBallToBallHit(AudioClip audio)
  {
    audioBallToBallHit = audio;
  }

  public virtual void setAudioClipCueHit(AudioClip audio)
  {
    audioCueHit = audio;
  }

  public virtual void setAudioClipBallDropPacket(AudioClip audio)
  {
    audioBallDropPacket = audio;
  }

  public virtual void setAudioClipBallRailHit(AudioClip audio)
  {
    audioRailHit = audio;
  }

  public virtual void setAudioClipRackem(AudioClip audio)
  {
    audioRackem = audio;
  }

  public virtual void setAudioBackground(AudioClip audio)
  {
    audioBackground = audio;
  }

  public virtual void setAudioEffect(AudioClip audio)
  {
    audioEffect = audio;
  }

  public virtual void onBallToBallHit(Collision theCollision)
  {
    // Mathf.Lerp clamps its fraction to 0..1, so a relative speed of 10 or more gives the full
    // maxSoundLevel, while a speed of 5 (squared, 25) gives a quarter of it.
    float volume = Mathf.Lerp(0, maxSoundLevel, theCollision.relativeVelocity.sqrMagnitude / 100);
    audiSrc.volume = volume;
    audiSrc.PlayOneShot(audioBallToBallHit);
  }

  public virtual void onBallToRailHit(Collision theCollision)
  {
    float volume = Mathf.Lerp(0, maxSoundLevel, theCollision.relativeVelocity.sqrMagnitude / 100);
    // Rail hits use the same speed scaling as ball hits but play at three quarters of that
    // loudness.
    audiSrc.volume = volume * 0.75f;
    audiSrc.PlayOneShot(audioRailHit);
  }

  public virtual void onBallDropPacket(Collision theCollision)
  {
    // The pocket sound ignores the collision and plays at 0.1, or at maxSoundLevel if that is
    // lower.
    if (maxSoundLevel >= 0.1f)
    {
      audiSrc.volume = 0.1f;
    }
    else
    {
      audiSrc.volume = maxSoundLevel;
    }
    audiSrc.PlayOneShot(audioBallDropPacket);
  }

  public virtual void onCueHitBall(float powerR)
  {
    float volume = Mathf.Lerp(0, maxSoundLevel, powerR);
    // Squaring makes soft shots much quieter: with maxSoundLevel 1, powerR 0.5 gives a volume of
    // 0.25.
    audiSrc.volume = volume * volume;
    audiSrc.PlayOneShot(audioCueHit);
  }

  public virtual void onRackem()
  {
    audiSrc.volume = maxSoundLevel;
    audiSrc.PlayOneShot(audioRackem);
  }

  public virtual void setVolume(float val)
  {
    maxSoundLevel = val;
    // The source's volume is set here as well, so the change is heard before the next event sets
    // it again.
    audiSrc.volume = val;
  }

  private AudioSource audiSrc;
 
  private float maxSoundLevel; // parameter which sets maximum sound and all
  
  private AudioClip audioBallToBallHit; // ball to ball impact
  private AudioClip audioCueHit; // cue hit a ball
  private AudioClip audioBallDropPacket; // ball droped in packet 
  private AudioClip audioRailHit; // ball to rail hit
  private AudioClip audioRackem; // scrath -> run menu / custom level glamour!
  // menu level
  private AudioClip audioBackground;
  // dynamic level
  private AudioClip audioEffect;
};
