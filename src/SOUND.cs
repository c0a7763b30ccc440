/*
 * Plays sound effects on a fixed set of AudioSource channels and queues delayed plays. SOUND
 * registers itself as Instance in Awake and adds five AudioSources to its GameObject. A play with
 * a delay becomes an stBOOKING that Update drains about every 0.1 seconds by calling play again
 * with no delay. Clips live in one static array filled lazily: basic clips on first use, game
 * clips either all at once in GameLoad or one per Update pass in GameSoundLoadOnIdle. Volume and
 * mute changes also reach the SoundBGM source when it exists.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One pending play request: channel, clip index, remaining delay in seconds and loop flag; Update
/// counts m_delay down and fires the request once it drops below zero.
/// </summary>
public class stBOOKING
{
	public int	m_ch;
	public SOUNDIDX	m_idx;
	public float	m_delay;
	public bool		m_loop;

	public stBOOKING() {}
}

public class SOUND : MonoBehaviour
{
	/// <summary>
	/// Size of chSound; the per-channel mute, volume, stop, pause and play(int) calls ignore
	/// channel numbers outside 0 to chMax-1.
	/// </summary>
	private const int chMax = 5;
	
	/// <summary>
	/// Set in Awake, so the last SOUND to wake is the one other code reaches.
	/// </summary>
	public static SOUND Instance = null;
	
	private AudioSource[] chSound;
	/// <summary>
	/// Copied into each channel by InitializeChannel and by the all-channel volume and mute calls.
	/// </summary>
	private float	_fvolume = 1.0f;
	private bool	_bmute = false;
	
	private List<stBOOKING>lbookingList;
	/// <summary>
	/// Time gathered since the last booking pass; it is reset to zero only after a pass runs.
	/// </summary>
	private float bookingTick = 0.0f;

	private bool bBGM;
	private bool bEffect;

	void Awake ()
	{
		Instance = this;
		
		// Channels are created here, before Start calls volume, so that call has channels to set.
		CreateChannel();
		
		lbookingList = new List<stBOOKING>();
	}

	void CreateChannel ()
	{
		chSound = new AudioSource[chMax];
		
		for ( int i = 0; i < chMax; i++ )
		{
			chSound[i] = gameObject.AddComponent<AudioSource>();
			InitializeChannel(i);
		}
	}

	void InitializeChannel (int ch )
	{
		chSound[ch].loop				= false;
		chSound[ch].minDistance	= 1.0f;
		chSound[ch].maxDistance	= 500.0f;
		chSound[ch].panLevel		= 1.0f;
		chSound[ch].pitch			= 1.0f;
		chSound[ch].volume		= _fvolume;
		chSound[ch].mute			= _bmute;
		chSound[ch].playOnAwake	= false;
	}
	
	void Start() {
		// The stored option is divided by 1000, so a stored 500 gives volume 0.5.
		volume(Config.getInt(CONFIGIDX.OPTION_VOLUME) / 1000.0f);

		if(Config.getInt(CONFIGIDX.SOUND_BGM) == 1) {
			bBGM = true;
		} else {
			bBGM = false;
		}

		if(Config.getInt(CONFIGIDX.SOUND_EFFECT) == 1) {
			bEffect = true;
		} else {
			bEffect = false;
		}
	}
	private void Update()
	{
		bookingTick += Time.deltaTime;
		// Work is batched: at 60 frames per second about seven frames pass (7 x 0.0167 = 0.117)
		// before a pass runs, and every booking then loses the whole 0.117 at once.
		if(bookingTick < 0.1f)
		{
			return;
		}

		lock(lbookingList)
		{
			for(int i=0;i<lbookingList.Count;i++)
			{
				stBOOKING unit = lbookingList[i];
				unit.m_delay -= bookingTick;
		
				if(unit.m_delay < 0.0f)
				{
					int			ch		= unit.m_ch;
					SOUNDIDX	idx		= unit.m_idx;
					bool		loop	= unit.m_loop;
		
					// Removing the entry and stepping i back keeps the loop from skipping the
					// booking that slides into this slot.
					lbookingList.Remove(unit);
					i--;
					// With delay 0 the sound goes straight to a channel; the effect setting and
					// the clip are checked again here, so turning effects off meanwhile drops the
					// sound.
					play(ch,idx,0.0f,loop);
				}
			}
		}
		bookingTick = 0.0f;
		// Each pass loads at most one missing game clip, spreading the loading over many frames.
		if(isClipLoaded_Game == false)
		{
			GameSoundLoadOnIdle();
		}
	}

	public void mute ( bool bmute )
	{
		_bmute = bmute;
		
		for ( int i = 0; i < chMax; i++ )
		{
			chSound[i].mute = _bmute;
		}

		if(SoundBGM.Instance)
		{
			SoundBGM.Instance.GetBGMAudioSource().mute = bmute;
		}
			
	}
	
	/// <summary>
	/// Changes one channel only and leaves _bmute alone, so a later mute(bool) overrides it.
	/// </summary>
	public void mute ( int ch, bool bmute  )
	{
		if ( ch < 0 || ch >= chMax )  return;

		chSound[ch].mute = bmute;
	}
	
	public void volume ( float fvolume )
	{
		_fvolume = fvolume;
		for ( int i = 0; i < chMax; i++ )
		{
			chSound[i].volume = _fvolume;
		}

		if(SoundBGM.Instance)
		{
			SoundBGM.Instance.GetBGMAudioSource().volume = _fvolume;
		}
	}

	public float GetVolume()
	{
		return _fvolume;
	}

	/// <summary>
	/// Leaves _fvolume alone, so a later volume(float) resets this channel to the shared value.
	/// </summary>
	public void volume ( int ch, float fvolume )
	{
		if ( ch < 0 || ch >= chMax )  return;
		
		chSound[ch].volume = fvolume;
	}
		
	/// <summary>
	/// Also discards every pending booking, so delayed sounds queued before the call do not play.
	/// </summary>
	public void stop ( )
	{
		for ( int i = 0; i < chMax; i++ )
		{
			chSound[i].Stop();
		}
		
		lock(lbookingList)
		{
			lbookingList.Clear();
		}
	}
	
	/// <summary>
	/// Stops only what is playing now; bookings for this channel stay queued and still fire later.
	/// </summary>
	public void stop ( int ch )
	{
		if ( ch < 0 || ch >= chMax )  return;
		chSound[ch].Stop();
	}
	
	public void pause ( int ch )
	{
		if ( ch < 0 || ch >= chMax )  return;
		chSound[ch].Pause();
	}
	
	public void play ( int ch )
	{
		if ( ch < 0 || ch >= chMax )  return;
		chSound[ch].Play();
	}

	/// <summary>
	/// Returns false for an index outside the clip table or a slot left null by loading; returns
	/// true when the sound is played, queued, or skipped because effects are turned off.
	/// </summary>
	public bool play(int ch, SOUNDIDX idx, float delay = 0.0f, bool loop = false)
	{
		if(idx < 0 || idx >= SOUNDIDX.MAX_COUNT)
		{
			return false;
		}
		// Indexes below BASIC_SOUND_END use the basic set; any other index loads the whole game
		// set at once.
		if(idx < SOUNDIDX.BASIC_SOUND_END)
		{
			if(isClipLoaded_Basic == false)
				BasicLoad();
		}
		else
		{
			if(isClipLoaded_Game == false)
				GameLoad();
		}

		// The setting is read on every call, so switching effects takes hold at once.
		if(Config.getInt(CONFIGIDX.SOUND_EFFECT) != 1)
		{
			return true;
		}

		int _idx = (int)idx;
		
		if(_clip[_idx] == null)
		{
			return false;
		}
		
		// Delays of 0.01 s or less play now; longer ones are queued and play on the first Update
		// pass after the delay runs out, which can be up to about 0.1 s late.
		if(delay > 0.01f)
		{
			stBOOKING unit = new stBOOKING();
			unit.m_ch			= ch;
			unit.m_delay		= delay;
			unit.m_idx			= idx;
			unit.m_loop			= loop;

			lock(lbookingList)
			{
				lbookingList.Add(unit);
			}
			return true;
		}
		
		// A channel carries one sound at a time through this path: whatever is on it is stopped
		// first.
		if(chSound[ch].isPlaying)
		{
			chSound[ch].Stop();
		}
		// A looped sound becomes the channel's clip so it repeats; otherwise PlayOneShot plays it
		// once.
		if(loop)
		{
			chSound[ch].loop = true;
			chSound[ch].clip = _clip[_idx];
			chSound[ch].Play();
		}
		else
		{
			chSound[ch].PlayOneShot( _clip[_idx]);
		}
		
		return true;
	}
	
	/// <summary>
	/// Looped sounds go to channel 2 and one-shots to channel 0, so a loop started here is not
	/// stopped by one-shots sent through this overload.
	/// </summary>
	public bool play ( SOUNDIDX idx, float delay, bool loop )
	{
		if(loop)
			return play(2, idx, delay, loop);
		return play(0, idx, delay, loop);
	}
	
	/// <summary>
	/// Uses channel 1 with no delay, apart from channels 0 and 2.
	/// </summary>
	public bool playGround ( SOUNDIDX idx, bool loop )
	{
		return play(1, idx, 0.0f, loop);
	}
	
	/*-------------------------------
	 사운드 클립 읽기. 실패 시 null.
	-------------------------------*/
	static private bool isClipLoaded_Basic = false;	// 리소스가 로딩된 상태면 true
	static private bool isClipLoaded_Game = false;	// 리소스가 로딩된 상태면 true
	/// <summary>
	/// Shared by every SOUND instance and indexed by SOUNDIDX; a slot stays null when
	/// Resources.Load finds nothing, which makes play return false.
	/// </summary>
	static AudioClip[] _clip = null;
	
	private void BasicLoad()
	{
		if(isClipLoaded_Basic == true)
			return;
		
		// The static flag is set first, so BasicLoad runs at most once and the array is not
		// reallocated over clips loaded later.
		isClipLoaded_Basic = true;

		_clip = new AudioClip[(int)SOUNDIDX.MAX_COUNT];
		// Basic

		_clip[(int)SOUNDIDX.BASIC_CLICK]		= (AudioClip)Resources.Load("Sound/e_CLICK");

		_clip[(int)SOUNDIDX.BASIC_LOBBY]		= (AudioClip)Resources.Load("Sound/L_bgm");
		
		_clip[(int)SOUNDIDX.BASIC_RECEIVE_GOLD]	= (AudioClip)Resources.Load("Sound/receive_gold");
		_clip[(int)SOUNDIDX.BASIC_GAMERESULT]	= (AudioClip)Resources.Load("Sound/GameBGM");
		
		_clip[(int)SOUNDIDX.BASIC_STARTGAME]	= (AudioClip)Resources.Load("Sound/StartGame");
		_clip[(int)SOUNDIDX.BASIC_ITEM_ADD]		= (AudioClip)Resources.Load("Sound/ItemAdd");
		_clip[(int)SOUNDIDX.BASIC_ITEM_DEL]		= (AudioClip)Resources.Load("Sound/ItemDel");
	}
	
	public void GameLoad()
	{
		if(isClipLoaded_Game == true)
			return;
		
		// Slots already filled by GameSoundLoadOnIdle are skipped, so those clips are not loaded
		// again.
		isClipLoaded_Game = true;
		if(_clip == null)
			BasicLoad();	// allocates the clip array
		
		// Game clips start one past BASIC_SOUND_END and run up to MAX_COUNT - 1.
		int startidx = (int)SOUNDIDX.BASIC_SOUND_END + 1;
		int maxCount = (int)SOUNDIDX.MAX_COUNT;
		for(int i=startidx;i<maxCount;i++)
		{
			if(_clip[i] == null)
			{
				_clip[i] = (AudioClip)Resources.Load(GetGameSoundPath((SOUNDIDX)i));
			}
		}
	}

	/// <summary>
	/// Any index with no matching entry here gets an empty path.
	/// </summary>
	private string GetGameSoundPath(SOUNDIDX idx)
	{
		string buffer = string.Empty;

		if(idx == SOUNDIDX.VS_BLOCK_MOVE)		buffer = "Sound/Block_move";

		if(idx == SOUNDIDX.VS_BS_0)				buffer = "Sound/BS_0";
		if(idx == SOUNDIDX.VS_BS_1)				buffer = "Sound/BS_1";
		if(idx == SOUNDIDX.VS_BS_2)				buffer = "Sound/BS_2";
		if(idx == SOUNDIDX.VS_BS_3)				buffer = "Sound/BS_3";
		if(idx == SOUNDIDX.VS_BS_4)				buffer = "Sound/BS_4";
		if(idx == SOUNDIDX.VS_BS_5)				buffer = "Sound/BS_5";
		if(idx == SOUNDIDX.VS_BS_6)				buffer = "Sound/BS_6";
		if(idx == SOUNDIDX.VS_COMBO1)			buffer = "Sound/Combo1";
		if(idx == SOUNDIDX.VS_COMBO2)			buffer = "Sound/Combo2";
		if(idx == SOUNDIDX.VS_COMBO3)			buffer = "Sound/Combo3";
		if(idx == SOUNDIDX.VS_COMBO4)			buffer = "Sound/Combo4";
		if(idx == SOUNDIDX.VS_COMBO5)			buffer = "Sound/Combo5";
		if(idx == SOUNDIDX.VS_COMBO6)			buffer = "Sound/Combo6";
		if(idx == SOUNDIDX.VS_HINT)				buffer = "Sound/Hint";
		if(idx == SOUNDIDX.VS_CRE_POWER)		buffer = "Sound/Cre_Power";
		if(idx == SOUNDIDX.VS_CRE_MEGA)			buffer = "Sound/Cre_Mega";
		if(idx == SOUNDIDX.VS_CRE_BUBBLE)		buffer = "Sound/Cre_Bubble";
		if(idx == SOUNDIDX.VS_HIT_BUBBLE)		buffer = "Sound/HitBubble";
		if(idx == SOUNDIDX.VS_HIT_MEGA)			buffer = "Sound/HitMega";
		if(idx == SOUNDIDX.VS_HIT_POWER)		buffer = "Sound/HitPower";
		if(idx == SOUNDIDX.VS_V_FEVER)			buffer = "Sound/V_fever";
		if(idx == SOUNDIDX.VS_V_HURRY)			buffer = "Sound/V_hurry";
		if(idx == SOUNDIDX.VS_V_LBONUS)			buffer = "Sound/V_lastbonus";
		if(idx == SOUNDIDX.VS_V_LPANG)			buffer = "Sound/V_lastpang";
		if(idx == SOUNDIDX.VS_V_GO)				buffer = "Sound/V_readygo";
		if(idx == SOUNDIDX.VS_V_TIMEOV)			buffer = "Sound/V_timeover";
		if(idx == SOUNDIDX.VS_V_TIMEVOICE)		buffer = "Sound/V_TimeOverV";
		if(idx == SOUNDIDX.VS_R_SCORE)			buffer = "Sound/ResultScore";
		if(idx == SOUNDIDX.VS_R_BESTSCORE)		buffer = "Sound/ResultBestScore";

		if(idx == SOUNDIDX.VS_RANKUP)			buffer = "Sound/RankUP";
		if(idx == SOUNDIDX.VS_LEVELUP)			buffer = "Sound/LevelUP";
		
		return buffer;
	}

	private void GameSoundLoadOnIdle()
	{
		if(isClipLoaded_Game == true)
			return;
		if(_clip == null)
			BasicLoad();	// allocates the clip array

		int startidx = (int)SOUNDIDX.BASIC_SOUND_END + 1;
		int maxCount = (int)SOUNDIDX.MAX_COUNT;
		for(int i=startidx;i<maxCount;i++)
		{
			if(_clip[i] == null)
			{
				_clip[i] = (AudioClip)Resources.Load(GetGameSoundPath((SOUNDIDX)i));
				// Returning after one load keeps each pass to one clip; the flag below is set only
				// on a pass that finds no empty slot.
				return;
			}
		}
		isClipLoaded_Game = true;
	}
}
