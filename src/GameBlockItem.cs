/*
 * Drives one block tile's face sprite (usItem) and background glow (usBack) from its kind index,
 * face index and BLOCK_MODE status. Kinds below 7 are ordinary blocks drawn as "B{index}_{face}",
 * kind 7 is a bubble and kind 8 a bomb, and both of those keep their animation frame in
 * iBubbleIndex. EnableBackFocus sets the mode and then calls SetItemIndex or SetFaceIndex to
 * redraw. The idle, touch and animation methods then step faces, frames and glow rotation.
 */
using UnityEngine;

public class GameBlockItem : MonoBehaviour
{
	private const int iMaxIndex = 8;

	
	public UISprite usItem;
	public UISprite usBack;

	public int iIndex;
	public int iFaceIndex;

	public int iBubbleIndex;
	public int iHitBubbleIndex;

	public int iMatrixX;
	public int iMatrixY;

	public bool bEnableTouch;
	public bool bEnableLock;
	public bool bDestroyed;
	public bool bDestroyReserve;
	public bool bShowDestroyed;
	public bool bScrollLock;

	public float fScrollDelay;
	public float fDestroyEffectDelay;
	public float fDestroyEffectBombDelay;
	public float fStepX;
	public float fStepY;

	public int iHitLevel;
	public int iReadyHitEffectOrder;
	public int iReadyHitOnTouchTrueStep;
	public int iReturnSourcePos;
	public int iReturnSwapPos;

	public GameBlockItem gbReturnSwapPos;
	public bool bPicked;
	public bool bEffectMask = true;

	public BLOCK_MODE STATUS;	
	public BLOCK_MODE hitSpecialMain;
	
	/// <summary>
	/// Set to the Z axis in Start. Until Start runs it is the zero vector, so OnMegaPowerBackAni
	/// would not rotate anything.
	/// </summary>
	private Vector3 vForRotate;

	public GameBlockItem()
	{
	}

	void Start ()
	{
		vForRotate = new Vector3(0, 0, 1);

		// The glow starts hidden; only EnableBackFocus with POWER or MEGA shows it.
		usBack.enabled = false;

		hitSpecialMain = BLOCK_MODE.NORMAL;
	}

	public void EnableWindow(bool onOff)
	{
	}

	/// <summary>
	/// Kind 7 becomes a bubble only if STATUS is already BUBBLE, as EnableBackFocus arranges.
	/// Otherwise kind 7 becomes a random ordinary block with face 1. Kind 8 becomes a bomb and
	/// leaves STATUS unchanged. Any other kind takes the given face and resets STATUS to NORMAL.
	/// The glow is hidden in every case.
	/// </summary>
	public void SetItemIndex( int index, int faceIndex )
	{
		iIndex = index;
		if (iIndex == 7) 
		{
			if(STATUS == BLOCK_MODE.BUBBLE)
			{
				iBubbleIndex = BlockScrollManager.Instance.GetRandomBlockIndex();
				// Sprite numbers are one-based, so iBubbleIndex 0 shows "BB_1". Bubbles get a
				// fixed 120x120 scale instead of MakePixelPerfect.
				usItem.spriteName = "BB_"+(iBubbleIndex+1);

				Vector3 scale = usItem.transform.localScale;
				scale.x = 120; scale.y=120;
				usItem.transform.localScale = scale;
			}else
			{
				iFaceIndex = 1;
				iIndex = BlockScrollManager.Instance.GetRandomBlockIndex();
				usItem.spriteName = "B"+iIndex+"_"+iFaceIndex;
				usItem.MakePixelPerfect();

				STATUS = BLOCK_MODE.NORMAL;
			}
		}
		else if (iIndex == 8) 
		{
			iBubbleIndex = BlockScrollManager.Instance.GetRandom4Index();
			iFaceIndex = 1;
			usItem.spriteName = "bomb_"+(iBubbleIndex+1);
			usItem.MakePixelPerfect();
		}
		else {
			iFaceIndex = faceIndex;
			usItem.spriteName = "B"+index+"_"+faceIndex;
			usItem.MakePixelPerfect();

			STATUS = BLOCK_MODE.NORMAL;
		}

		if (usBack.enabled == true) {
			usBack.enabled = false;
		}


	}

