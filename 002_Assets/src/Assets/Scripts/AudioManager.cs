/*
 * Plays all of the game's audio from one object: a looping background source, a UI one-shot
 * source, an NPC voice source, and temporary objects for effects. It also sets the volume of the
 * other AudioSources found in the scene. Clips are loaded by name through
 * AssetBundleManager.ObjectLoader and played in the completion callbacks, so string-based Play and
 * PlayVoice calls are heard only after loading finishes. Update drives the background music:
 * OnSceneChange or ChangeBGM starts a fade-out, SceneSndUpdate loads the new BGM once the volume
 * is low enough, and event zones use EventSndUpdate instead. Instance is assigned in Awake, so it
 * is null before this component wakes.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// The enum values are used as indices into clips. LoadAudioClip requests three UI clips in
    /// this order, but each completed load is appended, so the mapping holds only when the loads
    /// finish in request order.
    /// </summary>
    public enum EUIAudioClip
    {
        Click = 0,
        Speech = 1,
        Reward = 2,
    }

    /// <summary>
    /// Wraps the global AudioListener.volume, so it scales every source in the game, not just this
    /// manager's.
    /// </summary>
    public float _masterVolume
    {
        get { return AudioListener.volume; }
        set { AudioListener.volume = value; }
    }

    // 이펙트 최대 볼륨.
    private const float MAX_EFFECT_VOLUME = 0.8f;
    // 배경음 최대 볼륨.
    private const float MAX_BG_VOLUME = 0.3f;

    // 저글러 형식 단계별 볼륨 크기 하락 밀도.
    private const float VOLUM_DENSITY = 0.06f;

    public AudioSource _curBgAudioSrc;
    /// <summary>
    /// Scene AudioSources collected by OnSceneChange; their volume follows _ambientVolume.
    /// </summary>
    List< AudioSource > mAmbientSource = new List< AudioSource >();
    AudioSource mUISource, mVoiceSource;

    AudioClip _preAudioClip;
    /// <summary>
    /// True in zones of type 5 or after ChangeEventSnd starts an event; it routes SndUpdate to
    /// EventSndUpdate.
    /// </summary>
    bool _eventMode = false;

    bool _playMusic = true;
    /// <summary>
    /// One-shot flag: when set before a scene change, OnSceneChange keeps the current
    /// _strCurSceneBGM instead of reading the zone's BGM, then clears the flag.
    /// </summary>
    public bool _skipSettinBGM = false;

    public float _effectVolume;     // for SFXs
    public float _BGVolume;         // for background musics.
    public float _ambientVolume;    // for AudioSources in Scene.
    /// <summary>
    /// Last ambient volume applied; -1 forces SndUpdate to push _ambientVolume to newly collected
    /// sources.
    /// </summary>
    float _preAmbientVolume = -1;
    public float mVoiceVolume = 1;  // for NPC voice.
    public string _strCurSceneBGM;
    string _strEventBGM;
    /// <summary>
    /// Set once EventSndUpdate has handled the event BGM; clearing it makes EventSndUpdate run its
    /// load step again.
    /// </summary>
    bool _eventBGMPlay;

    /// <summary>
    /// False while the scene BGM still has to be faded and loaded; SceneSndUpdate sets it to true
    /// when it starts the load.
    /// </summary>
    public bool IsAudioReady;

    List< AudioClip > clips = new List< AudioClip >();

    static AudioManager _audioMgr = null;

    public static AudioManager Instance
    {
        get { return _audioMgr; }
    }


    void Awake()
    {
        // The last Awake wins, so Instance points at the most recently woken manager.
        _audioMgr = this;

        _eventMode = false;
        _playMusic = true;

        // On every scene change, OnSceneChange then rebuilds the ambient list and restarts the BGM
        // fade.
        AssetBundleManager.OnSceneChange += OnSceneChange;

        {
            // VoiceSource.
            mVoiceSource = gameObject.AddComponent< AudioSource >();
            mVoiceSource.loop = false;            
        }

        {
            // UISfx.
            mUISource = gameObject.AddComponent< AudioSource >();
            mUISource.loop = false;            
        }

        {
            // BGM AudioSource.
            _curBgAudioSrc = gameObject.AddComponent< AudioSource >();
            _curBgAudioSrc.loop = true;
        }

        AudioListener audioListener = gameObject.AddComponent<AudioListener>();
    } 

    public void OnSceneChange()
    {
        // Forces the next SndUpdate to apply _ambientVolume to the sources gathered below.
        _preAmbientVolume = -1;

        if( _skipSettinBGM == true ) { _skipSettinBGM = false; }
        else                         { _strCurSceneBGM = TableHelper.GetBGM( Managers.Procedure.sCurZoneID ); }

        mAmbientSource.Clear();

        // Sources without a clip, the manager's own three sources and any clip named "Loading" are
        // excluded, so ambient volume never touches music, UI or voice.
        AudioSource[] objs = FindObjectsOfType( typeof(AudioSource) ) as AudioSource[];
        foreach( AudioSource obj in objs )
        {
            if( null == obj || null == obj.clip )
                continue;

            if( obj == mVoiceSource )        continue;
            if( obj == mUISource )           continue;
            if( obj == _curBgAudioSrc )      continue;
            if( obj.clip.name == "Loading" ) continue;

            mAmbientSource.Add( obj );
        }

        // Zone type 5 switches to event mode, where EventSndUpdate replaces the scene fade logic.
        if( 5/*EVENT*/ == TableHelper.GetZoneType( (ushort)Managers.Procedure.sCurZoneID ) )
            _eventMode = true;
        else
            _eventMode = false;

        _eventBGMPlay = false;
        IsAudioReady  = false;
        // Restarts the fade-out at t = 0.6, so SceneSndUpdate swaps in _strCurSceneBGM once the
        // volume falls to 0.2 or below.
        fAudioFadeTime = 0.6f;
        curState = SndState.eFadeOut;
    }

    public void ChangeBGM( string szBGM )
    {
        // Same fade-out restart as a scene change, but with an explicit BGM name; the path is
        // trimmed to its last segment when loading.
        IsAudioReady = false;
        _strCurSceneBGM = szBGM;
        fAudioFadeTime = 0.6f;
        curState = SndState.eFadeOut;
    }

    void Update()
    {
        SndUpdate();
    }

    // 하우스 음악 온 오프.
    public void MusicOnOff()
    {
        // Toggles the global listener volume between 0.5 and 0. This mutes all audio, not only
        // music, and overrides any _masterVolume value.
        _playMusic =   !_playMusic;

        if( _playMusic )
            AudioListener.volume = 0.5f;
        else
            AudioListener.volume = 0.0f;
    }

    #region Sndeffect play area.

    public AudioSource Play( AudioClip clip )
    {
        return Play( clip, transform, _effectVolume, 1 );
    }

    public AudioSource Play( AudioClip clip, Transform emitter )
    {
        return Play( clip, emitter, _effectVolume, 1 );
    }

    public AudioSource Play( AudioClip clip, Transform emitter, float volume )
    {
        return Play( clip, emitter, volume, 1 );
    }


    /// <summary>
    /// Creates a temporary GameObject parented to emitter so the sound follows it, and destroys it
    /// after clip.length seconds; the returned source is gone after that.
    /// </summary>
    public AudioSource Play( AudioClip clip, Transform emitter, float volume, float pitch )
    {
        Transform t;		
        GameObject go;

        go = new GameObject( "Audio: " + clip.name );
        t = go.transform;		
        t.position = emitter.position;
        t.parent = emitter;

        AudioSource source = go.AddComponent< AudioSource >();
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();		

        Destroy( go, clip.length );

        return source;
    }

    public AudioSource Play( AudioClip clip, Vector3 point )
    {
        return Play( clip, point, _effectVolume, 1.0f );
    }

    public AudioSource Play( AudioClip clip, Vector3 point, float volume )
    {
        return Play( clip, point, volume, 1.0f );
    }

    /// <summary>
    /// Like the emitter overload, but placed at a fixed point with no parent; a null clip is logged
    /// and returns null.
    /// </summary>
    public AudioSource Play( AudioClip clip, Vector3 point, float volume, float pitch )
    {
        if( clip == null )
        {
            Managers.DebugLog( "AudioSource Play() AudioClip NULL!!" );
            return null;
        }

        GameObject go = new GameObject( "Audio: " + clip.name );

        go.transform.position = point;

        AudioSource source = go.AddComponent<AudioSource>();
        source.clip     = clip;
        source.volume   = volume;
        source.pitch    = pitch;

        source.Play();
        Destroy( go, clip.length );

        return source;
    }

    #endregion Sndeffect play area.

    #region Snd Update area.

    // System.
    public enum SndState
    {
        eFadeIn  ,
        eFadeOut  ,
        eNone  ,
    }

    /// <summary>
    /// Once IsAudioReady is true, neither fade helper runs and the BGM volume is pinned to
    /// _BGVolume every frame, so volume changes apply immediately.
    /// </summary>
    void SndUpdate()
    {
        if( _eventMode )
            EventSndUpdate();
        else if( !IsAudioReady )
            SceneSndUpdate();
        else
        {
            if( _curBgAudioSrc )
                _curBgAudioSrc.volume = _BGVolume;
        }

        // Ambient sources are rewritten only when the value changes; destroyed sources fail the
        // Unity null check and are skipped.
        if( _preAmbientVolume != _ambientVolume )
        {
            foreach( AudioSource source in mAmbientSource ) if( source ) source.volume = _ambientVolume;            
            _preAmbientVolume = _ambientVolume;
        }
    }

    float fAudioFadeTime;
    SndState curState = SndState.eFadeOut;

    /// <summary>
    /// Does nothing until EntityMgr exists and either the local entity's shape is loaded or the
    /// character customizing state is active.
    /// </summary>
    void SceneSndUpdate()
    {
        if(false == EntityMgr.CheckInstance())
            return;

        var entityMySelf = EntityMgr.Instance.GetEntityMySelf();        

        if( ( entityMySelf != null && entityMySelf.IsShapeLoad == true ) ||
            ( null != Managers.Procedure && typeof(CharacterCustomizing) == Managers.Procedure.CurrentStateType ) )
        {
            switch( curState )
            {
            case SndState.eFadeIn:
                // Lerp clamps t to 0..1, so full volume is reached when t hits 1; t rises 1.75 per
                // second from wherever the fade-out stopped.
                _curBgAudioSrc.volume = Mathf.Lerp( 0, _BGVolume, fAudioFadeTime );
                if( _curBgAudioSrc.volume >= _BGVolume )
                {
                    curState = SndState.eNone;
                }
                else
                {
                    fAudioFadeTime += Time.deltaTime * 1.75f;
                }
                break;

            case SndState.eFadeOut:
                Managers.FamilyData.option.SoundSet();

                _curBgAudioSrc.volume = Mathf.Lerp( 0, _BGVolume, fAudioFadeTime );
        
                // With _BGVolume 1 the volume starts at 0.6 and reaches 0.2 after (0.6 - 0.2) /
                // 1.6 = 0.25 s. With _BGVolume 0.3 the first frame gives 0.18, so the load starts
                // at once.
                if( _curBgAudioSrc.volume <= 0.2f )
                {
                    LoadSceneSnd( _BGVolume );
                    curState = SndState.eFadeIn;
                    IsAudioReady = true;
                }
                else
                {
                    fAudioFadeTime -= Time.deltaTime * 1.6f;
                }
                break;
            }

            
        }        
    }

    /// <summary>
    /// Only the last path segment is used as the asset name, e.g. "Sound/BGM/Town" loads "Town". A
    /// null or empty name leaves the current clip playing; otherwise the clip changes only when the
    /// load completes.
    /// </summary>
    void LoadSceneSnd( float vol )
    {
        if( _strCurSceneBGM == null ) return;
        if( _strCurSceneBGM == string.Empty ) return;
        string [] StrSnd = _strCurSceneBGM.Split( '/' );
        AssetBundleManager.ObjectLoader.LoadObject( StrSnd[StrSnd.Length - 1],
                                                    new LoadCompleted( funcAudioBGClipLoadCompleted ),
                                                    vol );

        _curBgAudioSrc.loop = true;
    }

    /// <summary>
    /// 외부 오디오 매니져를 사용해야하는 경우 등에 대비해 사운드를 다시로딩할수있도록 퍼블릭 함수 선언
    /// </summary>    
    public void LoadSceneSndPublic()
    {
        LoadSceneSnd( _BGVolume );
    }

    /// <summary>
    /// param carries the volume chosen when the load was requested, so the clip starts at that
    /// level regardless of the fade state; a result that is not an AudioClip is ignored.
    /// </summary>
    void funcAudioBGClipLoadCompleted( object res, object param )
    {
        AudioClip obj = res as AudioClip;

        if( obj != null )
        {
            PMOMemCheck memcheck = new PMOMemCheck("AudioManager");

            _curBgAudioSrc.clip = obj;
            _curBgAudioSrc.Play();
            _curBgAudioSrc.volume = (float)param;      
            
            memcheck.Check(_strCurSceneBGM);
        }
    }

    /// <summary>
    /// Runs once per reset of _eventBGMPlay. If the current clip already has the event name, it
    /// only restores the volume; otherwise it loads the clip by its full name, without path
    /// trimming. The flag is set before the load completes, so the load is not repeated on later
    /// frames.
    /// </summary>
    void EventSndUpdate()
    {
        if( _eventBGMPlay == false )
        {
            if( _strEventBGM == null ) return;
            if( _strEventBGM == string.Empty ) return;

            if( _curBgAudioSrc.clip == null ||
                ( _curBgAudioSrc.clip != null && _curBgAudioSrc.clip.name != _strEventBGM ) )
            {
                AssetBundleManager.ObjectLoader.LoadObject( _strEventBGM,
                                                            new LoadCompleted( funcAudioBGClipLoadCompleted ),
                                                            _BGVolume );
            }
            else
            {
                _curBgAudioSrc.volume = _BGVolume;
            }

            _eventBGMPlay = true;
        }
    }

    public void ChangeEventSnd( string szSndName, bool bEventStart )
    {
        _eventMode = bEventStart;

        // The literal string "null" only toggles event mode and leaves the event BGM state
        // untouched.
        if( szSndName == "null" ) return;

        _eventBGMPlay = false;

        _strEventBGM = szSndName;

        // Leaving an event silences the BGM and restarts the scene fade, so SceneSndUpdate loads
        // _strCurSceneBGM again.
        if( bEventStart == false )
        {
            IsAudioReady  = false;
            _curBgAudioSrc.volume = 0.0f;
            curState = SndState.eFadeOut;
        }
    }

    #endregion Snd Update area.    

    #region UISnd play area.

    public void PushButtonSnd()
    {
        PlayOneShot( EUIAudioClip.Click );
    }

    public void ReceiveRewardSnd()
    {
        PlayOneShot( EUIAudioClip.Reward );
    }

    /// <summary>
    /// Each completed load is appended to clips, which PlayOneShot indexes by EUIAudioClip.
    /// </summary>
    public void LoadAudioClip()
    {
        AssetBundleManager.ObjectLoader.LoadObject( "UI_ButtonClick",
            new LoadCompleted( funcUIAudioClipLoadCompleted ), null );

        AssetBundleManager.ObjectLoader.LoadObject( "UI_Dialog",
            new LoadCompleted( funcUIAudioClipLoadCompleted ), null );

        AssetBundleManager.ObjectLoader.LoadObject( "UI_Rullet_end_1",
            new LoadCompleted( funcUIAudioClipLoadCompleted ), null );
    }

    void funcUIAudioClipLoadCompleted( object res, object param )
    {
        AudioClip obj = res as AudioClip;

        if( obj != null )
        {
            clips.Add( obj );
        }
    }

    /// <summary>
    /// Does nothing until enough clips have loaded to cover the index, e.g. Reward (2) needs three.
    /// </summary>
    public void PlayOneShot( EUIAudioClip index )
    {
        if( clips.Count <= (int)index )
            return;

        if( mUISource )
        {
            mUISource.volume = _effectVolume; 
            mUISource.PlayOneShot( clips[(int)index] );
        }
    }

    #endregion UISnd play area.

    #region Sndeffect play area.

    /// <summary>
    /// Loads by the last path segment and plays the clip at this manager's position with
    /// _effectVolume when loading finishes.
    /// </summary>
    public void Play( string szSound )
    {
        string [] StrSnd = szSound.Split( '/' );
        AssetBundleManager.ObjectLoader.LoadObject( StrSnd[StrSnd.Length - 1],
                                                    new LoadCompleted( funcAudioClipLoadCompleted ),
                                                    null );
    }

    /// <summary>
    /// The entity travels as the load parameter, so OnLoadCltDev can play the clip where the entity
    /// stands.
    /// </summary>
    public void Play( string szSound, Entity entity )
    {
        string [] StrSnd = szSound.Split( '/' );
        AssetBundleManager.ObjectLoader.LoadObject( StrSnd[StrSnd.Length - 1],
                                                    new LoadCompleted( OnLoadCltDev ),
                                                    entity );
    }

    void funcAudioClipLoadCompleted( object res, object param )
    {
        AudioClip obj = res as AudioClip;

        if( obj != null )
        {
            AudioSource sndSrc = Play( obj );
        }
    }

    #endregion Sndeffect play area.

    #region NPC voice area.

    /// <summary>
    /// Loads by the last path segment into the single voice source, which replaces any voice still
    /// playing; a failed load triggers ErrorVoice.
    /// </summary>
    public void PlayVoice( int dwID, string szVoice )
    {
        if( mVoiceSource )
        {
            string[] StrSnd = szVoice.Split('/');
            AssetBundleManager.ObjectLoader.LoadObject( StrSnd[StrSnd.Length - 1],
                                                        new LoadCompleted(funcVoiceClipLoadCompleted), 
                                                        null);
        }
    }

    void funcVoiceClipLoadCompleted( object res, object param )
    {
        AudioClip clip = res as AudioClip;

        if (clip)
        {
            mVoiceSource.volume = mVoiceVolume;
            mVoiceSource.clip	= clip;
            mVoiceSource.Play();
        }
        else
        {
            Managers.uiDialog.ErrorVoice();
        }
    }

    /// <summary>
    /// Uses Unity's object-to-bool conversion: true only when the voice source exists and holds a
    /// clip, which StopVoice clears.
    /// </summary>
    public bool IsClipLoaded()
    {
        return mVoiceSource ? mVoiceSource.clip : false;
    }

    public bool IsPlayingVoice()
    {
        return mVoiceSource ? mVoiceSource.isPlaying : false;
    }

    /// <summary>
    /// Strips the "Data/SoundTest/" prefix and passes folder and remainder on, e.g.
    /// "Data/SoundTest/npc01/hello" gives voice "npc01/hello".
    /// </summary>
    public void PlayVoice( string szFullPath )
    {
        string [] szSplit = szFullPath.Split( '/' );
        string szFolder = "Data/SoundTest/";
       	string szFileName = szFullPath.Replace( szFolder, string.Empty );
        PlayVoice( szFolder, szFileName );
    }

    /// <summary>
    /// The bundle is named by the first segment of szVoice ("npc01" above); the clip is looked up
    /// inside it by the full path, folder plus voice.
    /// </summary>
    public void PlayVoice( string szFolder, string szVoice )
    {

        if( mVoiceSource )
        {
            string[] StrRes = szVoice.Split('/');

            string assetBundlePath = StrRes[0];
            AssetBundleManager.ObjectLoader.LoadBundleObject(assetBundlePath, new LoadCompleted(funcSoundLoad), szFolder + szVoice );
        }
    }

    /// <summary>
    /// Both a missing bundle and a missing clip inside it are reported through ErrorVoice.
    /// </summary>
    void funcSoundLoad( object res, object param )
    {
        ABResource resource = res as ABResource;

        if( resource != null )
        {
            AudioClip clip = resource.GetObject((string)param, typeof(AudioClip)) as AudioClip;
            if( clip )
            {
                mVoiceSource.volume = mVoiceVolume;
                mVoiceSource.clip	= clip;
                mVoiceSource.Play();
            }
            else
            {
                Managers.uiDialog.ErrorVoice();
            }
        }
        else
        {
            Managers.uiDialog.ErrorVoice();
        }
    }

    public void StopVoice()
    {
        if( mVoiceSource )
        {
            mVoiceSource.Stop();
            mVoiceSource.clip = null;
        }
    }

    #endregion NPC voice area.

    #region System

    /// <summary>
    /// Reading always returns true; writing sets the instance's IsAudioReady, where false lets
    /// SndUpdate run the scene BGM fade again.
    /// </summary>
    static public bool IsReady
    {
        get { return true; }
        set { Instance.IsAudioReady = value; }
    }

    #endregion System

    #region Item Use

    // 아이템 사용시 아이템 사운드를 플레이 해준다.
    public void PlayItemUseSound( int nItemID )
    {
        // An empty name or "none" means the item has no sound.
        string itemModelName = TableHelper.GetItemModelName( nItemID );

        if( !string.IsNullOrEmpty( itemModelName ) && ( itemModelName != "none" ) )
        {
            Play( itemModelName );
        }
    }

    #endregion Item Use

    #region
	/// <summary>
	/// Plays at the entity's position when the load completes, with no parent, so the sound does
	/// not follow the entity afterward.
	/// </summary>
	void OnLoadCltDev(object res, object param)
	{	
		Entity       pEntity   = param as Entity;
		AudioClip    audio     = res as AudioClip;

        if( audio != null )
        {
            if( pEntity != null )
                if( pEntity.entityGO != null )
                {
                    AudioSource source = Play( audio, pEntity.entityGO.transform.position );
				}
		}
	}
    #endregion
}
