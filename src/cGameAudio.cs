/*
 * Plays the game's background music and sound effects through audio sources on one prefab instance
 * loaded from Resources, whose rAudio component holds every clip. Open must run before any other
 * call, since it creates that instance and fetches the preferences object, whose Music and Sfx
 * flags are read on each play. One-shot effects share a single source so they can overlap, while
 * looping effects each get their own added source, tracked by enum value. Music fades and timed
 * repeats run as coroutines whose handles are kept so that a later call can stop them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class kAudio
{
    /// <summary>
    /// Sound ids used by PlaySFX and the loop methods; the explicit int values serve as dictionary
    /// keys for looping sources, and None has no clip, so playing it does nothing.
    /// </summary>
    public enum SFX
    {
        None                        = 0,
        ButtonPressSfx              = 1,
        BackButtonSfx               = 2,
        BuyWithCoinsSfx             = 3,
        BuyWithGemsSfx              = 4,
        CheckMateWinSfx             = 5,
        CheckMateLossSfx            = 6,
        CheckSfx                    = 7,
        CoinsSfx                    = 8,
        GameDrawSfx                 = 9,
        IllegalMoveSfx              = 10,
        LevelUpSfx                  = 11,
        LoadingStartSfx             = 12,
        SetRechargeSfx              = 13,
        MatchFoundSfx               = 14,
        SwashSfx                    = 15,
        RoomSelectSfx               = 16,
        PieceCaptureSfx             = 17,
        QueenCaptureSfx             = 18,
        RookCaptureSfx              = 19,
        OpeningSfx                  = 20,
        PieceMoveSfx                = 21,
        PointsCountSfx              = 22,
        PointsCountMinSfx           = 23,
        PointsCountSingleSfx        = 24,
        PremiumSetPurchaseSfx       = 25,
        RegularSetPurchaseSfx       = 26,
        TickSfx                     = 27,
        TingSfx                     = 28,
        TimeOverSfx                 = 29,
        YourTurnSfx                 = 30,
        ClockTick                   = 31,
        PiecePick                   = 32,
        CheckmateBlade              = 33,
        SpeechBubble                = 34,
    }
}

/// <summary>
/// Reference holder on the Audio prefab; its sources and clips are assigned on the prefab and read
/// by cGameAudio after instantiation.
/// </summary>
public class rAudio : MonoBehaviour
{
    /// <summary>
    /// Source for background music only; fades act on its volume.
    /// </summary>
    public AudioSource musicAudioSource;
    /// <summary>
    /// Shared source for every one-shot effect.
    /// </summary>
    public AudioSource sfxAudio;

    public AudioClip backgroundMusic;
    public AudioClip buttonPressSfx;
    public AudioClip backButtonSfx;
    public AudioClip checkSfx;
    public AudioClip checkMateLossSfx;
    public AudioClip checkMateWinSfx;
    public AudioClip coinsBuySfx;
    public AudioClip gemsBuySfx;
    public AudioClip coinsSfx;
    public AudioClip gameDrawSfx;
    public AudioClip illegleMoveSfx;
    public AudioClip levelUpSfx;
    public AudioClip loadingStartSfx;
    public AudioClip swashSfx;
    public AudioClip roomSelectSfx;
    public AudioClip setRechargeSfx;
    public AudioClip openingSfx;
    public AudioClip queenCaptureSfx;
    public AudioClip rookCaptureSfx;
    public AudioClip pieceCaptureSfx;
    public AudioClip pieceMoveSfx;
    public AudioClip pointCountSfx;
    public AudioClip pointCountMinSfx;
    public AudioClip pointCountSingleSfx;
    public AudioClip regularSetPurchaseSfx;
    public AudioClip premiumSetPurchaseSfx;
    public AudioClip tickSfx;
    public AudioClip timeOverSfx;
    public AudioClip tingTingSfx;
    public AudioClip yourTurnSfx;
    public AudioClip matchFoundSfx;
    public AudioClip clockTickSfx;
    public AudioClip piecePickSfx;
    public AudioClip checkmateBladeSfx;
    public AudioClip speechBubbleSfx;
}

public class cGameAudio : Singleton<cGameAudio>
{
    /// <summary>
    /// Copied from the prefab's rAudio in Open.
    /// </summary>
    public AudioSource musicAudioSource;
    public AudioSource sfxAudio;

    /// <summary>
    /// Looping sources keyed by the int value of kAudio.SFX; an entry is set to null when stopped
    /// rather than removed.
    /// </summary>
    private Dictionary<int, AudioSource> audioSourceDict;
    private cMasterPrefs masterPrefsInstance;
    private GameObject audioGameObject;
    /// <summary>
    /// Scale applied to requested music volumes; set to 0.5 in Open.
    /// </summary>
    private float lowMusicFactor;
    /// <summary>
    /// Ceiling for music volume: the source's starting volume times lowMusicFactor, so a prefab
    /// volume of 1.0 gives 0.5.
    /// </summary>
    private float maxVolume;
    private rAudio audioRefs;
    /// <summary>
    /// Handle of the most recent PlaySoundAfterTime run; a newer call overwrites it.
    /// </summary>
    private Coroutine playSoundAfterTimeCoroutine;
    /// <summary>
    /// Handle of the running fade, kept so it can be cancelled.
    /// </summary>
    private Coroutine fadeMusicCoroutine;
    #region Core Methods

    public void Open()
    {
        masterPrefsInstance = Singleton<cMasterPrefs>.Instance;
        // Instantiates the Audio prefab from a Resources folder; every other method in this class
        // reads its rAudio component.
        audioGameObject = MonoBehaviour.Instantiate(Resources.Load<GameObject>("Audio"));
        audioRefs = audioGameObject.GetComponent<rAudio>();
        musicAudioSource = audioRefs.musicAudioSource;
        sfxAudio = audioRefs.sfxAudio;
        lowMusicFactor = 0.5f;
        // Taken from the prefab's volume before any fade changes it, and only Open sets it.
        maxVolume = musicAudioSource.volume * lowMusicFactor;

    }

    #endregion

    #region BackGround Music

    /// <summary>
    /// Assigns the clip, mutes it if the Music preference is off, cancels a running fade and resets
    /// the volume to maxVolume; Play is called only when the source is not already playing.
    /// </summary>
    public void PlayMusic()
    {
        musicAudioSource.clip = audioRefs.backgroundMusic;
        // Muting keeps the source playing silently, so UnMuteMusic lets it be heard again from
        // where it has reached.
        if(!masterPrefsInstance.Music)
        {
            MuteMusic();
        }
        // Stops and resets any earlier fade back to full music volume.
        if (fadeMusicCoroutine != null)
        {
            StopCoroutine(fadeMusicCoroutine);
        }
        musicAudioSource.volume = maxVolume;
        if (!musicAudioSource.isPlaying) 
        {
            musicAudioSource.Play();
        }
    }

    public void UnMuteMusic()
    {
        musicAudioSource.mute = false;
    }

    public void MuteMusic()
    {
        musicAudioSource.mute = true;
    }

    /// <summary>
    /// Fades music toward value times lowMusicFactor, capped at maxVolume: with maxVolume 0.5,
    /// FadeMusic(0.4) targets 0.2 and FadeMusic(1.5) targets 0.5.
    /// </summary>
    public void FadeMusic(float value)
    {
        value *= lowMusicFactor;
        if (value > maxVolume) 
        {
            value = maxVolume;
        }
        // An earlier fade still running is stopped, so only the latest one sets the volume.
        if (fadeMusicCoroutine != null)
        {
            StopCoroutine(fadeMusicCoroutine);
        }
        // The handle is kept so the next FadeMusic or PlayMusic can cancel this fade.
        fadeMusicCoroutine = StartCoroutine(FadeMusicCoroutine(value));


    }

    /// <summary>
    /// Steps the volume by 0.05 every 0.1 seconds toward the target and clamps the last step so it
    /// lands exactly on it. Example: going from 0.5 to 0.2 takes six steps (0.45 down to 0.20),
    /// about 0.6 seconds; if the volume already equals the target, the loop in the else branch does
    /// not run.
    /// </summary>
    IEnumerator FadeMusicCoroutine(float value)
    {

        float currentVolume = musicAudioSource.volume;
        if(currentVolume > value)
        {
            while(currentVolume > value)
            {
                currentVolume -= 0.05f;
                if(currentVolume < value)
                {
                    currentVolume = value;
                }
                musicAudioSource.volume = currentVolume;
                yield return new WaitForSeconds(0.1f);
            }
        }
        else
        {
            while(currentVolume < value)
            {
                currentVolume += 0.05f;
                if(currentVolume > value)
                {
                    currentVolume = value;
                }
                musicAudioSource.volume = currentVolume;
                yield return new WaitForSeconds(0.1f);
            }
            
        }
    }

    #endregion

    #region SFX One Time

    public void PlaySFX(kAudio.SFX sfxClip)
    {
        // With the Sfx preference off, nothing plays; the flag is checked on each call, so a
        // toggle takes effect at once.
        if(!masterPrefsInstance.Sfx)
        {
            return;
        }

        // Each kAudio.SFX value except None maps to one rAudio clip; PlayOneShot lets several
        // effects overlap on the shared source without cutting each other off.
        switch (sfxClip)
        {
            case kAudio.SFX.BackButtonSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.backButtonSfx);
                    break;
                }
            case kAudio.SFX.ButtonPressSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.buttonPressSfx);
                    break;
                }
            case kAudio.SFX.BuyWithCoinsSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.coinsBuySfx);
                    break;
                }
            case kAudio.SFX.BuyWithGemsSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.gemsBuySfx);
                    break;
                }
            case kAudio.SFX.CheckMateLossSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.checkMateLossSfx);
                    break;
                }
            case kAudio.SFX.CheckMateWinSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.checkMateWinSfx);
                    break;
                }
            case kAudio.SFX.CheckSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.checkSfx);
                    break;
                }
            case kAudio.SFX.CoinsSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.coinsSfx);
                    break;
                }
            case kAudio.SFX.GameDrawSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.gameDrawSfx);
                    break;
                }
            case kAudio.SFX.IllegalMoveSfx:
                {
                    // IllegalMoveSfx reads the rAudio field spelled illegleMoveSfx.
                    sfxAudio.PlayOneShot(audioRefs.illegleMoveSfx);
                    break;
                }
            case kAudio.SFX.LevelUpSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.levelUpSfx);
                    break;
                }
            case kAudio.SFX.LoadingStartSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.loadingStartSfx);
                    break;
                }
            case kAudio.SFX.MatchFoundSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.matchFoundSfx);
                    break;
                }
            case kAudio.SFX.OpeningSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.openingSfx);
                    break;
                }
            case kAudio.SFX.ClockTick:
                {
                    sfxAudio.PlayOneShot(audioRefs.clockTickSfx);
                    break;
                }
            case kAudio.SFX.PieceCaptureSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.pieceCaptureSfx);
                    break;
                }
            case kAudio.SFX.QueenCaptureSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.queenCaptureSfx);
                    break;
                }
            case kAudio.SFX.RookCaptureSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.rookCaptureSfx);
                    break;
                }
            case kAudio.SFX.PieceMoveSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.pieceMoveSfx);
                    break;
                }
            case kAudio.SFX.PointsCountSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.pointCountSfx);
                    break;
                }
            case kAudio.SFX.PointsCountMinSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.pointCountMinSfx);
                    break;
                }
            case kAudio.SFX.PointsCountSingleSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.pointCountSingleSfx);
                    break;
                }
            case kAudio.SFX.PremiumSetPurchaseSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.premiumSetPurchaseSfx);
                    break;
                }
            case kAudio.SFX.RegularSetPurchaseSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.regularSetPurchaseSfx);
                    break;
                }
            case kAudio.SFX.SetRechargeSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.setRechargeSfx);
                    break;
                }
            case kAudio.SFX.RoomSelectSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.roomSelectSfx);
                    break;
                }
            case kAudio.SFX.SwashSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.swashSfx);
                    break;
                }
            case kAudio.SFX.TickSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.tickSfx);
                    break;
                }
            case kAudio.SFX.TimeOverSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.timeOverSfx);
                    break;
                }
            case kAudio.SFX.TingSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.tingTingSfx);
                    break;
                }
            case kAudio.SFX.YourTurnSfx:
                {
                    sfxAudio.PlayOneShot(audioRefs.yourTurnSfx);
                    break;
                }
            case kAudio.SFX.PiecePick:
                {
                    sfxAudio.PlayOneShot(audioRefs.piecePickSfx);
                    break;
                }
            case kAudio.SFX.CheckmateBlade:
                {
                    sfxAudio.PlayOneShot(audioRefs.checkmateBladeSfx);
                    break;
                }
            case kAudio.SFX.SpeechBubble:
                {
                    sfxAudio.PlayOneShot(audioRefs.speechBubbleSfx);
                    break;
                }
        }
    }

    #endregion
    
    #region Loopable SFX
    
    /// <summary>
    /// Each call adds a new AudioSource to the audio object, and the dictionary keeps only the
    /// latest one per clip, so a clip already looping is stopped first.
    /// </summary>
    public void PlaySfxInLoop(kAudio.SFX soundClip)
    {
        // Created on the first looped sound; StopSfxInLoop relies on it existing, so a stop must
        // follow a PlaySfxInLoop call.
        if(audioSourceDict == null)
        {
            audioSourceDict = new Dictionary<int, AudioSource>();
        }
        if (audioSourceDict.ContainsKey((int)soundClip) && audioSourceDict[(int)soundClip] != null)
        {
            StopSfxInLoop(soundClip);
        }

        // A fresh source for each loop lets several loops play at once beside the one-shot source.
        AudioSource audio = audioGameObject.AddComponent<AudioSource>();
        audioSourceDict[(int)soundClip] = audio;
        // A null clip from GetAudioClip leaves this source silent.
        audio.clip = GetAudioClip(soundClip);
        audio.loop = true;
        // Started muted rather than skipped when Sfx is off, so the dictionary still holds a
        // source for StopSfxInLoop to stop.
        if (!masterPrefsInstance.Sfx)
        {
            audio.mute = true;
        }
        audio.Play();
    }

    /// <summary>
    /// Maps loopable sounds to clips; only TingSfx and CoinsSfx are mapped, and any other value
    /// returns null.
    /// </summary>
    public AudioClip GetAudioClip(kAudio.SFX soundClip)
    {
        AudioClip audioClip = null;
        if(soundClip == kAudio.SFX.TingSfx)
        {
            audioClip = audioRefs.tingTingSfx;
        }
        
        else if(soundClip == kAudio.SFX.CoinsSfx)
        {
            audioClip = audioRefs.coinsSfx;
        }
        return audioClip;
    }

    /// <summary>
    /// Expects a live source for this sound: a sound never looped fails on the dictionary lookup,
    /// and a second stop gets the null entry left by the first, so call it once per PlaySfxInLoop.
    /// </summary>
    public void StopSfxInLoop(kAudio.SFX soundClip)
    {
        AudioSource audio = audioSourceDict[(int)soundClip];
        audio.Stop();
        // The stopped source is removed, so sources do not pile up on the audio object.
        Destroy(audio);
        // Kept as null so the null check in PlaySfxInLoop treats the sound as not playing.
        audioSourceDict[(int)soundClip] = null;
    }

    #endregion

    #region Conditional Play Sfx

    /// <summary>
    /// Plays a sound over and over: after startDelay seconds, then once every playAfterEvery
    /// seconds until the summed intervals reach time. Only the latest run's handle is kept for
    /// stopping.
    /// </summary>
    public void PlaySoundAfterTime(kAudio.SFX soundClip, float startDelay, float time, float playAfterEvery)
    {
        playSoundAfterTimeCoroutine = StartCoroutine(PlaySoundAfterTimeCoroutine(soundClip, startDelay, time, playAfterEvery));
    }

    IEnumerator PlaySoundAfterTimeCoroutine(kAudio.SFX soundClip, float startDelay, float time, float playAfterEvery)
    {
        yield return new WaitForSeconds(startDelay);

        float internalTime = 0f;

        // Example: time 3 and playAfterEvery 1 play at 0, 1 and 2 seconds after the delay, three
        // plays; time 2.5 also gives three, since the check uses the sum before each play.
        // playAfterEvery must be above 0, as internalTime only grows by it.
        while(internalTime < time)
        {
            // Goes through PlaySFX, so the Sfx preference is checked before each repeat.
            Singleton<cGameAudio>.Instance.PlaySFX(soundClip);
            internalTime += playAfterEvery;
            yield return new WaitForSeconds(playAfterEvery);
        }
    }

    public void StopPlaySoundAfterTimeCoroutine()
    {
        // Null before the first PlaySoundAfterTime call, so stopping then does nothing.
        if(playSoundAfterTimeCoroutine != null)
        {
            StopCoroutine(playSoundAfterTimeCoroutine);
        }
    }

    #endregion


    public void Close()
    {

    }
}