	public void SetFaceIndex(int faceIndex)
	{
		// Bubbles and bombs (kind 7 and above) have no face frames, so face changes are ignored
		// for them.
		if (iIndex >= 7)
		{
			return;
		}
		iFaceIndex = faceIndex;
		
		usItem.spriteName = "B"+iIndex+"_"+iFaceIndex;
		usItem.MakePixelPerfect();
		
		// MEGA and POWER blocks keep their glow through face changes; any other block loses it.
		if (STATUS != BLOCK_MODE.MEGA && STATUS != BLOCK_MODE.POWER)
		{
			usBack.enabled = false;
		}

	}

	public void SetFaceAniOnIdle()
	{
		// Faces 2 and above (the touched face, or MEGA's face 3) are left alone, so idle toggling
		// only moves between faces 0 and 1.
		if (iFaceIndex >= 2)
		{
			return;
		}

		SetFaceIndex(0);
	}

	public void SetFaceNormalOnIdle()
	{
		if (iFaceIndex >= 2) 
		{
			return;
		}
		
		SetFaceIndex(1);
	}

	public void SetRandomBubble()
	{
		if(iIndex == 7) 
		{
			// Cycles through seven frames, 0 to 6; from 6 it wraps to 0 and shows "BB_1".
			if(iBubbleIndex < 6)
			{
				iBubbleIndex += 1;
			}else{
				iBubbleIndex = 0;
			}
			
			usItem.spriteName = "BB_"+(iBubbleIndex+1);
			Vector3 scale = usItem.transform.localScale;
			if (scale.x != 120) {
				scale.x = 120; scale.y=120;
				usItem.transform.localScale = scale;
			}
		} 
	}

	public void SetBombAni()
	{
		if(iIndex == 8) 
		{
			// Cycles through four bomb frames, 0 to 3.
			if(iBubbleIndex < 3)
			{
				iBubbleIndex += 1;
			}else{
				iBubbleIndex = 0;
			}
			
			usItem.spriteName = "bomb_"+(iBubbleIndex+1);
			usItem.MakePixelPerfect();
		}
	}

	/// <summary>
	/// STATUS is assigned before SetFaceIndex runs, so SetFaceIndex sees POWER or MEGA and keeps
	/// the glow just enabled. Turning the focus off only hides the glow and leaves STATUS as it
	/// was.
	/// </summary>
	public void EnableBackFocus( bool onOff, BLOCK_MODE mode, int index )
	{
		if (onOff) {
			STATUS = mode;
			if (mode == BLOCK_MODE.POWER) {
				usBack.spriteName = "backlight_white";
				usBack.enabled = onOff;
				usBack.MakePixelPerfect ();
				iIndex = index;
				SetFaceIndex (1);
			} else if (mode == BLOCK_MODE.MEGA) {
				usBack.spriteName = "backlight_red";
				usBack.enabled = onOff;
				usBack.MakePixelPerfect ();

				iIndex = index;
				SetFaceIndex (3);
			} else if(mode == BLOCK_MODE.BUBBLE) {
				SetItemIndex(7, 0);
			} else if(mode == BLOCK_MODE.BOMB) {
				SetItemIndex(8, 0);
			}		
		} else {
			usBack.enabled = onOff;
		}
	}

	public void OnTouchFace()
	{
		// A MEGA block keeps its face 3. Any other block shows face 2 until OnRestoreFace redraws
		// the stored iFaceIndex.
		if (STATUS != BLOCK_MODE.MEGA)
		{
			usItem.spriteName = "B"+iIndex+"_2";
		}
	}

	public void OnRestoreFace()
	{
		if (STATUS != BLOCK_MODE.MEGA)
		{
			usItem.spriteName = "B"+iIndex+"_"+iFaceIndex;
		}
	}

	public void OnMegaPowerBackAni()
	{
		// Each call turns the glow about Z by -15 degrees for MEGA or +10 degrees for POWER.
		if (!usBack.enabled) return;
		if (STATUS == BLOCK_MODE.MEGA)
		{
			usBack.transform.Rotate(vForRotate * -15.0f);
		}
		else if (STATUS == BLOCK_MODE.POWER)
		{
			usBack.transform.Rotate(vForRotate * 10.0f);
		}
	}
}
