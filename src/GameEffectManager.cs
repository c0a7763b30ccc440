/*
 * Drives the hit and special-combo effects on a 7x7 block grid using pools of NGUI sprites, all
 * created once in Start from the pfHit prefab. Public entry points position and enable pooled
 * sprites, then schedule follow-up steps through AniTickMgr time callbacks that call private
 * methods of this class by name. While any of three flags is set, Update advances the frame-based
 * animations at a fixed step of 1/27 second: hit frame sequences, plus star particles spawned from
 * active cross bars that drift, spin and fade. The cross-bar effects raise SceneMain's
 * pause-effect count when shown and lower it in their off callbacks, so each show must reach its
 * off callback. Grid cells are indexed x*7+y throughout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameEffectManager : MonoBehaviour
{
	/// <summary>
	/// Size of the mega star ring pool. The cursor wrap in the ShowAddMegaStar overloads uses the
	/// literal 199, which is this count minus one.
	/// </summary>
	private const int ciMegaStarCount=200;
	/// <summary>
	/// Size of the bomb star ring pool. The cursor wraps use both ciBombStarCount-1 and the literal
	/// 99, which are equal at this count.
	/// </summary>
	private const int ciBombStarCount=100;
	/// <summary>
	/// Must be at least 49, because InitializeHitEffect fills the per-cell arrays at every index
	/// i*7+j for i and j from 0 to 6.
	/// </summary>
	private const int ciMatrixCount=BlockScrollManager.ciMatrixCount;
	/// <summary>
	/// Five mega cross-bar slots of four bars each. A bar's position within its slot (index mod 4)
	/// fixes its rotation and the drift direction of its stars.
	/// </summary>
	private const int ciMegaHitLineCount=5*4;
	/// <summary>
	/// Five bomb cross-bar slots of two bars each, aimed in opposite directions.
	/// </summary>
	private const int ciBombHitLineCount=5*2;
	/// <summary>
	/// Minimum elapsed seconds between animation steps in Update, so at most 27 steps per second.
	/// Star drift of 2 units and the lifetime decrease of 0.05 both apply per step, not per second.
	/// </summary>
	private const float cfEffectFPS=1f/27f;

	/// <summary>
	/// Assigned in Awake. The callbacks and other scripts reach the live manager through this
	/// field.
	/// </summary>
	public static GameEffectManager Instance;

	/// <summary>
	/// Instantiated for every pooled sprite, so it must carry a UISprite component.
	/// </summary>
	public GameObject pfHit;

	/// <summary>
	/// Parent of the per-cell hit sprites. upHitEffectRoot parents everything else: focus sprites,
	/// cross bars and stars.
	/// </summary>
	public UIPanel upHitRoot;
	public UIPanel upHitEffectRoot;
	/// <summary>
	/// Its starting local position is saved in Start as the point that ShowCreateBubble flies the
	/// mark back to.
	/// </summary>
	public UISprite usBubbleMark;

	 private UISprite[] ausHit;
	 /// <summary>
	 /// Per-cell frame state. 0 means idle, -1 means a special sprite is waiting for ShowHitStart,
	 /// and 1 to 7 is progress through the effect_ frames.
	 /// </summary>
	 private int[] aiHitFrame;

	/// <summary>
	/// X coordinate of each grid column and Y coordinate of each grid row, filled by ResetMatrixXY.
	/// </summary>
	float[] matrixPosX;
	float[] matrixPosY;

	/// <summary>
	/// One sprite per cell, used by the power/mega focus display.
	/// </summary>
	UISprite[] ausHitEffect;
	int[] aiHitEffectFrame;
	float[] afHitEffectFrameTick;

	/// <summary>
	/// Supplies cShowSpecialInfo entries to ShowPowerMegaEffect. OnPowerMegaFocusEffect hands each
	/// entry back through freeObject.
	/// </summary>
	private cShowSpecialInfoRecycler cssRecycler=new cShowSpecialInfoRecycler(10);

	/// <summary>
	/// Entries whose focus display is on screen. They stay here from ShowPowerMegaEffect until
	/// OnPowerMegaFocusEffect 0.18 s later.
	/// </summary>
	private List<cShowSpecialInfo> showSList = new List<cShowSpecialInfo>();

	private UISprite[] ausMegaHit;

	private UISprite[] ausMegaStar;
	/// <summary>
	/// Bar index (0 to 19) that each star was spawned for. It selects the drift direction, and the
	/// per-bar reset uses it to find the star.
	/// </summary>
	private int[] aiMegaStarLineIndex;
	/// <summary>
	/// Degrees per step that each star spins. Only even-indexed stars spin.
	/// </summary>
	private float[] afMegaStarRotV;
	/// <summary>
	/// Remaining lifetime of each star. It drops by 0.05 per step; the star fades below 0.5 and is
	/// hidden at 0.1 or below.
	/// </summary>
	private float[] afMegaStarDelay;

	/// <summary>
	/// Keeps Update stepping mega bars and stars. ShowMegaHitCrossBar sets it, and Update clears it
	/// once no mega bar is enabled.
	/// </summary>
	private bool bMegaShow=false;
	/// <summary>
	/// Star spawning in Update and the per-bar star resets in OnMegaHitCrossBarOff both lock this
	/// object.
	/// </summary>
	private object objMegaStarSync;

	/// <summary>
	/// Ring cursor pointing at the next mega star slot to try.
	/// </summary>
	private int iCheckStarPoint = 0;

	private Vector3 cv3ForRotate=new Vector3(0,0,1) ;
 
	/// <summary>
	/// Counts animation steps, plus one more per active mega bar. When its low two bits equal 1, an
	/// extra star is spawned.
	/// </summary>
	private int iFrameCount=0;


	private UISprite[] ausBombHit;
	/// <summary>
	/// Direction code (0 to 3) of each bomb bar. Both bars in a slot hold the same code.
	/// </summary>
	private int[] aiBombHitVec;

	private UISprite[] ausBombStar;
	private int[] aiBombStarLineIndex;
	private float[] afBombStarRotV;
	private float[] afBombStarDelay;

	private bool bBombShow=false;
	private object objBombStarSync;

	private int iCheckBombStarPoint = 0;

	private int iBombFrameCount=0;
	/// <summary>
	/// Direction code copied onto each bomb star, so Update drifts the star along its bar's axis.
	/// </summary>
	private int[] aiBombStarVec;

	/// <summary>
	/// Base rotation captured from bomb bar 0 before any turn is applied. ShowBombHitCrossBar
	/// restores it on each bar before rotating, so turns do not stack when slots are reused.
	/// </summary>
	private float[] afBombQt;

	/// <summary>
	/// Cells whose effect_ frame sequence is running. Update_ShowHitLayer drops each cell when its
	/// sequence ends.
	/// </summary>
	List<int> ListShowHitIndex = new List<int>();
	/// <summary>
	/// Set by ShowHitStart and cleared by Update once Update_ShowHitLayer reports the list empty.
	/// </summary>
	bool bShowHitAni=false;
	bool bShowHitEffectAni=false;

	float[] posBubbleMark;

	/// <summary>
	/// Accumulates Time.deltaTime until one step interval has passed.
	/// </summary>
	private float fEffectTick;
	/// <summary>
	/// Holds effect_1 to effect_7 at indices 0 to 6, read with the current hit frame as index.
	/// </summary>
	private string[] asHitSprName;

	#region Unity Functions
	/// <summary>
	/// Only allocates arrays. The sprites that fill them are created in Start, so nothing that
	/// touches the pools can run before Start.
	/// </summary>
	void Awake() {
		Instance = this;
	
		ausHit = new UISprite[ciMatrixCount];
		aiHitFrame = new int[ciMatrixCount];

		ausHitEffect = new UISprite[ciMatrixCount];
		aiHitEffectFrame = new int[ciMatrixCount];
		afHitEffectFrameTick= new float[ciMatrixCount];

		// Seven entries each, one per grid column or row.
		matrixPosX = new float[7];
		matrixPosY = new float[7];

		ausMegaHit=new UISprite[ciMegaHitLineCount];

		ausMegaStar = new UISprite[ciMegaStarCount];
		aiMegaStarLineIndex = new int[ciMegaStarCount];
		objMegaStarSync = new object();
		afMegaStarRotV = new float[ciMegaStarCount];
		afMegaStarDelay = new float[ciMegaStarCount];

		ausBombHit=new UISprite[ciBombHitLineCount];
		aiBombHitVec = new int[ciBombHitLineCount];

		ausBombStar = new UISprite[ciBombStarCount];
		aiBombStarLineIndex = new int[ciBombStarCount];
		objBombStarSync = new object();
		afBombStarRotV = new float[ciBombStarCount];
		afBombStarDelay = new float[ciBombStarCount];

		aiBombStarVec= new int[ciBombStarCount];
		afBombQt=new float[4];

		asHitSprName=new string[7];
		for(int i=0;i<7;i++)
		{
			asHitSprName[i]="effect_"+(i+1).ToString(); 
		}

	}

	// Use this for initialization
	void Start () 
	{
		// Reads BlockScrollManager.Instance through ResetMatrixXY, so that manager must be set up
		// before this Start runs.
		InitializeHitEffect();
		this.usBubbleMark.enabled = false;
		// Saved before anything moves the mark; ShowCreateBubble animates it back to this point.
		posBubbleMark=LogicHelper.ConvertToFloatArray(this.usBubbleMark.transform.localPosition);
	}

	/// <summary>
	/// Hides all hit, focus, mega-bar and mega-star sprites and rewinds the mega cursor. Bomb bars,
	/// bomb stars, showSList and the Update flags are left as they are. With the list cleared, the
	/// next Update_ShowHitLayer returns false, which clears bShowHitAni.
	/// </summary>
	public void ResetScene()
	{	
		ListShowHitIndex.Clear();
		for(int i=0;i<ciMatrixCount;i++)
		{
			this.ausHit[i].enabled=false;
			this.aiHitFrame[i]=0;

			this.ausHitEffect[i].enabled=false;
			this.aiHitEffectFrame[i]=0;
		}

		for(int i=0;i<ciMegaHitLineCount;i++)
		{
			this.ausMegaHit[i].enabled=false;
		}
		for(int i=0;i<ciMegaStarCount;i++)
		{
			this.ausMegaStar[i].enabled=false;
		}
		this.iCheckStarPoint=0;
	}
 

	void Update()
	{
		if(bShowHitAni || bMegaShow || bBombShow)
		{
			fEffectTick += Time.deltaTime;
			// Steps only once a full interval has built up. For example, at 60 fps each frame adds
			// about 0.0167 s; three frames reach 0.05 s, which passes 0.037, so the effects step
			// on every third frame.
			if (this.fEffectTick < cfEffectFPS)
			{
				return;
			}
			// Resets to zero rather than subtracting the interval, so leftover time is dropped and
			// no more than one step runs per frame.
			fEffectTick = 0;
			iFrameCount++;

			if(bShowHitAni)
			{
				bShowHitAni=this.Update_ShowHitLayer();
			}

			if(bMegaShow)
			{
				// Each enabled bar spawns one star per step at its current, still moving,
				// position. A second star follows when the frame counter's low bits equal 1.
				// Because the counter also rises once per active bar, the extra spawn shifts
				// between bars when several are active.
				bool bNotEmpty=false;
				lock(objMegaStarSync)
				{
					for(int i=0;i<ciMegaHitLineCount;i++)
					{
						if(this.ausMegaHit[i].enabled)
						{
							iFrameCount++;
							// The bar index mod 4 is passed as the spread code. Bars 0 and 1 of a
							// slot spread their stars narrowly in x and widely in y; bars 2 and 3
							// do the opposite.
							this.ShowAddMegaStar(i,i%4,ausMegaHit[i].transform.localPosition.x,ausMegaHit[i].transform.localPosition.y);									

							if((iFrameCount & 0x03)==1)
							{
								this.ShowAddMegaStar(i,i%4,ausMegaHit[i].transform.localPosition.x,ausMegaHit[i].transform.localPosition.y);									
							}
							bNotEmpty=true;
						}
					}
				}

				// Each live star spins (even indices only), loses 0.05 of lifetime, fades with
				// alpha = lifetime*1.8 once lifetime is below 0.5, and drifts 2 units. A star
				// spawned with 1.0 lasts about 18 steps, roughly 0.67 s; one spawned with 1.5
				// lasts about 28 steps.
				for(int i=0;i<ciMegaStarCount;i++)
				{
					if(this.ausMegaStar[i].enabled)
					{
						if(afMegaStarDelay[i]>0.1f)
						{
							if((i&1)==0)
							{
								ausMegaStar[i].transform.Rotate(cv3ForRotate*afMegaStarRotV[i]);
							}
							afMegaStarDelay[i]-=0.05f;
							if(afMegaStarDelay[i]<0.5f)
							{
								Color cc=ausMegaStar[i].color;
								cc.a=afMegaStarDelay[i]*1.8f;
								ausMegaStar[i].color=cc;
							}

							Vector3 vp=ausMegaStar[i].transform.localPosition;
							// The bar's position within its slot picks the drift: 0 down, 1 up, 2
							// left, 3 right.
							if((aiMegaStarLineIndex[i]%4)==0) //bottom
							{
								vp.y-=2;
							}
							else if((aiMegaStarLineIndex[i]%4)==1) //top
							{
								vp.y+=2;
							}
							else if((aiMegaStarLineIndex[i]%4)==2)//left
							{
								vp.x-=2;
							}
							else if((aiMegaStarLineIndex[i]%4)==3)//right
							{
								vp.x+=2;
							}
							ausMegaStar[i].transform.localPosition=vp;
						}
						else
						{
							ausMegaStar[i].enabled=false;
						}
					}
				}
				// Once every mega bar has been hidden, stepping stops. The stars are hidden by
				// ResetMegaStar in OnMegaHitCrossBarOff, not here.
				bMegaShow=bNotEmpty;
			}

			if(bBombShow)
			{
                bool bNotEmpty = false;
				lock(objBombStarSync)
				{
					for(int i=0;i<ciBombHitLineCount;i++)
					{
						if(this.ausBombHit[i].enabled)
						{
							iBombFrameCount++;
							this.ShowAddBombStar(i,this.aiBombHitVec[i],ausBombHit[i].transform.localPosition.x,ausBombHit[i].transform.localPosition.y);									
							
							if((iBombFrameCount & 0x03)==1)
							{
								this.ShowAddBombStar(i,this.aiBombHitVec[i],ausBombHit[i].transform.localPosition.x,ausBombHit[i].transform.localPosition.y);									
							}
							bNotEmpty=true;
							}
					}
				}
				
				// Bomb stars age and fade exactly like mega stars. Their drift depends on the
				// direction code and on whether they belong to the slot's even (first) or odd
				// (second) bar.
				for(int i=0;i<ciBombStarCount;i++)
				{
					if(this.ausBombStar[i].enabled)
					{
						if(afBombStarDelay[i]>0.1f)
						{
							if((i&1)==0)
							{
								ausBombStar[i].transform.Rotate(cv3ForRotate*afBombStarRotV[i]);
							}
							afBombStarDelay[i]-=0.05f;
							if(afBombStarDelay[i]<0.5f)
							{
								Color cc=ausBombStar[i].color;
								cc.a=afBombStarDelay[i]*1.8f;
								ausBombStar[i].color=cc;
							}
							
							Vector3 vp=ausBombStar[i].transform.localPosition;
							// Code 0 drifts horizontally, 1 along the down-right/up-left diagonal,
							// 2 vertically, and any other code along the down-left/up-right
							// diagonal. The two bars of a slot drift opposite ways.
							if(aiBombStarVec[i]==0)
							{
								if((aiBombStarLineIndex[i]%2)==0) 
								{
									vp.x+=2;//right
								}
								else 
								{
									vp.x-=2;//left
								}
							}
							else if(aiBombStarVec[i]==1)
							{
								if((aiBombStarLineIndex[i]%2)==0) 
								{
									vp.y-=2;//bottom
									vp.x+=2;//right
								}
								else 
								{
									vp.y+=2;//top
									vp.x-=2;//left
								}
							}
							else if(aiBombStarVec[i]==2)
							{
								if((aiBombStarLineIndex[i]%2)==0) 
								{
									vp.y-=2; //bottom
								}
								else
								{
									vp.y+=2; //top
								}
							}
							else 
							{
								if((aiBombStarLineIndex[i]%2)==0) 
								{
									vp.y-=2; //bottom
									vp.x-=2;//left
								}
								else 
								{
									vp.y+=2; //top
									vp.x+=2; //right
								}
							}
							ausBombStar[i].transform.localPosition=vp;
						}
						else
						{
							ausBombStar[i].enabled=false;
						}
					}
				}
				bBombShow=bNotEmpty;
			}
		}

	}

#endregion
	/// <summary>
	/// Advances every listed cell by one frame and returns whether any cell is still running. It
	/// walks backward so that removing the current entry does not skip the next one.
	/// </summary>
	private bool Update_ShowHitLayer()
	{
		if(ListShowHitIndex.Count<=0)
		{
			return false;
		}
		int iIndex;
		for(int i=ListShowHitIndex.Count-1;i>=0;i--)
		{
			iIndex=ListShowHitIndex[i];
			// Frames 1 to 6 show effect_2 to effect_7; frame 7 hides the sprite. Since
			// ShowHitStart already shows effect_1, a full sequence takes 7 steps, about 0.26 s.
			if(this.aiHitFrame[iIndex]>0)
			{
				if(this.aiHitFrame[iIndex]<7)
				{
					this.ausHit[iIndex].spriteName=asHitSprName[aiHitFrame[iIndex]];
					this.aiHitFrame[iIndex]++;
					this.ausHit[iIndex].MakePixelPerfect();
				}
				else
				{
					this.aiHitFrame[iIndex]=0;
					this.ausHit[iIndex].enabled=false;

					ListShowHitIndex.Remove(iIndex);
				}
			}
			else
			{
				// The frame was set back to 0 or -1 while still listed, by a new ShowHitEffect on
				// the cell or by ResetScene. The sprite is hidden and the entry dropped.
				this.ausHit[iIndex].enabled=false;
				ListShowHitIndex.Remove(iIndex);
			}		
		}

		if(ListShowHitIndex.Count<=0)
		{
			return false;
		}
		return true;

	}

	#region ShowHitEffect

	/// <summary>
	/// Builds every pool: 49 hit sprites, 49 focus sprites, 20 mega bars, 200 mega stars, 10 bomb
	/// bars and 100 bomb stars. Their sprite names, scales and rotations are set here; the later
	/// code only moves, enables and re-aims them.
	/// </summary>
	void InitializeHitEffect()
	{
		
		this.ResetMatrixXY();

		Vector3 v3Rotate=new Vector3(0,0,1) ;
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				GameObject go = NGUITools.AddChild(upHitRoot.gameObject, pfHit);
				UISprite sprite = go.GetComponent<UISprite>();
				sprite.enabled = false;
	
				Vector3 pos = sprite.transform.localPosition;
			
				pos.x = matrixPosX[i];
				pos.y = matrixPosY[j];
				pos.z = 0.0f;
				sprite.transform.localPosition = pos;
				
				// Outer loop i is the column and inner loop j is the row, giving index i*7+j. This
				// matches x*7+y in ShowHitEffect.
				this.ausHit[i*7+j]= sprite;
				this.aiHitFrame[i*7+j]=0;

			}
		}

		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				GameObject go = NGUITools.AddChild(upHitEffectRoot.gameObject, pfHit); 
				UISprite sprite = go.GetComponent<UISprite>();
				sprite.enabled = false;

				Vector3 pos = sprite.transform.localPosition;

				pos.x = matrixPosX[i];
				pos.y = matrixPosY[j];
				pos.z = 0.0f;
				sprite.transform.localPosition = pos;

				this.ausHitEffect[i*7+j]= sprite;
				this.aiHitEffectFrame[i*7+j]=0;

			}
		}

		for (int i = 0; i < ciMegaHitLineCount; i++)
		{
			GameObject go = NGUITools.AddChild(upHitEffectRoot.gameObject, pfHit);
			UISprite sprite = go.GetComponent<UISprite>();
			sprite.spriteName="effect_cross";
			sprite.MakePixelPerfect();
			sprite.enabled = false;
			
			// Mega bars get a fixed turn by position in their slot: 0 by 270, 1 by 90, 2 not at
			// all, 3 by 180 degrees. ShowMegaHitCrossBar never changes it.
			if((i%4)==0) //bottom
			{
				sprite.transform.Rotate(v3Rotate*270);
			}
	
			if((i%4)==1) //top
			{
				sprite.transform.Rotate(v3Rotate*90);
			}

			if((i%4)==3) //right
			{
				sprite.transform.Rotate(v3Rotate*180);
			}
	
			this.ausMegaHit[i]=sprite;
			
		}

		for(int i=0;i<ciMegaStarCount;i++)
		{
			GameObject go = NGUITools.AddChild(upHitEffectRoot.gameObject, pfHit);
			UISprite sprite = go.GetComponent<UISprite>();
			sprite.spriteName="twinkle_2";
	
			Vector3 vp=sprite.transform.localScale;
			// Uniform random scale of 30 to 80 in both axes, so stars differ in size but stay
			// square.
			vp.x=UnityEngine.Random.Range(30f,80f);
			vp.y=vp.x;
			sprite.transform.localScale=vp;
			sprite.enabled =false;
			
			sprite.transform.Rotate(v3Rotate*UnityEngine.Random.Range(10f,80f));
			
			this.ausMegaStar[i]=sprite;
			// Range(1,40)-20 gives a spin of -19 to 20 degrees per step, in either direction.
			this.afMegaStarRotV[i]=UnityEngine.Random.Range(1f,40f)-20f;
		}
	
		this.bMegaShow=false;

		for (int i = 0; i < ciBombHitLineCount; i++)
		{			
			GameObject go = NGUITools.AddChild(upHitEffectRoot.gameObject, pfHit);
			UISprite sprite = go.GetComponent<UISprite>();
			sprite.spriteName="effect_cross";
			sprite.MakePixelPerfect();
			sprite.enabled = false;
			
			if(i==0)
			{
				// Taken before any Rotate call, from a bar made from the same prefab as the rest.
				// ShowBombHitCrossBar uses it as the shared starting rotation.
				afBombQt[0]=sprite.transform.localRotation.x;
				afBombQt[1]=sprite.transform.localRotation.y;
				afBombQt[2]=sprite.transform.localRotation.z;
				afBombQt[3]=sprite.transform.localRotation.w;
			}
			this.ausBombHit[i]=sprite;
			
		}
		
		for(int i=0;i<ciBombStarCount;i++)
		{
			
			GameObject go = NGUITools.AddChild(upHitEffectRoot.gameObject, pfHit);
			UISprite sprite = go.GetComponent<UISprite>();
			sprite.spriteName="twinkle_2";
			
			Vector3 vp=sprite.transform.localScale;
			vp.x=UnityEngine.Random.Range(30f,80f);
			vp.y=vp.x;
			sprite.transform.localScale=vp;
			sprite.enabled =false;
			
			sprite.transform.Rotate(v3Rotate*UnityEngine.Random.Range(10f,80f));
			
			this.ausBombStar[i]=sprite;
			this.afBombStarRotV[i]=UnityEngine.Random.Range(1f,40f)-20f;
		}
		
		this.bBombShow=false;
		
	}
	/// <summary>
	/// Reads column x coordinates along row 0 and row y coordinates along column 0. This assumes
	/// each column shares one x and each row shares one y.
	/// </summary>
	void ResetMatrixXY()
	{		
		for( int i = 0; i < 7; ++i ) {
			Vector2 v = BlockScrollManager.Instance.GetMatrixPositionXY(i, 0);
			matrixPosX[i] = v.x;
		}
		
		for( int i = 0; i < 7; ++i ) {
			Vector2 v = BlockScrollManager.Instance.GetMatrixPositionXY(0, i);
			matrixPosY[i] = v.y;
		}
	}

	/// <summary>
	/// Shows the hit on cell x*7+y; x and y must be 0 to 6. hitBlockItem.fDestroyEffectDelay picks
	/// the path. At 0 or less, the effect_ sequence starts at once. From above 0 to below 2, the
	/// block's own face is shown for that many seconds first. At 2 or more, an enlarged special
	/// sprite is shown and the sequence follows after 0.35 s, plus fDestroyEffectBombDelay at hit
	/// level 6 or above.
	/// </summary>
	public void ShowHitEffect(int x, int y, GameBlockItem hitBlockItem) 
	{
		int pos = x * 7 + y;
		float fDelay=hitBlockItem.fDestroyEffectDelay;

		Vector3 vp=this.ausHit[pos].transform.localPosition;
		vp.x=hitBlockItem.transform.localPosition.x;
		vp.y=hitBlockItem.transform.localPosition.y;
		this.ausHit[pos].transform.localPosition=vp;

		// Full alpha and frame 0 for every new hit, whatever state an earlier hit left the cell
		// in.
		Color c=ausHit[pos].color;
		c.a=1;
		ausHit[pos].color=c;
		aiHitFrame[pos]=0;
		
		if(fDelay<2)
		{
			if(fDelay>0)
			{
				this.ausHit[pos].spriteName=this.MakeBlockSpriteName(hitBlockItem.iIndex,hitBlockItem.iFaceIndex);
				this.ausHit[pos].MakePixelPerfect();
				this.ausHit[pos].enabled = true;
			}
		}
		else
		{
			// At level 7 the sprite is bomb_ followed by iHitBubbleIndex+1. At levels 6 and above,
			// BB_ follows iIndex+1, and iIndex 7 or more falls back to BB_7.
			if(hitBlockItem.iHitLevel >= 6) 
			{
				if(hitBlockItem.iHitLevel == 7)
				{
					this.ausHit[pos].spriteName="bomb_"+(hitBlockItem.iHitBubbleIndex + 1).ToString();

				}
				else if(hitBlockItem.iIndex<7)
				{
					this.ausHit[pos].spriteName="BB_"+(hitBlockItem.iIndex + 1).ToString();
					
				}
				else
				{
					this.ausHit[pos].spriteName="BB_7";
				}
			}
			else
			{
				if(hitBlockItem.hitSpecialMain==BLOCK_MODE.BUBBLE)
				{
					this.ausHit[pos].spriteName=this.MakeBubbleSpriteName(hitBlockItem.iHitBubbleIndex);
				}
				else
				{
					this.ausHit[pos].spriteName=this.MakeBubbleSpriteName(hitBlockItem.iIndex);
				}
				this.ausHit[pos].MakePixelPerfect();
			}
			this.ausHit[pos].enabled = true;
		}

		if(fDelay>0)
		{
			if(fDelay>=2)
			{
				vp=ausHit[pos].transform.localScale;
				// Example: fDelay 3, level 2, hitSpecialMain BUBBLE. The sprite becomes
				// BB_(iHitBubbleIndex+1) at scale 168, plays the hit-bubble sound and is lifted
				// 1000 depth. Both ShowHitStart and the pause-count release then fire 0.35 s
				// later.
				if(hitBlockItem.iHitLevel >=6)
				{
					if(hitBlockItem.hitSpecialMain==BLOCK_MODE.BOMB)
					{
						vp.x=150f;									
						vp.y=150f;
						SOUND.Instance.play(SOUNDCH.EFFECT2_VOICE, SOUNDIDX.VS_HIT_BUBBLE, 0f, false);
						// Raises the sprite above the others while it waits. ShowHitStart removes
						// the lift.
						ausHit[pos].depth+=1000;
					}
					else
					{
						vp.x=125f;									
						vp.y=125f;
					}
				}
				else
				{
					if(hitBlockItem.hitSpecialMain==BLOCK_MODE.BUBBLE)
					{
						vp.x=168f;									
						vp.y=168f;
						SOUND.Instance.play(SOUNDCH.EFFECT2_VOICE, SOUNDIDX.VS_HIT_BUBBLE, 0f, false);
						ausHit[pos].depth+=1000;
					}
					else
					{
						vp.x=123.6f;									
						vp.y=123.6f;
					}
				}
				ausHit[pos].transform.localScale=vp;
				
				AniTickMgr.Instance.UTIL_Scale(ausHit[pos].gameObject,5,0.5f,0);
				
				if(hitBlockItem.iHitLevel >= 6) 
				{
					// Level 7 also schedules the bomb cross bars 0.35 s later. The bubble index is
					// passed as the bar direction code, and the block position as the bars'
					// meeting point.
					fDelay=0.35f+hitBlockItem.fDestroyEffectBombDelay;
					if(hitBlockItem.iHitLevel == 7)
					{
						cArgBlock cArg=new cArgBlock();
						cArg.iValue_0=hitBlockItem.iHitBubbleIndex;
						cArg.fValue_0=hitBlockItem.transform.localPosition.x;
						cArg.fValue_1=hitBlockItem.transform.localPosition.y;
						AniTickMgr.Instance.UTIL_TimeCallBack(this.gameObject,"ShowBombHitCrossBar",cArg,0.35f);
					}
				}
				else
				{
					fDelay=0.35f;
					// Holds the scene's pause-effect count for the same 0.35 s.
					// OnDecPauseEffectCount releases it when ShowHitStart fires.
					SceneMain.Instance.IncPauseEffectCount();
					AniTickMgr.Instance.UTIL_TimeCallBack(this.gameObject,"OnDecPauseEffectCount",null,fDelay);
				}
				
				// Marks the cell as waiting. If an earlier sequence still lists this cell,
				// Update_ShowHitLayer hides it on its next step.
				aiHitFrame[pos]=-1;
			}
			// The cell index travels as the callback argument, which ShowHitStart receives as pos.
			AniTickMgr.Instance.UTIL_TimeCallBack(this.gameObject,"ShowHitStart",pos,fDelay);
		}
		else
		{
			this.ShowHitStart(pos);
		}
	}
	void OnDecPauseEffectCount()
	{
		SceneMain.Instance.DecPauseEffectCount();
	}
	
	/// <summary>
	/// Starts the effect_ frame sequence on a cell. It removes any depth lift from ShowHitEffect,
	/// shows frame 1, lists the cell and sets the flag so Update picks it up. Starting a cell that
	/// is already listed adds a second entry for it.
	/// </summary>
	void ShowHitStart(int pos)
	{
		if(this.ausHit[pos].depth>=1000) 
		{
			this.ausHit[pos].depth-=1000;
		}
		this.ausHit[pos].spriteName="effect_1";
		this.ausHit[pos].MakePixelPerfect();
		this.ausHit[pos].enabled = true;
		this.aiHitFrame[pos]=1;

		ListShowHitIndex.Add(pos);

		bShowHitAni=true;
	}
	string MakeBubbleSpriteName(int index)
	{
		// Index 0 gives BB_1; the index is shifted by one.
		return "BB_"+(index + 1).ToString();
	}
	
	string MakeBlockSpriteName(int index,int face)
	{
		// For example, index 3 with face 1 gives B3_1.
		return "B"+index.ToString()+"_"+face.ToString();
	}
	
	string MakeBlockEffectSpriteName(int index)
	{
		return "E_"+index.ToString();
	}

	#endregion

	#region Power Mega Effect
	/// <summary>
	/// True while any power/mega focus display is on screen, which is within 0.18 s of a
	/// ShowPowerMegaEffect call.
	/// </summary>
	public bool isShowPowerMegaEffect()
	{
		if(showSList.Count>0)
		{
			return true;
		}
		return false;
	}

	//when scroll Down,because of column is scrolled down bubble or block,
	//Pos should be back
	public void SetScrollDownSpecialListY(int checkBlock,int checkLine)
	{
		for(int i=0;i<showSList.Count;i++)
		{
			// The focus cell is aiMatrixPos[0]; the quotient is its column and the remainder its
			// row. Example: cell 25 is column 3, row 4. With checkBlock 3 and checkLine 2, the row
			// drops to 3 and the cell becomes 24. Only the focus cell is adjusted.
			int iBlockIndex=showSList[i].aiMatrixPos[0]/7;
			if(iBlockIndex==checkBlock)
			{
				int iLinePos=showSList[i].aiMatrixPos[0]%7;

				if(checkLine<iLinePos)
				{
					// The focus sprite stays on its cell, so it is taken down here: the
					// off-callback hides the cell that the entry holds by then.
					this.ausHitEffect[showSList[i].aiMatrixPos[0]].enabled=false;
					iLinePos--;
					showSList[i].aiMatrixPos[0]=iBlockIndex*7+iLinePos;
				}
			}
		}
	}

	/// <summary>
	/// Copies srcInfo into a pooled entry, so the caller's object is not referenced afterwards, and
	/// lists the entry. Cell 0 shows the focus block's face. Every other cell starts an E_ sprite
	/// at the focus cell's position and moves it out to its own cell. After 0.18 s,
	/// OnPowerMegaFocusEffect hides them all.
	/// </summary>
	public void ShowPowerMegaEffect(cShowSpecialInfo srcInfo)
	{
		int iPos;
		int iCount=srcInfo.iCount;
		// The i==0 pass replaces this value with the focus block's index before any E_ name uses
		// it. With one or more cells, the E_ sprites therefore always follow the focus block.
		int iIndex=srcInfo.iIndex;

		cShowSpecialInfo ssInfo=cssRecycler.nextFree;
		ssInfo.iBankIndex=srcInfo.iBankIndex;
		ssInfo.iCount=srcInfo.iCount;
		ssInfo.pickFocusBlock=srcInfo.pickFocusBlock;
		
		for(int i=0;i<iCount;i++)
		{
			// iCount must not exceed the length of either aiMatrixPos array.
			ssInfo.aiMatrixPos[i]=srcInfo.aiMatrixPos[i];
		}
		showSList.Add(ssInfo);
		
		int ix,iy;
		for(int i=0;i<iCount;i++)
		{
			// The column is the quotient and the row the remainder, matching the x*7+y layout.
			ix=ssInfo.aiMatrixPos[i]/7;
			iy=ssInfo.aiMatrixPos[i]%7;
			
			iPos=ssInfo.aiMatrixPos[i];
			
			if(i==0)
			{
				iIndex=ssInfo.pickFocusBlock.iIndex;
				ssInfo.iIndex=iIndex;
				this.ausHitEffect[iPos].spriteName=MakeBlockSpriteName(iIndex,1);
				this.ausHitEffect[iPos].MakePixelPerfect();
			}
			else
			{
				this.ausHitEffect[iPos].spriteName=MakeBlockEffectSpriteName(iIndex);
				Vector3 vp=this.ausHitEffect[iPos].transform.localScale; 
				vp.x=90f;
				vp.y=vp.x;
				this.ausHitEffect[iPos].transform.localScale=vp;
			}
			
			if(i>0)
			{
				Vector3 vp=this.ausHitEffect[iPos].transform.localPosition;
				vp.x=this.matrixPosX[ssInfo.pickFocusBlock.iMatrixX];
				vp.y=this.matrixPosY[ssInfo.pickFocusBlock.iMatrixY];
				this.ausHitEffect[iPos].transform.localPosition=vp;

				this.ausHitEffect[iPos].enabled=true;

				AniTickMgr.Instance.UTIL_Move(ausHitEffect[iPos].gameObject,14,matrixPosX[ix],matrixPosY[iy]);
			}
			else
			{
				this.ausHitEffect[iPos].enabled=true;
			}
		}
		
			//sound...   
		if(ssInfo.iCount>4)
		{
			SOUND.Instance.play(SOUNDCH.EFFECT_VOICE, SOUNDIDX.VS_CRE_MEGA, 0f, false);
		}
		else
		{
			SOUND.Instance.play(SOUNDCH.EFFECT_VOICE, SOUNDIDX.VS_CRE_POWER, 0f, false);
		}
		
			AniTickMgr.Instance.UTIL_TimeCallBack(this.gameObject,"OnPowerMegaFocusEffect",ssInfo,0.18f);
	}
	
	/// <summary>
	/// Hides the cells by the positions stored in the entry, which SetScrollDownSpecialListY may
	/// have shifted. It then unlists the entry and returns it to the pool.
	/// </summary>
	void OnPowerMegaFocusEffect(cShowSpecialInfo sInfo)
	{
		for(int i=0;i<sInfo.iCount;i++)
		{
			this.ausHitEffect[sInfo.aiMatrixPos[i]].enabled=false;
		}
		showSList.Remove(sInfo);
		cssRecycler.freeObject(sInfo);
	}

	#endregion
	/// <summary>
	/// Ignored while the mark is already showing. Otherwise the mark jumps to (x, y), then moves
	/// back to its saved spot with scale and blend animations, and is hidden 0.2 s later.
	/// </summary>
	public void ShowCreateBubble(float x,float y)
	{
		if(this.usBubbleMark.enabled) return;

		Vector3 vp=this.usBubbleMark.transform.localPosition;
		vp.x=x;
		vp.y=y;
		this.usBubbleMark.transform.localPosition=vp;

		this.usBubbleMark.enabled=true;
		long iAni=AniTickMgr.Instance.AddAniObject(this.usBubbleMark.gameObject);
		AniTickMgr.Instance.SetAniMove(iAni,10,posBubbleMark[0],posBubbleMark[1],0);

		AniTickMgr.Instance.SetAniScale(iAni,5,1.4f,AniTickMgr.Instance.aniEx_OneTurn);
		AniTickMgr.Instance.SetAniBlend(iAni,this.usBubbleMark,10,1,0.1f,0);
		AniTickMgr.Instance.EnableActiveMode(iAni,true,AniTickMgr.aniAutoDel);

		AniTickMgr.Instance.UTIL_TimeCallBack(this.gameObject,"OnBubbleMarkOff",null,0.2f);
	}
	void OnBubbleMarkOff()
	{
		this.usBubbleMark.enabled=false;
	}

	#region MegaFrameEffect
	/// <summary>
	/// Takes the next free slot in the mega star ring. If the cursor slot is busy, it walks forward
	/// up to 200 slots, wrapping from 199 to 0; if every slot is busy, the spawn is dropped. The
	/// new star gets lifetime 1.0 and a spread chosen by iVec, and the cursor then moves past it.
	/// </summary>
	void ShowAddMegaStar(int lineIndex,int iVec,float x,float y)
	{
		if(ausMegaStar[iCheckStarPoint].enabled)
		{
			for(int i=0;i<ciMegaStarCount;i++)
			{
				if(false==(iCheckStarPoint>=199))
				{
					iCheckStarPoint++;
				}
				else
				{
					iCheckStarPoint=0;
				}
				if(ausMegaStar[iCheckStarPoint].enabled==false)
				{
					break;
				}
			}
			if(ausMegaStar[iCheckStarPoint].enabled)
			{
				return;
			}
		}

		Vector3 vp=ausMegaStar[iCheckStarPoint].transform.localPosition;
		
		if(iVec<2)
		{
			vp.x= x + BlockScrollManager.Instance.GetRandomFloatMegaStarHalfPos();
			vp.y= y + BlockScrollManager.Instance.GetRandomFloatMegaStarPos();

		}
		else
		{
			vp.x= x + BlockScrollManager.Instance.GetRandomFloatMegaStarPos();
			vp.y= y + BlockScrollManager.Instance.GetRandomFloatMegaStarHalfPos();			
		}

		ausMegaStar[iCheckStarPoint].transform.localPosition=vp;
		ausMegaStar[iCheckStarPoint].enabled=true;
			
		aiMegaStarLineIndex[iCheckStarPoint]=lineIndex;
		afMegaStarDelay[iCheckStarPoint]=1.0f;
			Color cc=ausMegaStar[iCheckStarPoint].color;
			cc.a=1;
			ausMegaStar[iCheckStarPoint].color=cc;
		
			if(false==(iCheckStarPoint>=199))
			{
				iCheckStarPoint++;
			}
			else
			{
				iCheckStarPoint=0;
			}
	}
	/// <summary>
	/// Same slot search as the four-argument overload, but with full spread in both axes and a
	/// longer lifetime of 1.5. ShowMegaHitCrossBar uses it for the opening burst.
	/// </summary>
	void ShowAddMegaStar(int lineIndex,float x,float y)
	{
		if(ausMegaStar[iCheckStarPoint].enabled)
		{
			for(int i=0;i<ciMegaStarCount;i++)
			{
				if(false==(iCheckStarPoint>=199))
				{
					iCheckStarPoint++;
				}
				else
				{
					iCheckStarPoint=0;
				}
				if(ausMegaStar[iCheckStarPoint].enabled==false)
				{
					break;
				}
			}
			if(ausMegaStar[iCheckStarPoint].enabled)
			{
				return;
			}
		}
		
		Vector3 vp=ausMegaStar[iCheckStarPoint].transform.localPosition;

		vp.x= x + BlockScrollManager.Instance.GetRandomFloatMegaStarPos();
		vp.y= y + BlockScrollManager.Instance.GetRandomFloatMegaStarPos();
		
		ausMegaStar[iCheckStarPoint].transform.localPosition=vp;
		ausMegaStar[iCheckStarPoint].enabled=true;
		
		aiMegaStarLineIndex[iCheckStarPoint]=lineIndex;
		afMegaStarDelay[iCheckStarPoint]=1.5f;
		Color cc=ausMegaStar[iCheckStarPoint].color;
		cc.a=1;
		ausMegaStar[iCheckStarPoint].color=cc;
		
		if(false==(iCheckStarPoint>=199))
		{
			iCheckStarPoint++;
		}
		else
		{
			iCheckStarPoint=0;
		}
	}

	/// <summary>
	/// Hides the stars spawned for one bar index, whether still alive or not.
	/// </summary>
	void ResetMegaStar(int lineIndex)
	{
		for(int i=0;i<ciMegaStarCount;i++)
		{
			if(aiMegaStarLineIndex[i]==lineIndex)
			{
				ausMegaStar[i].enabled=false;
			}
		}
	}
	
	/// <summary>
	/// Also sets every line index to -1, so no later per-bar reset matches these stars.
	/// </summary>
	void ResetMegaStar() 
	{
		for(int i=0;i<ciMegaStarCount;i++)
		{
			ausMegaStar[i].enabled=false;
			aiMegaStarLineIndex[i]=-1;
		}
	}
 
 
	/// <summary>
	/// Returns the first free slot from 0 to 4, or -1 when all are in use. A slot's four bars are
	/// enabled and hidden together, so its first bar stands for the whole slot.
	/// </summary>
	int GetEmptyMegaHitCrossBar()
	{
		for(int i=0;i<5;i++)
		{
			if(ausMegaHit[i*4].enabled==false)
			{
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// Flies four bars in from 960 units above, below, left and right of (x, y) to meet there, and
	/// spawns 3 stars on each. When no slot is free, it logs and returns before touching the pause
	/// count. OnMegaHitCrossBarOff hides the slot 0.9 s later.
	/// </summary>
	public void ShowMegaHitCrossBar(float x,float y)
	{

		int iIndex=GetEmptyMegaHitCrossBar();
		if(iIndex==-1)
		{
			Debug.Log("ShowMegaHitCrossBar, #ERROR index == -1");
			return;
		}

		int iLineIndex=iIndex;

		iIndex*=4;

		Vector3 vp=ausMegaHit[iIndex].transform.localPosition;
		vp.x=x;vp.y=y+ 960f; 
		ausMegaHit[iIndex].transform.localPosition=vp;

		long iAnimTickObj=AniTickMgr.Instance.AddAniObject(ausMegaHit[iIndex].gameObject);
		AniTickMgr.Instance.SetAniMove(iAnimTickObj,30,x,y,0);
		
		ausMegaHit[iIndex].enabled=true;

		AniTickMgr.Instance.EnableActiveMode(iAnimTickObj,true,AniTickMgr.aniAutoDel);
			
		iIndex++;
		vp=ausMegaHit[iIndex].transform.localPosition;
		vp.x=x;vp.y=y-960f;
		ausMegaHit[iIndex].transform.localPosition=vp;

		iAnimTickObj=AniTickMgr.Instance.AddAniObject(ausMegaHit[iIndex].gameObject);
		AniTickMgr.Instance.SetAniMove(iAnimTickObj,30,x,y,0);
		
		ausMegaHit[iIndex].enabled=true;	

		AniTickMgr.Instance.EnableActiveMode(iAnimTickObj,true,AniTickMgr.aniAutoDel);

		iIndex++;
		vp=ausMegaHit[iIndex].transform.localPosition;
		vp.x=x-960f;vp.y=y;
		ausMegaHit[iIndex].transform.localPosition=vp;

		iAnimTickObj=AniTickMgr.Instance.AddAniObject(ausMegaHit[iIndex].gameObject);
		AniTickMgr.Instance.SetAniMove(iAnimTickObj,30,x,y,0);
		
		ausMegaHit[iIndex].enabled=true;
		AniTickMgr.Instance.EnableActiveMode(iAnimTickObj,true,AniTickMgr.aniAutoDel);

		iIndex++;
		vp=ausMegaHit[iIndex].transform.localPosition;
		vp.x=x+960f;vp.y=y;
		ausMegaHit[iIndex].transform.localPosition=vp;
		
		iAnimTickObj=AniTickMgr.Instance.AddAniObject(ausMegaHit[iIndex].gameObject);
		AniTickMgr.Instance.SetAniMove(iAnimTickObj,30,x,y,0);
		
		ausMegaHit[iIndex].enabled=true;	
		AniTickMgr.Instance.EnableActiveMode(iAnimTickObj,true,AniTickMgr.aniAutoDel);

		bMegaShow=true;

		// iIndex was advanced to the slot's last bar, so it is rewound to the slot's first bar for
		// the star burst.
		iIndex=iLineIndex*4;

			//for star
		for(int i=0;i<4;i++)
		{
			for(int j=0;j<3;j++)
			{
				this.ShowAddMegaStar(iIndex,ausMegaHit[iIndex].transform.localPosition.x,ausMegaHit[iIndex].transform.localPosition.y);				
			}
			iIndex++;
		}
			
		// The callback gets the slot number, not the bar index. The pause-effect count raised on
		// the next line is released there.
		AniTickMgr.Instance.UTIL_TimeCallBack(this.gameObject,"OnMegaHitCrossBarOff",iLineIndex,0.9f);
		SceneMain.Instance.IncPauseEffectCount();
	}
	/// <summary>
	/// Converts the slot to its first bar and hides all four bars and the stars spawned for each.
	/// Update then stops mega stepping once no bar in any slot remains enabled.
	/// </summary>
	void OnMegaHitCrossBarOff(int index)
	{
		index*=4;
		this.ausMegaHit[index].enabled=false;
		
		lock(objMegaStarSync)
		{
			this.ResetMegaStar(index);
		}
		
		index++;
		this.ausMegaHit[index].enabled=false;
		lock(objMegaStarSync)
		{
			this.ResetMegaStar(index);
		}

		index++;
		this.ausMegaHit[index].enabled=false;
		lock(objMegaStarSync)
		{
			this.ResetMegaStar(index);
		}
		index++;
		this.ausMegaHit[index].enabled=false;
		lock(objMegaStarSync)
		{
			this.ResetMegaStar(index);
		}

		SceneMain.Instance.DecPauseEffectCount();
	}

	#endregion

	#region BombFrameEffect

	/// <summary>
	/// Bomb version of the ring allocation, with lifetime 1.0. Code 2 spreads narrowly in x, code 0
	/// narrowly in y, and the diagonal codes widely in both axes. It also records the code so
	/// Update knows the drift axis.
	/// </summary>
	void ShowAddBombStar(int lineIndex,int iVec,float x,float y)
	{
		if(ausBombStar[iCheckBombStarPoint].enabled)
		{
			for(int i=0;i<ciBombStarCount;i++)
			{
				if(false==(iCheckBombStarPoint>=(ciBombStarCount-1)))
				{
					iCheckBombStarPoint++;
				}
				else
				{
					iCheckBombStarPoint=0;
				}
				if(this.ausBombStar[iCheckBombStarPoint].enabled==false)
				{
					break;
				}
			}
			if(ausBombStar[iCheckBombStarPoint].enabled)
			{
				return;
			}
		}
		
		Vector3 vp=ausBombStar[iCheckBombStarPoint].transform.localPosition;
		
		if(iVec==2)
		{
			vp.x= x + BlockScrollManager.Instance.GetRandomFloatMegaStarHalfPos();
			vp.y= y + BlockScrollManager.Instance.GetRandomFloatMegaStarPos();

		}
		else if(iVec==0)
		{
			vp.x= x + BlockScrollManager.Instance.GetRandomFloatMegaStarPos();
			vp.y= y + BlockScrollManager.Instance.GetRandomFloatMegaStarHalfPos();			
		}
		else
		{
			vp.x= x + BlockScrollManager.Instance.GetRandomFloatMegaStarPos();
			vp.y= y + BlockScrollManager.Instance.GetRandomFloatMegaStarPos();
		}
		
		ausBombStar[iCheckBombStarPoint].transform.localPosition=vp;
		ausBombStar[iCheckBombStarPoint].enabled=true;
		
		aiBombStarLineIndex[iCheckBombStarPoint]=lineIndex;
		afBombStarDelay[iCheckBombStarPoint]=1.0f;
		aiBombStarVec[iCheckBombStarPoint]=iVec;
		Color cc=ausBombStar[iCheckBombStarPoint].color;
		cc.a=1;
		ausBombStar[iCheckBombStarPoint].color=cc;
		
		if(false==(iCheckBombStarPoint>=99))
		{
			iCheckBombStarPoint++;
		}
		else
		{
			iCheckBombStarPoint=0;
		}
	}
	/// <summary>
	/// Same slot search as ShowAddBombStar, with full spread in both axes and lifetime 1.5.
	/// ShowBombHitCrossBar uses it for the opening burst.
	/// </summary>
	void StartAddBombStar(int lineIndex,int iVec,float x,float y)
	{
		if(ausBombStar[iCheckBombStarPoint].enabled)
		{
			for(int i=0;i<ciBombStarCount;i++)
			{
				if(false==(iCheckBombStarPoint>=99))
				{
					iCheckBombStarPoint++;
				}
				else
				{
					iCheckBombStarPoint=0;
				}
				if(ausBombStar[iCheckBombStarPoint].enabled==false)
				{
					break;
				}
			}
			if(ausBombStar[iCheckBombStarPoint].enabled)
			{
				return;
			}
		}
		
		Vector3 vp=ausBombStar[iCheckBombStarPoint].transform.localPosition;
		
		vp.x= x + BlockScrollManager.Instance.GetRandomFloatMegaStarPos();
		vp.y= y + BlockScrollManager.Instance.GetRandomFloatMegaStarPos();
		
		ausBombStar[iCheckBombStarPoint].transform.localPosition=vp;
		ausBombStar[iCheckBombStarPoint].enabled=true;
		
		aiBombStarLineIndex[iCheckBombStarPoint]=lineIndex;
		afBombStarDelay[iCheckBombStarPoint]=1.5f;
		aiBombStarVec[iCheckBombStarPoint]=iVec;
		Color cc=ausBombStar[iCheckBombStarPoint].color;
		cc.a=1;
		ausBombStar[iCheckBombStarPoint].color=cc;
		
		if(false==(iCheckBombStarPoint>=99))
		{
			iCheckBombStarPoint++;
		}
		else
		{
			iCheckBombStarPoint=0;
		}
	}
	
	/// <summary>
	/// Hides the bomb stars spawned for one bar index.
	/// </summary>
	void ResetBombStar(int lineIndex)
	{
		for(int i=0;i<ciBombStarCount;i++)
		{
			if(aiBombStarLineIndex[i]==lineIndex)
			{
				ausBombStar[i].enabled=false;
			}
		}
	}
	
	void ResetBombStar() 
	{
		for(int i=0;i<ciBombStarCount;i++)
		{
			ausBombStar[i].enabled=false;
			aiBombStarLineIndex[i]=-1;
		}
	}

	/// <summary>
	/// Returns the first free slot from 0 to 4, or -1. A slot is free when its first bar (index
	/// i*2) is hidden.
	/// </summary>
	int GetEmptyBombHitCrossBar()
	{
		for(int i=0;i<5;i++)
		{
			if(this.ausBombHit[i*2].enabled==false)
			{
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// Flies two bars from 960 units away on opposite sides to meet at (x, y), then spawns 4 stars
	/// on each bar. Each bar's rotation is first reset to afBombQt, then turned. Code 0 comes from
	/// left and right (0 and 180 degrees), 1 from upper-left and lower-right (315 and 135), 2 from
	/// above and below (270 and 90), 3 from upper-right and lower-left (225 and 45).
	/// </summary>
	void ShowBombHitCrossBar(cArgBlock cArg)
	{
		int iVec=cArg.iValue_0; 
		float x=cArg.fValue_0;
		float y=cArg.fValue_1;

		Vector3 v3Rotate=new Vector3(0,0,1) ;
		int iIndex=GetEmptyBombHitCrossBar();

		if(iIndex==-1)
		{
			Debug.Log("ShowBombHitCrossBar, #ERROR index == -1");
			return;
		}
	
		int iLineIndex=iIndex;
		Vector3 vp;
		Quaternion qt;
		long iAnimTickObj;
		
		iIndex*=2;

		// Both bars share the code. Update passes it when spawning trail stars for either bar.
		this.aiBombHitVec[iIndex]=iVec;
		this.aiBombHitVec[iIndex+1]=iVec;


		if(iVec==0) 
		{
			qt=ausBombHit[iIndex].transform.localRotation;
			qt.x=afBombQt[0];
			qt.y=afBombQt[1];
			qt.z=afBombQt[2];
			qt.w=afBombQt[3];
			
			ausBombHit[iIndex].transform.localRotation=qt;

			vp=ausBombHit[iIndex].transform.localPosition;
			vp.x=x-960f;vp.y=y;
			ausBombHit[iIndex].transform.localPosition=vp;
		
			iAnimTickObj=AniTickMgr.Instance.AddAniObject(ausBombHit[iIndex].gameObject);
			AniTickMgr.Instance.SetAniMove(iAnimTickObj,30,x,y,0);
		
			ausBombHit[iIndex].enabled=true;
		
			AniTickMgr.Instance.EnableActiveMode(iAnimTickObj,true,AniTickMgr.aniAutoDel);

			//rotate
			iIndex++;
			qt=ausBombHit[iIndex].transform.localRotation;
			qt.x=afBombQt[0];
			qt.y=afBombQt[1];
			qt.z=afBombQt[2];
			qt.w=afBombQt[3];

			ausBombHit[iIndex].transform.localRotation=qt;
			ausBombHit[iIndex].transform.Rotate(v3Rotate*180);

			vp=ausBombHit[iIndex].transform.localPosition;
			vp.x=x+960f;vp.y=y;
			ausBombHit[iIndex].transform.localPosition=vp;
			
			iAnimTickObj=AniTickMgr.Instance.AddAniObject(ausBombHit[iIndex].gameObject);
			AniTickMgr.Instance.SetAniMove(iAnimTickObj,30,x,y,0);
						
			ausBombHit[iIndex].enabled=true;
		
			AniTickMgr.Instance.EnableActiveMode(iAnimTickObj,true,AniTickMgr.aniAutoDel);

		}		
		else if(iVec==1) // top left
		{			
			qt=ausBombHit[iIndex].transform.localRotation;
			qt.x=afBombQt[0];
			qt.y=afBombQt[1];
			qt.z=afBombQt[2];
			qt.w=afBombQt[3];
			ausBombHit[iIndex].transform.localRotation=qt;

			ausBombHit[iIndex].transform.Rotate(v3Rotate*315);

			vp=ausBombHit[iIndex].transform.localPosition;
			vp.x=x-960f;vp.y=y+960f;
			ausBombHit[iIndex].transform.localPosition=vp;
			
			iAnimTickObj=AniTickMgr.Instance.AddAniObject(ausBombHit[iIndex].gameObject);
			AniTickMgr.Instance.SetAniMove(iAnimTickObj,30,x,y,0);
						
			ausBombHit[iIndex].enabled=true;
		
			AniTickMgr.Instance.EnableActiveMode(iAnimTickObj,true,AniTickMgr.aniAutoDel);

			//rotate
			iIndex++;
			qt=ausBombHit[iIndex].transform.localRotation;
			qt.x=afBombQt[0];
			qt.y=afBombQt[1];
			qt.z=afBombQt[2];
			qt.w=afBombQt[3];
			ausBombHit[iIndex].transform.localRotation=qt;
			ausBombHit[iIndex].transform.Rotate(v3Rotate*135);

			vp=ausBombHit[iIndex].transform.localPosition;
			vp.x=x+960f;vp.y=y-960f;
			ausBombHit[iIndex].transform.localPosition=vp;

			iAnimTickObj=AniTickMgr.Instance.AddAniObject(ausBombHit[iIndex].gameObject);
			AniTickMgr.Instance.SetAniMove(iAnimTickObj,30,x,y,0);
						
			ausBombHit[iIndex].enabled=true;

			AniTickMgr.Instance.EnableActiveMode(iAnimTickObj,true,AniTickMgr.aniAutoDel);
		}
		else if(iVec==2) //top, bottom  
		{
			qt=ausBombHit[iIndex].transform.localRotation;
			qt.x=afBombQt[0];
			qt.y=afBombQt[1];
			qt.z=afBombQt[2];
			qt.w=afBombQt[3];
			ausBombHit[iIndex].transform.localRotation=qt;

			ausBombHit[iIndex].transform.Rotate(v3Rotate*270);

			vp=ausBombHit[iIndex].transform.localPosition;
			vp.x=x;vp.y=y+960f;  
			ausBombHit[iIndex].transform.localPosition=vp;
		
			iAnimTickObj=AniTickMgr.Instance.AddAniObject(ausBombHit[iIndex].gameObject);
			AniTickMgr.Instance.SetAniMove(iAnimTickObj,30,x,y,0);
			
			ausBombHit[iIndex].enabled=true;
			AniTickMgr.Instance.EnableActiveMode(iAnimTickObj,true,AniTickMgr.aniAutoDel);

			//rotate
			iIndex++;
			qt=ausBombHit[iIndex].transform.localRotation;
			qt.x=afBombQt[0];
			qt.y=afBombQt[1];
			qt.z=afBombQt[2];
			qt.w=afBombQt[3];
			ausBombHit[iIndex].transform.localRotation=qt;
			ausBombHit[iIndex].transform.Rotate(v3Rotate*90);
			
			vp=ausBombHit[iIndex].transform.localPosition;
			vp.x=x;vp.y=y-960f;
			ausBombHit[iIndex].transform.localPosition=vp;
		
			iAnimTickObj=AniTickMgr.Instance.AddAniObject(ausBombHit[iIndex].gameObject);
			AniTickMgr.Instance.SetAniMove(iAnimTickObj,30,x,y,0);
			
			ausBombHit[iIndex].enabled=true;
			AniTickMgr.Instance.EnableActiveMode(iAnimTickObj,true,AniTickMgr.aniAutoDel);
		}
		else if(iVec==3) // top right
		{
			qt=ausBombHit[iIndex].transform.localRotation;
			qt.x=afBombQt[0];
			qt.y=afBombQt[1];
			qt.z=afBombQt[2];
			qt.w=afBombQt[3];
			ausBombHit[iIndex].transform.localRotation=qt;
			ausBombHit[iIndex].transform.Rotate(v3Rotate*225);

			vp=ausBombHit[iIndex].transform.localPosition;
			vp.x=x+960f;vp.y=y+960f;
			ausBombHit[iIndex].transform.localPosition=vp;

			iAnimTickObj=AniTickMgr.Instance.AddAniObject(ausBombHit[iIndex].gameObject);
			AniTickMgr.Instance.SetAniMove(iAnimTickObj,30,x,y,0);
			
			ausBombHit[iIndex].enabled=true;
			AniTickMgr.Instance.EnableActiveMode(iAnimTickObj,true,AniTickMgr.aniAutoDel);
			
			//rotate
			iIndex++;
			qt=ausBombHit[iIndex].transform.localRotation;
			qt.x=afBombQt[0];
			qt.y=afBombQt[1];
			qt.z=afBombQt[2];
			qt.w=afBombQt[3];
			ausBombHit[iIndex].transform.localRotation=qt;
			ausBombHit[iIndex].transform.Rotate(v3Rotate*45);

			vp=ausBombHit[iIndex].transform.localPosition;
			vp.x=x-960f;vp.y=y-960f;
			ausBombHit[iIndex].transform.localPosition=vp;
			
			iAnimTickObj=AniTickMgr.Instance.AddAniObject(ausBombHit[iIndex].gameObject);
			AniTickMgr.Instance.SetAniMove(iAnimTickObj,30,x,y,0);
			
			ausBombHit[iIndex].enabled=true;	
			AniTickMgr.Instance.EnableActiveMode(iAnimTickObj,true,AniTickMgr.aniAutoDel);
		}

		bBombShow=true;

		// Rewinds from the slot's second bar to its first for the star burst.
		iIndex=iLineIndex*2;
			
		//for star
		for(int i=0;i<2;i++)
		{
			for(int j=0;j<4;j++)
			{
				this.StartAddBombStar(iIndex,aiBombHitVec[iIndex],this.ausBombHit[iIndex].transform.localPosition.x,this.ausBombHit[iIndex].transform.localPosition.y);				
			}
			iIndex++;
		}
		
		// Hides the slot after 0.9 s, and the pause-effect count raised next is released in that
		// callback.
		AniTickMgr.Instance.UTIL_TimeCallBack(this.gameObject,"OnBombHitCrossBarOff",iLineIndex,0.9f);
		SceneMain.Instance.IncPauseEffectCount();

	}
	/// <summary>
	/// Converts the slot to its first bar, hides both bars and their stars, and releases the
	/// pause-effect count taken by ShowBombHitCrossBar.
	/// </summary>
	void OnBombHitCrossBarOff(int index) 
	{
		index*=2;
		this.ausBombHit[index].enabled=false;
		lock(objBombStarSync)
		{
			this.ResetBombStar(index);
		}
		
		index++;
		this.ausBombHit[index].enabled=false;
		lock(objBombStarSync)
		{
			this.ResetBombStar(index);
		}
		SceneMain.Instance.DecPauseEffectCount();		
	}
#endregion
	
}
