using UnityEngine;
using System.Collections.Generic;

public class BlockScrollManager : MonoBehaviour
{
	/// <summary>
	/// One run of three or more found by HitSearch. iVector 0 is a run along y at a fixed x
	/// (iRowOrCol holds x, iStartPos the first y); iVector 1 is a run along x at a fixed y
	/// (iRowOrCol holds y, iStartPos the first x). When a later run crosses this one,
	/// iTotalHitCount becomes the sum of both counts, iSpotPos the crossing coordinate on this
	/// run's axis, and iChainLinkIndex the slot of the crossing entry, which itself keeps a total
	/// of 0.
	/// </summary>
	private struct stCheckHitBlockLink
	{
		public int	iVector;
		public int	iBlockIndex;
		public int	iRowOrCol;
		public int	iStartPos;
		public int	iHitCount;
		public int	iChainLinkIndex;
		public int	iSpotPos;
		public int	iTotalHitCount;
	};

	/// <summary>
	/// Run records for the current HitSearch, filled from slot 0 up to iCheckHitBlockLinkCount and
	/// restarted on every search; sized one past the 49 cells, so 50 slots.
	/// </summary>
	stCheckHitBlockLink[]			CHBLink = new stCheckHitBlockLink[ciMatrixCount+1];
	private const int				ciMaxHitableSave = 2;
	private const float				cfSBAniTurnDelay = 0.1f;
	private const int				ciEntryBlockGems = 8;

	public const int				ciMatrixBlocks = 7;
	public const int				ciMatrixLines = 7;
	public const int				ciMatrixCount = (ciMatrixBlocks*ciMatrixLines);
	private const float				cfGemItemWidth = 90;
	private const float				cfGemItemHeight = 90;
	private const float				cfCreateDefaultY = 360;
	/// <summary>
	/// Delay added per cell of distance in mega and bomb blasts, so cells further from the source
	/// burst later; a cell two steps away waits 2 * cfMegaHitStepDelay.
	/// </summary>
	private const float				cfMegaHitStepDelay = 0.08510638f;

	
	/// <summary>
	/// Set in Awake, so the last board object to wake is the one reached through it.
	/// </summary>
	public static BlockScrollManager	Instance;

	public GameObject				pfGemItem;	//PrefabGem
	/// <summary>
	/// Parent panel under which InitializeMatrix creates the 49 block objects.
	/// </summary>
	public UIPanel					upRoot;
	/// <summary>
	/// Board state; Update runs its logic only when this compares at least PLAYING, and
	/// OnGemItemClick accepts taps only at exactly PLAYING.
	/// </summary>
	public GAME_STATUS				GameStatus;

	/// <summary>
	/// MEGA or POWER blocks reached by a bubble while not touchable; they are destroyed later,
	/// after CheckDisableObject moves them from iReadyHitOnTouchTrueStep 1 to 2 and HitSearch finds
	/// them touchable.
	/// </summary>
	private List<GameBlockItem>		readyHitList = null;
	private	bool					bCheckHit;
	/// <summary>
	/// True when any column was still moving, waiting for ordered effects, or a power/mega creation
	/// effect was showing on the previous step; bombs are not fired and the hint is not shown while
	/// it is set.
	/// </summary>
	private bool					bPrevMoveState;
	private float					fAppFpsTick;
	/// <summary>
	/// Number of possible moves, 0 to 2, last stored by GetMatrixHitable or GetMatrixHitableBubble;
	/// a value of 0 makes GetHitablePos search again.
	/// </summary>
	private int						iUpdateRefreshHitCount;
	private int						hitTurnCount;
	/// <summary>
	/// Its parity chooses between the two hint candidates in GetHitablePos, so successive hints
	/// alternate.
	/// </summary>
	private int						iHitableRandomCount;

	/// <summary>
	/// Up to two cells from which a swap can make a match, filled by GetMatrixHitable and read by
	/// GetHitablePos.
	/// </summary>
	private int[]					matrixHitableX = null;
	private int[]					matrixHitableY = null;
	private int[]					aiCountGemIndexs = null;
	private int[]					aiCheckGemIndexs = null;
	private int						iCheckHitBlockLinkCount;
	/// <summary>
	/// Counter and flag that make CheckDisableObject lower every pending iReadyHitEffectOrder by
	/// one on every third step while ordered effects are waiting.
	/// </summary>
	private int						iOnDiscountHitOrderCall;
	private bool					bOnDiscountHitOrderCall;
	private float					fIdleAniTick;
	private float					fSBRefreshTick;
	private int						iSBRefreshTick;

	/// <summary>
	/// Board cells at x*7+y. Entries are exchanged as blocks move, and each block's iMatrixX and
	/// iMatrixY must always equal its slot, since many methods read a block's coordinates to find
	/// its neighbours.
	/// </summary>
	private GameBlockItem[]			matrixGems = null;
	/// <summary>
	/// Per-column height at which the next spawned block is placed; UpdateScrollLine and
	/// SeekCreatePositionY keep it above the column's highest block.
	/// </summary>
	private float[]					createPositionY = null;
	private float[]					matrixPosX = null;
	private float[]					matrixPosY = null;
	/// <summary>
	/// Reference-space units per screen pixel, 640 / width and 960 / height, set in Awake and used
	/// to compare touches with block positions.
	/// </summary>
	private float					fScreenRateW;
	private float					fScreenRateH;
	/// <summary>
	/// Pending POWER/MEGA creations from SetPowerMegaHit; aiMatrixPos[0] is the focus cell that
	/// CheckDisableObject turns into the special block, and iCount how many matched cells were
	/// collected.
	/// </summary>
	private List<cShowSpecialInfo>	specialList = null;
	/// <summary>
	/// Pools for special entries and chain batches, created with sizes 12 and 8; both are reset
	/// whenever a board is built.
	/// </summary>
	private cShowSpecialInfoRecycler	cssRecycler = new cShowSpecialInfoRecycler(12);
	private cArrayBlockInfoRecycler		cabRecycler = new cArrayBlockInfoRecycler(8);
	private int[]					aiMegaSearch = null;

	/// <summary>
	/// Selected block and the touch data used to find its swap direction; blockPick and blockHome
	/// values are in the centred 640x960 space, while mouseClickPos keeps raw screen pixels for
	/// drag tracking.
	/// </summary>
	private GameBlockItem			clickedBlock = null;
	private float					mouseClickPosX;
	private float					mouseClickPosY;
	private float					blockPickPosX;
	private float					blockPickPosY;
	private float					blockHomePosX;
	private float					blockHomePosY;
	private bool					bLockItemClick = false;

	/// <summary>
	/// Shuffled tables read in a cycle by the GetRandom methods; each cursor is incremented before
	/// reading and wraps to 0 at its table length.
	/// </summary>
	private int						iRMatrixIndex;
	private int[]					aiRMPosTable = null;
	private int						iRBTableCur;
	private int[]					aiRBIndexTable = null;
	private int						iRB4TableCur;
	private int[]					aiRB4IndexTable = null;
	private int						iRB5TableCur;
	private int[]					aiRB5IndexTable = null;
	private int						iRB3TableCur;
	private int[]					aiRB3IndexTable = null;
	/// <summary>
	/// New blocks spawned during the current step; CheckDisableObject raises it through
	/// ShiftPushRejectIndex and Update reads it after all columns.
	/// </summary>
	private int						iAddRejectObjectCount;
	/// <summary>
	/// True when at least one column this step was held back by ordered effects;
	/// iReadyHitEffectOrderCount is that count for the column last processed.
	/// </summary>
	private bool					bIsReadyHitEffectOrder;
	private int						iReadyHitEffectOrderCount;
	/// <summary>
	/// Index of each block spawned during the current step at its line, or -1 elsewhere; each
	/// column is cleared at the start of CheckDisableObject, so only this step's spawns remain for
	/// ManualSetupOfRejectObject.
	/// </summary>
	private int[]					rejectMatrix = new int[ciMatrixCount];
	/// <summary>
	/// Per-colour count of blocks removed by collapses; when any colour reaches 30 all counts reset
	/// and that spawn becomes a bomb.
	/// </summary>
	private int[]					aiNewBombIndexCount = new int[ciMatrixBlocks];

	/// <summary>
	/// Table lengths are multiples of the value ranges they cycle through (147 = 21 x 7, 120 = 30 x
	/// 4, 60 = 12 x 5, 45 = 15 x 3), so every value occurs equally often in each full cycle.
	/// </summary>
	private const int				ciRBlockIndexMgr = 147;
	private const int				ciRBlock4IndexMgr = 120;
	private const int				ciRBlock5IndexMgr = 60;
	private const int				ciRBlock3IndexMgr = 45;
	private const float				cfDelayForHitShow = 0.021276595f;
	/// <summary>
	/// Fall and swap motion: cfBlockMoveStepY is the default first fall step, each step grows by
	/// cfBlockMoveRatioStep of itself up to cfBlockStepMaxLimit, and swaps start at 14 units per
	/// step.
	/// </summary>
	private const float				cfOrderMoveStep = 0.94f;
	private const float				cfBlockMoveStepY = 5.3f;
	private const float				cfBlockMoveRatioStep = 0.12f;
	private const float				cfBlockMoveRatioMul = 0.03f;
	private const float				cfBlockMoveRatioMinLimit = 0.2f;
	private const float				cfBlockStepMaxLimit = 35.0f;
	private const float				cfBlockPickingMoveStepX = 14.0f;
	private const float				cfBlockPickingMoveStepY = 14.0f;
	


	/// <summary>
	/// Blocks that are currently bubble, bomb, power or mega, scanned for animation and for chain
	/// hits; RefreshSpecialBlock drops entries whose status has fallen back.
	/// </summary>
	private List<GameBlockItem>		specialBlockList = null;
	/// <summary>
	/// Blocks that landed after a player swap that made a match; HitSearch uses them to tell player
	/// matches from cascades and to place new special blocks on the moved cell.
	/// </summary>
	private List<GameBlockItem>		pickedBlockList = null;

	private GameBlockItem			changedGemItem = null;

	private GameBlockItem			swapSrcGemItem = null;
	private GameBlockItem			swapDestGemItem = null;


	/// <summary>
	/// Drag tracking state: set when a block is selected, cleared on button release or once
	/// iMouseCheckVector picks a direction (1 = y+1, 2 = x+1, 3 = y-1, 4 = x-1).
	/// </summary>
	private	bool					bCheckMouseVector;
	private	int						iChangedVector;
	private	int						iMouseCheckVector;
	private const float				cfMouseCheckLimit = 10.0f;


	/// <summary>
	/// Fixed logic step used by Update's scheduler and by every per-step countdown;
	/// cfAutoFPSBalanceLimit is how far behind the schedule may fall before it restarts from the
	/// current time.
	/// </summary>
	private const float				cfFPS = 0.021276595f;
	private const float				cfAutoFPSBalanceLimit = 0.031914894f;

	/// <summary>
	/// Whether each column was moving on the previous step; a column that has just stopped requests
	/// a new HitSearch.
	/// </summary>
	private bool[]					bSaveScrollStates;

	private bool bCreateBubble;
	private bool bCreateMega;
	private bool bCreatePower;
	/// <summary>
	/// Bubble and bomb taps waiting for Update to fire them; bombs stay queued while the board is
	/// moving.
	/// </summary>
	private List<GameBlockItem>	listClickedBubbleItem;

	

	/// <summary>
	/// Bubble effect: destroys every block whose iIndex equals index and is not already destroyed,
	/// returning how many were destroyed. Destroyed blocks get level 3, the 2.0 delay that
	/// CheckDisableObject treats as a first burst, and the chain order. bPowerMega is raised when a
	/// MEGA or POWER block is among them so the caller fires the chain.
	/// </summary>
	private int SetDestroyFromBubbleHit( int index, int iReadyHitOrder, ref bool bPowerMega )
	{
		int score = 0;

		GameBlockItem item;
		for (int c = 0; c < ciMatrixCount; c++)
		{
			item = matrixGems[c];
			if (item.iIndex == index && !item.bDestroyed)
			{
				// An untouchable MEGA or POWER block is deferred instead of destroyed: step 1
				// makes CheckDisableObject show its effect and move it to step 2, and HitSearch
				// destroys it once it is touchable again.
				if (item.STATUS == BLOCK_MODE.MEGA || item.STATUS == BLOCK_MODE.POWER)
				{
					if (!item.bEnableTouch)
					{
						item.iReadyHitOnTouchTrueStep = 1;
						item.fDestroyEffectDelay = 2.0f;
						readyHitList.Add(item);
						continue;
					}
				}

				score++;
				item.bEnableTouch = false;
				item.bDestroyed = true;
				item.iHitLevel = 3;
				item.fDestroyEffectDelay = 2.0f;
				item.iReadyHitEffectOrder = iReadyHitOrder;

				if (item.STATUS == BLOCK_MODE.MEGA || item.STATUS == BLOCK_MODE.POWER)
					bPowerMega = true;
			}
		}

		return score;
	}

	/// <summary>
	/// Bomb effect: destroys a straight line through the bomb in the direction stored in
	/// iBubbleIndex, bomb cell excluded, taking only touchable, not destroyed blocks with status
	/// below BUBBLE. 0 runs along x at line y, 2 along y in column x, 1 the diagonal where x falls
	/// as y rises, and any other value the diagonal where both fall or rise together. Blocks get
	/// level 6, and the count is returned.
	/// </summary>
	private int SetDestroyFromBombHit( GameBlockItem bombItem, int iReadyHitOrder, ref bool bPowerMega )
	{
		int x = bombItem.iMatrixX;
		int y = bombItem.iMatrixY;
		int bombVector = bombItem.iBubbleIndex;
		int score = 0;
		int step = 0;
		int line;
		GameBlockItem item;

		if (bombVector == 0)
		{
			for (int i = x - 1; i >= 0; i--)
			{
				item = matrixGems[i * 7 + y];
				if (item.bEnableTouch && !item.bDestroyed && item.STATUS < BLOCK_MODE.BUBBLE)
				{
					score++;
					step++;
					item.bEnableTouch = false;
					item.bDestroyed = true;
					item.iHitLevel = 6;
					item.fDestroyEffectDelay = 2.0f;
					// step counts only blocks actually hit on this side, so a skipped block leaves
					// no gap in the outward delay sequence.
					item.fDestroyEffectBombDelay = step * cfMegaHitStepDelay;
					item.iReadyHitEffectOrder = iReadyHitOrder;
					if (item.STATUS == BLOCK_MODE.MEGA || item.STATUS == BLOCK_MODE.POWER)
						bPowerMega = true;
				}
			}

			step = 0;
			for (int i = x + 1; i < 7; i++)
			{
				item = matrixGems[i * 7 + y];
				if (item.bEnableTouch && !item.bDestroyed && item.STATUS < BLOCK_MODE.BUBBLE)
				{
					score++;
					step++;
					item.bEnableTouch = false;
					item.bDestroyed = true;
					item.iHitLevel = 6;
					item.fDestroyEffectDelay = 2.0f;
					item.fDestroyEffectBombDelay = step * cfMegaHitStepDelay;
					item.iReadyHitEffectOrder = iReadyHitOrder;
					if (item.STATUS == BLOCK_MODE.MEGA || item.STATUS == BLOCK_MODE.POWER)
						bPowerMega = true;
				}
			}
			return score;
		}

		line = y;
		if (bombVector == 1)
		{
			step = 0;
			// Example for direction 1 from (3, 3): (2, 4), (1, 5) and (0, 6) on this side, then
			// (4, 2), (5, 1) and (6, 0) on the other.
			for (int i = x - 1; i >= 0; i--)
			{
				// line is moved before each use and the walk stops when it would leave the board,
				// so the diagonal ends at whichever edge comes first.
				if (line < 6)
					line++;
				else
					break;

				item = matrixGems[i * 7 + line];
				if (item.bEnableTouch && !item.bDestroyed && item.STATUS < BLOCK_MODE.BUBBLE)
				{
					score++;
					step++;
					item.bEnableTouch = false;
					item.bDestroyed = true;
					item.iHitLevel = 6;
					item.fDestroyEffectDelay = 2.0f;
					item.fDestroyEffectBombDelay = step * cfMegaHitStepDelay;
					item.iReadyHitEffectOrder = iReadyHitOrder;
					if (item.STATUS == BLOCK_MODE.MEGA || item.STATUS == BLOCK_MODE.POWER)
						bPowerMega = true;
				}
			}

			line = y;
			step = 0;
			for (int i = x + 1; i < 7; i++)
			{
				if (line > 0)
					line--;
				else
					break;

				item = matrixGems[i * 7 + line];
				if (item.bEnableTouch && !item.bDestroyed && item.STATUS < BLOCK_MODE.BUBBLE)
				{
					score++;
					step++;
					item.bEnableTouch = false;
					item.bDestroyed = true;
					item.iHitLevel = 6;
					item.fDestroyEffectDelay = 2.0f;
					item.fDestroyEffectBombDelay = step * cfMegaHitStepDelay;
					item.iReadyHitEffectOrder = iReadyHitOrder;
					if (item.STATUS == BLOCK_MODE.MEGA || item.STATUS == BLOCK_MODE.POWER)
						bPowerMega = true;
				}
			}
			return score;
		}

		if (bombVector == 2)
		{
			step = 0;
			for (int i = y - 1; i >= 0; i--)
			{
				item = matrixGems[x * 7 + i];
				if (item.bEnableTouch && !item.bDestroyed && item.STATUS < BLOCK_MODE.BUBBLE)
				{
					score++;
					step++;
					item.bEnableTouch = false;
					item.bDestroyed = true;
					item.iHitLevel = 6;
					item.fDestroyEffectDelay = 2.0f;
					item.fDestroyEffectBombDelay = step * cfMegaHitStepDelay;
					item.iReadyHitEffectOrder = iReadyHitOrder;
					if (item.STATUS == BLOCK_MODE.MEGA || item.STATUS == BLOCK_MODE.POWER)
						bPowerMega = true;
				}
			}

			step = 0;
			for (int i = y + 1; i < 7; i++)
			{
				item = matrixGems[x * 7 + i];
				if (item.bEnableTouch && !item.bDestroyed && item.STATUS < BLOCK_MODE.BUBBLE)
				{
					score++;
					step++;
					item.bEnableTouch = false;
					item.bDestroyed = true;
					item.iHitLevel = 6;
					item.fDestroyEffectDelay = 2.0f;
					item.fDestroyEffectBombDelay = step * cfMegaHitStepDelay;
					item.iReadyHitEffectOrder = iReadyHitOrder;
					if (item.STATUS == BLOCK_MODE.MEGA || item.STATUS == BLOCK_MODE.POWER)
						bPowerMega = true;
				}
			}
			return score;
		}

		line = y;
		step = 0;
		for (int i = x - 1; i >= 0; i--)
		{
			if (line > 0)
				line--;
			else
				break;

			item = matrixGems[i * 7 + line];
			if (item.bEnableTouch && !item.bDestroyed && item.STATUS < BLOCK_MODE.BUBBLE)
			{
				score++;
				step++;
				item.bEnableTouch = false;
				item.bDestroyed = true;
				item.iHitLevel = 6;
				item.fDestroyEffectDelay = 2.0f;
				item.fDestroyEffectBombDelay = step * cfMegaHitStepDelay;
				item.iReadyHitEffectOrder = iReadyHitOrder;
				if (item.STATUS == BLOCK_MODE.MEGA || item.STATUS == BLOCK_MODE.POWER)
					bPowerMega = true;
			}
		}

		line = y;
		step = 0;
		for (int i = x + 1; i < 7; i++)
		{
			if (line < 6)
				line++;
			else
				break;

			item = matrixGems[i * 7 + line];
			if (item.bEnableTouch && !item.bDestroyed && item.STATUS < BLOCK_MODE.BUBBLE)
			{
				score++;
				step++;
				item.bEnableTouch = false;
				item.bDestroyed = true;
				item.iHitLevel = 6;
				item.fDestroyEffectDelay = 2.0f;
				item.fDestroyEffectBombDelay = step * cfMegaHitStepDelay;
				item.iReadyHitEffectOrder = iReadyHitOrder;
				if (item.STATUS == BLOCK_MODE.MEGA || item.STATUS == BLOCK_MODE.POWER)
					bPowerMega = true;
			}
		}
		return score;
	}
	
	/// <summary>
	/// Marks one cell destroyed with level 3 and the 2.0 first-burst delay, without scoring or
	/// chain handling.
	/// </summary>
	private void SetDestroyFromBubbleHitDirect( int pos )
	{
		GameBlockItem item = matrixGems[pos];
		item.bEnableTouch = false;
		item.bDestroyed = true;
		item.iHitLevel = 3;
		item.fDestroyEffectDelay = 2.0f;
	}

	private void SetScrollDelayForBubbleEffect( int x, int y, float delay )
	{
	}

	/// <summary>
	/// Fires a bubble or bomb whose hit level is above 0. Its status becomes NONE so it is not
	/// fired again, iHitBubbleIndex keeps its bubble index and hitSpecialMain the kind for
	/// CheckDisableObject's effects. The destroyed count feeds the score popup, gauge, score, hit
	/// count and combo, and any destroyed MEGA or POWER starts the chain through ApplyPowerMegaHit.
	/// </summary>
	private void ApplyBubbleHit( GameBlockItem blockItem, int iReadyHitOrder )
	{
		if (blockItem.iHitLevel > 0)
		{
			bool	bPowerMega = false;
			int		score;

			if(blockItem.STATUS == BLOCK_MODE.BUBBLE)
			{
				score = SetDestroyFromBubbleHit(blockItem.iBubbleIndex, iReadyHitOrder, ref bPowerMega);

				// Status is cleared before scoring so specialBlockList scans treat the block as
				// spent; DelSpecialBlockList removes it right away.
				blockItem.STATUS = BLOCK_MODE.NONE;
				blockItem.iHitBubbleIndex = blockItem.iBubbleIndex;
				blockItem.hitSpecialMain = BLOCK_MODE.BUBBLE;
				DelSpecialBlockList(blockItem);

				SceneMain.Instance.ShowHitScore(matrixPosX[blockItem.iMatrixX], matrixPosY[blockItem.iMatrixY], score);
				SceneMain.Instance.AddGage(score);
				SceneMain.Instance.AddGameScore(score);
				SceneMain.Instance.AddHitCount(score);
				SceneMain.Instance.CheckInHitForCombo(iReadyHitOrder);

				// Chained blasts use the same order as this hit; ApplyPowerMegaHit raises it for
				// each further wave.
				if (bPowerMega)
					ApplyPowerMegaHit(iReadyHitOrder);
			}
			else if(blockItem.STATUS == BLOCK_MODE.BOMB)
			{
				score = SetDestroyFromBombHit(blockItem, iReadyHitOrder, ref bPowerMega);

				blockItem.STATUS = BLOCK_MODE.NONE;
				blockItem.iHitBubbleIndex = blockItem.iBubbleIndex;
				blockItem.hitSpecialMain = BLOCK_MODE.BOMB;
				DelSpecialBlockList(blockItem);

				SceneMain.Instance.ShowHitScore(matrixPosX[blockItem.iMatrixX], matrixPosY[blockItem.iMatrixY], score);
				SceneMain.Instance.AddGage(score);
				SceneMain.Instance.AddGameScore(score);
				SceneMain.Instance.AddHitCount(score);
				SceneMain.Instance.CheckInHitForCombo(iReadyHitOrder);

				if (bPowerMega)
					ApplyPowerMegaHit(iReadyHitOrder);
			}
		}
	}

	/// <summary>
	/// Returns the position of the first block with status at or above MEGA, scanning diagonals of
	/// constant x+y from the (6, 6) corner down to (0, 0), or -1 when there is none. The first loop
	/// covers x+y from 12 down to 6 and the second from 6 down to 0, so the middle diagonal is
	/// checked twice.
	/// </summary>
	public int GetLastBonusSpecialBlockPos()
	{
		// 3 3 3 3 3 3 1 
		// 3 3 3 3 3 1 1
		// 3 3 3 3 1 1 1
		// 3 3 3 1 1 1 1
		// 3 3 1 1 1 1 1
		// 3 1 1 1 1 1 1
		// 1 1 1 1 1 1 1
		int lineCount = 1;
		GameBlockItem chkItem;

		for (int c = 0; c < 7; c++)
		{
			for (int i = 0; i < lineCount; i++)
			{
				// On pass c the cells have x+y = 12 - c; for c 1 they are (5, 6) then (6, 5).
				int x = 6 - c + i;
				int y = 6 - i;

				int pos = x * 7 + y;
				chkItem = matrixGems[pos];
				if (chkItem.STATUS >= BLOCK_MODE.MEGA)
					return pos;
			}
			lineCount++;
		}

		lineCount = 7;
		for (int c = 6; c >= 0; c--)
		{
			for (int i = 0; i < lineCount; i++)
			{
				int x = c - i;
				int y = 0 + i;

				int pos = x * 7 + y;
				chkItem = matrixGems[pos];
				if (chkItem.STATUS >= BLOCK_MODE.MEGA)
					return pos;
			}
			lineCount--;
		}

		return -1;
	}
	
    /// <summary>
    /// Fires the special block at pos on request and returns whether anything fired. Bubbles and
    /// bombs go through ApplyBubbleHit with level 5 or 7; MEGA and POWER blast directly and then
    /// chain with the next order, so chained blasts show one wave later. A block of any other
    /// status returns false.
    /// </summary>
    public bool SpecialHitProcess( int pos, int iReadyHitOrder )
	{
		GameBlockItem chkItem = matrixGems[pos];
		if(chkItem.STATUS >= BLOCK_MODE.BUBBLE)
		{
			// A bomb is refused while the board moved on the last step, matching how queued bomb
			// taps wait in Update.
			if (bPrevMoveState)
			{
				if (chkItem.STATUS == BLOCK_MODE.BOMB)
					return false;
			}
			chkItem.bEnableTouch = false;
			chkItem.bDestroyed = true;
			if (chkItem.STATUS == BLOCK_MODE.BOMB)
				chkItem.iHitLevel = 7;
			else 
				chkItem.iHitLevel = 5;
			chkItem.fDestroyEffectDelay = (2.0f);

			chkItem.hitSpecialMain = BLOCK_MODE.BUBBLE;
            
			ApplyBubbleHit(chkItem, iReadyHitOrder);

			
			return true;
		}
		else
		{
			int x = pos/7;
        	int y = pos%7;

            if(chkItem.STATUS == BLOCK_MODE.MEGA)
			{
				chkItem.bEnableTouch = false;
				chkItem.bDestroyed = true;

				chkItem.iHitLevel = 3;
				ApplyMegaHit(x, y, iReadyHitOrder);

				// Status is cleared after the blast and before the chain, so ApplyPowerMegaHit
				// does not fire this block a second time; RefreshSpecialBlock later drops it from
				// specialBlockList.
				chkItem.STATUS = BLOCK_MODE.NONE;
				chkItem.hitSpecialMain = BLOCK_MODE.MEGA;
				
				ApplyPowerMegaHit(iReadyHitOrder + 1);
				
				SOUND.Instance.play(SOUNDCH.EFFECT_VOICE, SOUNDIDX.VS_HIT_MEGA, 0f, false);
				return true;
			}
			if(chkItem.STATUS == BLOCK_MODE.POWER)
			{
				SOUND.Instance.play(SOUNDCH.EFFECT_VOICE, SOUNDIDX.VS_HIT_POWER, 0f, false);
				chkItem.bEnableTouch = false;
				chkItem.bDestroyed = true;

				chkItem.iHitLevel = 2;
				ApplyPowerBlockHit(x, y, iReadyHitOrder);

				chkItem.STATUS = BLOCK_MODE.NONE;
				chkItem.hitSpecialMain = BLOCK_MODE.POWER;

				ApplyPowerMegaHit(iReadyHitOrder + 1);

				return true;
			}
		}
		return false;
	}

	
	/// <summary>
	/// Allocates scratch buffers: nine counters indexed by block index, a seven-slot window buffer
	/// (six slots used by 3x2 windows, four by lines), and room for two hint candidates.
	/// </summary>
	private void ResetGEM()
	{
		aiCountGemIndexs = new int[9];
		aiCheckGemIndexs = new int[7];
		matrixHitableX = new int[2];
		matrixHitableY = new int[2];
	}

	
	public Vector2 GetMatrixPositionXY(int nBlock, int nLine)
	{
		float posX = 0;
		float posY = 0;

		int refNum = 3;
		if (nBlock < refNum)
		{
			posX = (refNum - nBlock) * cfGemItemWidth;
            posX = -posX;
		}
        else if (nBlock > refNum)
        {
            posX = (nBlock - refNum) * cfGemItemWidth;
        }

		refNum = 3;
		if (nLine < refNum)
		{
			posY = (refNum - nLine) * cfGemItemHeight;
			posY = -posY;
		}
        else if (nLine > refNum)
        {
            posY = (nLine - refNum) * cfGemItemHeight;
        }

        return new Vector2(posX, posY);
	}
	
	/// <summary>
	/// pos is x*7+y, from 0 to 48.
	/// </summary>
	public GameBlockItem GetMatrixBlockItem(int pos)
	{
		return matrixGems[pos];
	}
	public GameBlockItem GetMatrixBlockItem(int x, int y)
	{
		return GetMatrixBlockItem(x * 7 + y);
	}


	public int GetBlockIndexInMatrix(int x, int y)
	{
		return matrixGems[x * 7 + y].iIndex;
	}
	public int GetBlockFaceInMatrix(int x, int y)
	{
		return matrixGems[x * 7 + y].iFaceIndex;
	}

	/// <summary>
	/// The three-argument form sets both index and face through SetItemIndex; the two-argument form
	/// changes only the face.
	/// </summary>
	public void SetBlockFaceInMatrix(int x, int y, int iIndex, int face)
	{
		matrixGems[x * 7 + y].SetItemIndex(iIndex, face);
	}
	public void SetBlockFaceInMatrix(int x, int y, int face)
	{
		matrixGems[x * 7 + y].SetFaceIndex(face);
	}

	/// <summary>
	/// Lowest destroyed line in column nBlock, or -1; CheckDisableObject calls it once per collapse
	/// pass.
	/// </summary>
	private int GetLinePosOfDestroyed(int nBlock)
	{
		int pos = nBlock * 7;
		if (matrixGems[pos].bDestroyed)			return 0;
		pos++;
		if (matrixGems[pos].bDestroyed)			return 1;
		pos++;
		if (matrixGems[pos].bDestroyed)			return 2;
		pos++;
		if (matrixGems[pos].bDestroyed)			return 3;
		pos++;
		if (matrixGems[pos].bDestroyed)			return 4;
		pos++;
		if (matrixGems[pos].bDestroyed)			return 5;
		pos++;
		if (matrixGems[pos].bDestroyed)			return 6;
		
		return -1;
	}


	/// <summary>
	/// Number of destroyed cells in column nBlock, 0 to 7.
	/// </summary>
	private int GetCountOfDestroyed(int nBlock)
	{
		int result = 0;

		int pos = nBlock * 7;
		if (matrixGems[pos].bDestroyed)		result++;
		pos++;
		if (matrixGems[pos].bDestroyed)		result++;
		pos++;
		if (matrixGems[pos].bDestroyed)		result++;
		pos++;
		if (matrixGems[pos].bDestroyed)		result++;
		pos++;
		if (matrixGems[pos].bDestroyed)		result++;
		pos++;
		if (matrixGems[pos].bDestroyed)		result++;
		pos++;
		if (matrixGems[pos].bDestroyed)		result++;

		return result;
	}
	

	/// <summary>
	/// Measures the runs a block makes at its current slot: contiguous touchable, not destroyed
	/// blocks of the same index along y and along x, each count including the spot. A direction
	/// adds its length only from 3 up, and index 7 never matches. Example: two equal blocks at
	/// higher y, none lower, and one equal along x: y gives 3, the x pair of 2 is ignored, result
	/// 3.
	/// </summary>
	private int PeekHitSearchOnSpot(GameBlockItem spotGemItem)
	{
		int x = spotGemItem.iMatrixX;
		int y = spotGemItem.iMatrixY;
		int spotIndex = spotGemItem.iIndex;
		if (spotIndex == 7)											return 0;

		int retValue = 0;										//return val

		int count = 1;
		int pos = x * 7;

		GameBlockItem gemItem;
		for (int i = y + 1; i < 7; i++)
		{
			gemItem = matrixGems[pos + i];
			if (gemItem.bEnableTouch && !gemItem.bDestroyed && gemItem.iIndex == spotIndex)
				count++;
			else
				break;
		}
		for (int i = y - 1; i >= 0; i--)
		{
			gemItem = matrixGems[pos + i];
			if (gemItem.bEnableTouch && !gemItem.bDestroyed && gemItem.iIndex == spotIndex)
				count++;
			else
				break;
		}
		if (3 <= count)											retValue = count;

		count = 1;
		for (int i = x + 1; i < 7; i++)
		{
			gemItem = matrixGems[i * 7 + y];
			if (gemItem.bEnableTouch && !gemItem.bDestroyed && gemItem.iIndex == spotIndex)
				count++;
			else
				break;
		}
		for (int i = x - 1; i >= 0; i--)
		{
			gemItem = matrixGems[i * 7 + y];
			if (gemItem.bEnableTouch && !gemItem.bDestroyed && gemItem.iIndex == spotIndex)
				count++;
			else
				break;
		}
		if (3 <= count)										retValue += count;

		return retValue;
	}




	/// <summary>
	/// Appends a run with no crossing yet: no link, no spot, total equal to its own count. The
	/// number of runs must stay within CHBLink's 50 slots.
	/// </summary>
	private void AddCheckHitBlockLinkList(int iVector, int blockIndex, int iRowOrCol, int iStartPos, int iHitCount)
	{
		CHBLink[iCheckHitBlockLinkCount].iVector					= iVector;
		CHBLink[iCheckHitBlockLinkCount].iBlockIndex				= blockIndex;
		CHBLink[iCheckHitBlockLinkCount].iRowOrCol					= iRowOrCol;
		CHBLink[iCheckHitBlockLinkCount].iStartPos					= iStartPos;
		CHBLink[iCheckHitBlockLinkCount].iHitCount					= iHitCount;
		CHBLink[iCheckHitBlockLinkCount].iChainLinkIndex			= -1;
		CHBLink[iCheckHitBlockLinkCount].iSpotPos					= -1;
		CHBLink[iCheckHitBlockLinkCount].iTotalHitCount				= iHitCount;

		iCheckHitBlockLinkCount++;
	}

	/// <summary>
	/// Adds a run and, when it crosses an earlier run of the same index on the other axis, links
	/// them. They cross when the new run's line lies within the old run's span and the old run's
	/// column lies within the new run's span. Example: old run at x 2, y 1..3, new run at y 2, x
	/// 0..2: they meet at (2, 2), so the old entry gets total 6 and spot 2. Only the first crossing
	/// found is joined.
	/// </summary>
	private void SearchCheckHitBlockLinkList(int iVector, int blockIndex, int iRowOrCol, int iStartPos, int iHitCount)
	{
		for (int c = 0; c < iCheckHitBlockLinkCount; c++)
		{
			if(CHBLink[c].iVector	== iVector			)									continue;
			if(CHBLink[c].iBlockIndex	!= blockIndex	)									continue;
			if(CHBLink[c].iStartPos	> iRowOrCol			)									continue;
			if(iRowOrCol							>= (CHBLink[c].iStartPos+CHBLink[c].iHitCount))			continue;
			if(iStartPos				> CHBLink[c].iRowOrCol)									continue;
			if(CHBLink[c].iRowOrCol >= (iStartPos+iHitCount))							continue;

			CHBLink[c].iTotalHitCount	= CHBLink[c].iHitCount + iHitCount;
			CHBLink[c].iChainLinkIndex	= iCheckHitBlockLinkCount;
			CHBLink[c].iSpotPos			= iRowOrCol;
			AddCheckHitBlockLinkList(iVector, blockIndex, iRowOrCol, iStartPos, iHitCount);
			// The new entry records the same crossing with total 0, so the pair is acted on only
			// through the old entry.
			CHBLink[iCheckHitBlockLinkCount - 1].iTotalHitCount	= 0;
			return;
		}

		AddCheckHitBlockLinkList(iVector, blockIndex, iRowOrCol, iStartPos, iHitCount);
	}

	/// <summary>
	/// Points the spot of the first run with total above 3 that contains (x, y) at that cell and
	/// returns true; later runs containing the cell keep their spot. Returns false when none does.
	/// </summary>
	private bool PickFocusSpecialHitBlockLink(int x, int y)
	{
		for (int c = 0; c < iCheckHitBlockLinkCount; c++)
		{
			if (CHBLink[c].iTotalHitCount <= 3)
				continue;

			if (CHBLink[c].iVector == 0)
			{
				if (CHBLink[c].iRowOrCol != x)
					continue;

				if (CHBLink[c].iStartPos > y)
					continue;

				if (CHBLink[c].iStartPos + CHBLink[c].iHitCount <= y)
					continue;

				CHBLink[c].iSpotPos = y;
			}
			else
			{
				if (CHBLink[c].iRowOrCol != y)
					continue;

				if (CHBLink[c].iStartPos > x)
					continue;

				if (CHBLink[c].iStartPos + CHBLink[c].iHitCount <= x)
					continue;

				CHBLink[c].iSpotPos = x;
			}

			return true;
		}
		return false;
	}

	/// <summary>
	/// Containment test of (x, y) against one run, using the same axis rules as
	/// PickFocusSpecialHitBlockLink but ignoring the run's total.
	/// </summary>
	private bool isFocusSpecialHitBlockLink(stCheckHitBlockLink linkInfo, int x, int y)
	{
		if (linkInfo.iVector == 0)
		{
			if (linkInfo.iRowOrCol != x)
				return false;

			if (linkInfo.iStartPos > y)
				return false;

			if (linkInfo.iStartPos + linkInfo.iHitCount <= y)
				return false;
		}
		else
		{
			if (linkInfo.iRowOrCol != y)
				return false;

			if (linkInfo.iStartPos > x)
				return false;

			if (linkInfo.iStartPos + linkInfo.iHitCount <= x)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Fever mode extra: turns one NORMAL block of a run into POWER. It takes the run's spot when
	/// the run's total is above 3 and a spot is set, then the cell of a picked block inside the
	/// run, and otherwise walks the run from a random offset 0..2, wrapping, to the first NORMAL
	/// block. Nothing changes when no candidate is NORMAL.
	/// </summary>
	private void AutoSetPowerBlockOnFever(stCheckHitBlockLink linkInfo, bool isLink, int ifx, int ify)
	{
		int linkPos;
		if (linkInfo.iTotalHitCount > 3)
		{
			if (linkInfo.iSpotPos != -1)
			{
				if (linkInfo.iVector == 0)
				{
					linkPos = linkInfo.iRowOrCol * 7 + linkInfo.iSpotPos;
					if (matrixGems[linkPos].STATUS == BLOCK_MODE.NORMAL)
					{
						matrixGems[linkPos].STATUS = BLOCK_MODE.POWER;
						AddSpecialBlockList(matrixGems[linkPos]);
						return;
					}
				}
				else
				{
					linkPos = linkInfo.iSpotPos * 7 + linkInfo.iRowOrCol;
					if (matrixGems[linkPos].STATUS == BLOCK_MODE.NORMAL)
					{
						matrixGems[linkPos].STATUS = BLOCK_MODE.POWER;
						AddSpecialBlockList(matrixGems[linkPos]);
						return;
					}
				}
			}
		}
		if (isLink)
		{
			linkPos = ifx * 7 + ify;
			if (matrixGems[linkPos].STATUS == BLOCK_MODE.NORMAL)
			{
				matrixGems[linkPos].STATUS = BLOCK_MODE.POWER;
				AddSpecialBlockList(matrixGems[linkPos]);
				return;
			}
		}

		if (linkInfo.iVector == 0)
		{
			int r = GetRandom3Index();
			linkPos = linkInfo.iRowOrCol * 7 + linkInfo.iStartPos;
			// The walk visits every cell of the run once. Example: r 2 in a run of 3 checks
			// offsets 2, 0, then 1.
			for (int c = 0; c < linkInfo.iHitCount; c++)
			{
				if (matrixGems[linkPos+r].STATUS == BLOCK_MODE.NORMAL)
				{
					matrixGems[linkPos+r].STATUS = BLOCK_MODE.POWER;
					AddSpecialBlockList(matrixGems[linkPos+r]);
					return;
				}
				if(r < linkInfo.iHitCount - 1)
				{
					r++;
				}
				else
				{
					r = 0;
				}

			}
		}
		else
		{
			int r = GetRandom3Index();
			for (int c = 0; c < linkInfo.iHitCount; c++)
			{
				linkPos = (linkInfo.iStartPos+r) * 7 + linkInfo.iRowOrCol;
				if (matrixGems[linkPos].STATUS == BLOCK_MODE.NORMAL)
				{
					matrixGems[linkPos].STATUS = BLOCK_MODE.POWER;
					AddSpecialBlockList(matrixGems[linkPos]);
					return;
				}
				if(r < linkInfo.iHitCount - 1)
				{
					r++;
				}
				else
				{
					r = 0;
				}
			}
		}
	}

	/// <summary>
	/// Turns the runs logged by HitSearch into pending POWER/MEGA creations. A run with total above
	/// 3 is centred on its spot: the player's moved block when it lies in the run, else the
	/// crossing, else a random cell among the first four. In fever mode every primary run also gets
	/// a POWER block through AutoSetPowerBlockOnFever.
	/// </summary>
	private void AutoSearchSpecialHitLink()
	{
		
		if (pickedBlockList.Count > 0)
		{
			for (int p = 0; p < pickedBlockList.Count; p++)
			{
				if(pickedBlockList[p].iHitLevel > 0)
					PickFocusSpecialHitBlockLink(pickedBlockList[p].iMatrixX, pickedBlockList[p].iMatrixY);
			}
		}

		for (int c = 0; c < iCheckHitBlockLinkCount; c++)
		{
			if (CHBLink[c].iTotalHitCount > 3)
			{
				if (CHBLink[c].iSpotPos != -1)
				{
					if (CHBLink[c].iVector == 0)
						AutoSetupMegaPower(0, matrixGems[CHBLink[c].iRowOrCol * 7 + CHBLink[c].iSpotPos]);
					else
						AutoSetupMegaPower(0, matrixGems[CHBLink[c].iSpotPos * 7 + CHBLink[c].iRowOrCol]);
				}
				else
				{
					// No spot means no crossing, so the total equals the run's own count of at
					// least 4, and offsets 0..3 stay inside the run.
					if (CHBLink[c].iVector == 0)
						AutoSetupMegaPower(0, matrixGems[CHBLink[c].iRowOrCol * 7 + (CHBLink[c].iStartPos+GetRandom4Index())]);
					else
						AutoSetupMegaPower(0, matrixGems[(CHBLink[c].iStartPos+GetRandom4Index()) * 7 + CHBLink[c].iRowOrCol]);
				}
			}

			// FEVER MODE POWER CREATE
			if (SceneMain.Instance.isFeverMode())
			{
				// Secondary entries of a crossing have total 0 and are skipped, so a crossing
				// receives one fever POWER through its primary entry.
				if (CHBLink[c].iTotalHitCount == 0)
					continue;

				//PUSHED BLOCK 별도 수정-------------------
				bool isFocus = false;
				if (pickedBlockList.Count > 0)
				{
					for (int p = 0; p < pickedBlockList.Count; p++)
					{
						if(pickedBlockList[p].iHitLevel < 1)
							continue;
						isFocus = isFocusSpecialHitBlockLink(CHBLink[c], pickedBlockList[p].iMatrixX, pickedBlockList[p].iMatrixY);
						if (isFocus)
						{
							AutoSetPowerBlockOnFever(CHBLink[c], true, pickedBlockList[p].iMatrixX, pickedBlockList[p].iMatrixY);
							break;
						}
					}
				}
				
				if (!isFocus)
				{
					AutoSetPowerBlockOnFever(CHBLink[c], false, 0, 0);
				}
			}
		}
	}

	/// <summary>
	/// Scans the board for runs of three or more equal touchable indices, scores and marks them,
	/// and returns the number of marked blocks, a crossing cell counting once per run; Update only
	/// tests it against 0. The first pass walks each x along y and only reserves cells, the second
	/// walks each y along x and sets bDestroyed. Runs are logged in CHBLink for
	/// AutoSearchSpecialHitLink.
	/// </summary>
	private int HitSearch()
	{
		int hitGemCount = 0;
		int hitCount = 0;
		int preNum = 0;

		// peekHitCount is 0 for matches after a player swap, when pickedBlockList is not empty,
		// and 1 for cascades; it is passed to CheckInHitForCombo, and colour sounds only play when
		// it is 0.
		int peekHitCount = pickedBlockList.Count > 0 ? 0 : 1;
		
		iCheckHitBlockLinkCount = 0;
	
		//---FROM READY LIST--------
		GameBlockItem chkItem;
		GameBlockItem delItem;
		// Deferred MEGA/POWER blocks that reached step 2 are destroyed here once touchable. The
		// list is walked from the end so Remove does not shift entries still to be visited.
		if (readyHitList.Count > 0)
		{
			for (int k = readyHitList.Count - 1; k >= 0; k--)
			{
				chkItem = readyHitList[k];
				if (chkItem.iReadyHitOnTouchTrueStep == 2 && chkItem.bEnableTouch)
				{
					chkItem.iReadyHitOnTouchTrueStep = 0;
					chkItem.bEnableTouch = false;
					chkItem.bDestroyed = true;
					chkItem.iHitLevel = 3;
					chkItem.iReadyHitEffectOrder = 0;
					hitGemCount++;
					readyHitList.Remove(chkItem);
				}
			}
		}


		//---2D AREA-------
		int matrixPos;
		for (int i = 0; i < 7; i++)
		{
			hitCount = 0;
			preNum = 0;

			for (int j = 0; j < 7; j++)
			{
				matrixPos = i * 7 + j;

				chkItem = matrixGems[matrixPos];
				
				// Starting with preNum 0 and hitCount 0 lets a first cell of index 0 begin its run
				// by counting to 1, the same result as any other index starting in the else
				// branch.
				if (chkItem.iIndex == preNum && chkItem.bEnableTouch && !chkItem.bDestroyed)
				{
					hitCount++;
				}
				else
				{
					// A run has just ended before cell j, so its cells are j-hitCount to j-1,
					// reached as matrixPos-(k+1). Example: a run at y 2..4 ends when j is 5 and
					// marks positions i*7+4, i*7+3 and i*7+2.
					if (3 <= hitCount)
					{
						hitGemCount += hitCount;
						for(int k=0; k<hitCount; k++)
						{
							int peek = matrixPos - (k+1);
							delItem = matrixGems[peek];
							delItem.bDestroyReserve = true;
							delItem.iReadyHitEffectOrder = 0;

							// Hit level grows with run length: 3 gives 1, 4 gives 2, 5 or more
							// give 3; this pass overwrites any earlier level.
							if (hitCount == 3)
							{
								delItem.iHitLevel = 1;
							}
							else if (hitCount == 4)
							{
								delItem.iHitLevel = 2;
							}
							else if (hitCount > 4)
							{
								delItem.iHitLevel = 3;
							}

							if (hitCount < 4)
							{
								// The score popup appears once per run, on the middle cell of a
								// three (k 1) or on the third cell from the end of a longer run (k
								// 2).
								if (k == 1)
									SceneMain.Instance.ShowHitScore(matrixPosX[delItem.iMatrixX], matrixPosY[delItem.iMatrixY], hitCount);
							}
							else
							{
								if (k == 2)
									SceneMain.Instance.ShowHitScore(matrixPosX[delItem.iMatrixX], matrixPosY[delItem.iMatrixY], hitCount);
							}
						}
						
						SceneMain.Instance.AddGage(hitCount);
						SceneMain.Instance.AddGameScore(hitCount);
						SceneMain.Instance.AddHitCount(hitCount);
						SceneMain.Instance.CheckInHitForCombo(peekHitCount);

						if(peekHitCount == 0)
							PlayBlockHitSound(preNum);

						// Recorded as vector 0 with x in iRowOrCol and the first y in iStartPos;
						// crossings are only looked for when the second pass adds vector 1 runs.
						AddCheckHitBlockLinkList(0, preNum, i, j-hitCount, hitCount);
					}

					// A new run starts at this cell when it is touchable; index 7 never starts one
					// and never equals preNum, so such blocks are never part of a run.
					if (chkItem.bEnableTouch)
					{
						hitCount = 1;
						preNum = chkItem.iIndex;
						if (preNum == 7)
						{
							hitCount = 0;
							preNum = 0;
						}
					}
					else
					{
						hitCount = 0;
						preNum = 0;
					}
				}
				// At the last line no later cell can end the run, so it is flushed here including
				// the current cell, hence matrixPos-k and a start of j-(hitCount-1).
				if (j == 6 && 3 <= hitCount)
				{
					hitGemCount += hitCount;
					for(int k=0; k<hitCount; k++)
					{
						int peek = matrixPos - k;
						delItem = matrixGems[peek];
						delItem.bDestroyReserve = true;
						delItem.iReadyHitEffectOrder = 0;

						if (hitCount == 3)
						{
							delItem.iHitLevel = 1;
						}
						else if (hitCount == 4)
						{
							delItem.iHitLevel = 2;
						}
						else if (hitCount > 4)
						{
							delItem.iHitLevel = 3;
						}

						if (hitCount < 4)
						{
							if (k == 1)
								SceneMain.Instance.ShowHitScore(matrixPosX[delItem.iMatrixX], matrixPosY[delItem.iMatrixY], hitCount);
						}
						else
						{
							if (k == 2)
								SceneMain.Instance.ShowHitScore(matrixPosX[delItem.iMatrixX], matrixPosY[delItem.iMatrixY], hitCount);
						}
					}
					
					SceneMain.Instance.AddGage(hitCount);
					SceneMain.Instance.AddGameScore(hitCount);
					SceneMain.Instance.AddHitCount(hitCount);
					SceneMain.Instance.CheckInHitForCombo(peekHitCount);

					if(peekHitCount == 0)
						PlayBlockHitSound(preNum);

					AddCheckHitBlockLinkList(0, preNum, i, j-(hitCount-1), hitCount);
				}
			}
		}
		// vertical
		for (int i = 0; i < 7; i++)
		{
			hitCount = 0;
			preNum = 0;

			for (int j = 0; j < 7; j++)
			{
				// Second pass: y is fixed at i and x = j walks the line, so positions step by 7.
				matrixPos = j * 7 + i;

				chkItem = matrixGems[matrixPos];

				// The !bDestroyed test still passes for cells reserved by the first pass, because
				// each cell's reservation is only turned into bDestroyed after the cell is
				// checked; this lets a cell belong to a run along y and a run along x.
				if (chkItem.iIndex == preNum && chkItem.bEnableTouch && !chkItem.bDestroyed)
				{
					hitCount++;
				}
				else
				{
					if (3 <= hitCount)
					{
						hitGemCount += hitCount;
						for(int k=0; k<hitCount; k++)
						{
							int peek = (j - (k+1)) * 7 + i;
							delItem = matrixGems[peek];
							// This pass sets bDestroyed at once and only raises the hit level, so
							// a crossing cell keeps the higher level of its two runs.
							matrixGems[peek].bDestroyed = true;
							delItem.iReadyHitEffectOrder = 0;

							if (hitCount == 3)
							{
								if (delItem.iHitLevel < 1)
									delItem.iHitLevel = 1;
							}
							else if (hitCount == 4)
							{
								if (delItem.iHitLevel < 2)
									delItem.iHitLevel = 2;
							}
							else if (hitCount > 4)
							{
								if (delItem.iHitLevel < 3)
									delItem.iHitLevel = 3;
							}


							if (hitCount < 4)
							{
								if (k == 1)
									SceneMain.Instance.ShowHitScore(matrixPosX[delItem.iMatrixX], matrixPosY[delItem.iMatrixY], hitCount);
							}
							else
							{
								if (k == 2)
									SceneMain.Instance.ShowHitScore(matrixPosX[delItem.iMatrixX], matrixPosY[delItem.iMatrixY], hitCount);
							}
						}
						
						SceneMain.Instance.AddGage(hitCount);
						SceneMain.Instance.AddGameScore(hitCount);
						SceneMain.Instance.AddHitCount(hitCount);
						SceneMain.Instance.CheckInHitForCombo(peekHitCount);

						if(peekHitCount == 0)
							PlayBlockHitSound(preNum);

						// SearchCheckHitBlockLinkList joins this run to a crossing first-pass run
						// of the same index when one exists.
						SearchCheckHitBlockLinkList(1, preNum, i, j-hitCount, hitCount);
					}

					if (chkItem.bEnableTouch)
					{
						preNum = chkItem.iIndex;
						hitCount = 1;
						if (preNum == 7)
						{
							hitCount = 0;
							preNum = 0;
						}
					}
					else
					{
						preNum = 0;
						hitCount = 0;
					}
				}

				// Every cell is visited once in this pass, so all first-pass reservations have
				// become bDestroyed by its end, before AutoSearchSpecialHitLink checks focus
				// cells.
				if (chkItem.bDestroyReserve)
				{
					chkItem.bDestroyed = true;
					chkItem.bDestroyReserve = false;
				}

				if (j == 6 && 3 <= hitCount)
				{
					hitGemCount += hitCount;
					for(int k=0; k<hitCount; k++)
					{
						int peek = (j - k) * 7 + i;
						delItem = matrixGems[peek];
						matrixGems[peek].bDestroyed = true;
						delItem.iReadyHitEffectOrder = 0;

						if (hitCount == 3)
						{
							if (delItem.iHitLevel < 1)
								delItem.iHitLevel = 1;
						}
						else if (hitCount == 4)
						{
							if (delItem.iHitLevel < 2)
								delItem.iHitLevel = 2;
						}
						else if (hitCount > 4)
						{
							if (delItem.iHitLevel < 3)
								delItem.iHitLevel = 3;
						}

						if (hitCount < 4)
						{
							if (k == 1)
								SceneMain.Instance.ShowHitScore(matrixPosX[delItem.iMatrixX], matrixPosY[delItem.iMatrixY], hitCount);
						}
						else
						{
							if (k == 2)
								SceneMain.Instance.ShowHitScore(matrixPosX[delItem.iMatrixX], matrixPosY[delItem.iMatrixY], hitCount);
						}
					}
					
					SceneMain.Instance.AddGage(hitCount);
					SceneMain.Instance.AddGameScore(hitCount);
					SceneMain.Instance.AddHitCount(hitCount);
					SceneMain.Instance.CheckInHitForCombo(peekHitCount);

					if(peekHitCount == 0)
						PlayBlockHitSound(preNum);

					SearchCheckHitBlockLinkList(1, preNum, i, j-(hitCount-1), hitCount);
				}
			}
		}

		
		// Special blocks can only be queued when at least one run was logged.
		if (iCheckHitBlockLinkCount > 0)
			AutoSearchSpecialHitLink();
			
		

		return hitGemCount;
	}

	/// <summary>
	/// The same two-pass run search as HitSearch, without scores, sounds, run logging or the
	/// deferred list; InitializeMatrix and ResetMatrix use it to reject boards that start with a
	/// match. It leaves bDestroyed and iHitLevel set on matched cells.
	/// </summary>
	private int HitSearchOnInitialize()
	{
		int hitGemCount = 0;
		int hitCount = 0;
		int preNum = 0;

		iCheckHitBlockLinkCount = 0;


		//---2D AREA-------
		int matrixPos;
		GameBlockItem chkItem;
		GameBlockItem delItem;
		for (int i = 0; i < 7; i++)
		{
			hitCount = 0;
			preNum = 0;

			for (int j = 0; j < 7; j++)
			{
				matrixPos = i * 7 + j;

				chkItem = matrixGems[matrixPos];
				
				if (chkItem.iIndex == preNum && chkItem.bEnableTouch && !chkItem.bDestroyed)
				{
					hitCount++;
				}
				else
				{
					if (3 <= hitCount)
					{
						hitGemCount += hitCount;
						for(int k=0; k<hitCount; k++)
						{
							int peek = matrixPos - (k+1);
							delItem = matrixGems[peek];
							delItem.bDestroyReserve = true;
							delItem.iReadyHitEffectOrder = 0;

							if (hitCount == 3)
							{
								delItem.iHitLevel = 1;
							}
							else if (hitCount == 4)
							{
								delItem.iHitLevel = 2;
							}
							else if (hitCount > 4)
							{
								delItem.iHitLevel = 3;
							}
						}
					}
					if (chkItem.bEnableTouch)
					{
						hitCount = 1;
						preNum = chkItem.iIndex;
						if (preNum == 7)
						{
							hitCount = 0;
							preNum = 0;
						}
					}
					else
					{
						hitCount = 0;
						preNum = 0;
					}
				}
				if (j == 6 && 3 <= hitCount)
				{
					hitGemCount += hitCount;
					for(int k=0; k<hitCount; k++)
					{
						int peek = matrixPos - k;
						delItem = matrixGems[peek];
						delItem.bDestroyReserve = true;
						delItem.iReadyHitEffectOrder = 0;

						if (hitCount == 3)
						{
							delItem.iHitLevel = 1;
						}
						else if (hitCount == 4)
						{
							delItem.iHitLevel = 2;
						}
						else if (hitCount > 4)
						{
							delItem.iHitLevel = 3;
						}
					}
				}
			}
		}
		// vertical
		for (int i = 0; i < 7; i++)
		{
			hitCount = 0;
			preNum = 0;

			for (int j = 0; j < 7; j++)
			{
				matrixPos = j * 7 + i;

				chkItem = matrixGems[matrixPos];

				if (chkItem.iIndex == preNum && chkItem.bEnableTouch && !chkItem.bDestroyed)
				{
					hitCount++;
				}
				else
				{
					if (3 <= hitCount)
					{
						hitGemCount += hitCount;
						for(int k=0; k<hitCount; k++)
						{
							int peek = (j - (k+1)) * 7 + i;
							delItem = matrixGems[peek];
							matrixGems[peek].bDestroyed = true;
							delItem.iReadyHitEffectOrder = 0;

							if (hitCount == 3)
							{
								if (delItem.iHitLevel < 1)
									delItem.iHitLevel = 1;
							}
							else if (hitCount == 4)
							{
								if (delItem.iHitLevel < 2)
									delItem.iHitLevel = 2;
							}
							else if (hitCount > 4)
							{
								if (delItem.iHitLevel < 3)
									delItem.iHitLevel = 3;
							}
						}
					}

					if (chkItem.bEnableTouch)
					{
						preNum = chkItem.iIndex;
						hitCount = 1;
						if (preNum == 7)
						{
							hitCount = 0;
							preNum = 0;
						}
					}
					else
					{
						preNum = 0;
						hitCount = 0;
					}
				}

				if (chkItem.bDestroyReserve)
				{
					chkItem.bDestroyed = true;
					chkItem.bDestroyReserve = false;
				}

				if (j == 6 && 3 <= hitCount)
				{
					hitGemCount += hitCount;
					for(int k=0; k<hitCount; k++)
					{
						int peek = (j - k) * 7 + i;
						delItem = matrixGems[peek];
						matrixGems[peek].bDestroyed = true;
						delItem.iReadyHitEffectOrder = 0;

						if (hitCount == 3)
						{
							if (delItem.iHitLevel < 1)
								delItem.iHitLevel = 1;
						}
						else if (hitCount == 4)
						{
							if (delItem.iHitLevel < 2)
								delItem.iHitLevel = 2;
						}
						else if (hitCount > 4)
						{
							if (delItem.iHitLevel < 3)
								delItem.iHitLevel = 3;
						}
					}
				}
			}
		}

		return hitGemCount;
	}



	/// <summary>
	/// Copies a 3x2 window into aiBuf: slots 0..2 are column nBlock at lines line..line+2, slots
	/// 3..5 the same lines in column nBlock+1, so slot k maps to x offset k/3 and y offset k%3.
	/// GetMatrixHitable keeps nBlock below 6 and line below 5.
	/// </summary>
	private void PeekGemIndexFromMatrixUpRight(int[] aiBuf, int nBlock, int line)
	{
		int pos = nBlock * 7 + line;
		aiBuf[0] = matrixGems[pos++].iIndex;
		aiBuf[1] = matrixGems[pos++].iIndex;
		aiBuf[2] = matrixGems[pos++].iIndex;

		// pos has advanced by 3, so adding 4 reaches the starting line in the next column.
		pos += 7 - 3;
		aiBuf[3] = matrixGems[pos++].iIndex;
		aiBuf[4] = matrixGems[pos++].iIndex;
		aiBuf[5] = matrixGems[pos++].iIndex;
	}

	//소함수
	private void PeekGemIndexFromMatrixRightUp(int[] aiBuf, int nBlock, int line)
	{
		// Copies a window three columns wide and two lines high: slots 0..2 are columns
		// nBlock..nBlock+2 at line, slots 3..5 the same columns at line+1, so slot k maps to x
		// offset k%3 and y offset k/3.
		int pos = nBlock * 7 + line;
		aiBuf[0] = matrixGems[pos].iIndex;
		aiBuf[3] = matrixGems[pos + 1].iIndex;

		pos += 7;
		aiBuf[1] = matrixGems[pos].iIndex;
		aiBuf[4] = matrixGems[pos + 1].iIndex;

		pos += 7;
		aiBuf[2] = matrixGems[pos].iIndex;
		aiBuf[5] = matrixGems[pos + 1].iIndex;
	}

	/// <summary>
	/// Copies four cells along x at a fixed line into aiBuf[0..3]; nBlock must be at most 3.
	/// </summary>
	private void PeekGemIndexFromMatrixHline(int[] aiBuf, int nBlock, int line)
	{
		int pos = nBlock * 7 + line;

		for (int i = 0; i < 4; i++)
		{
			aiBuf[i] = matrixGems[pos].iIndex;
			pos += 7;
		}
	}

	/// <summary>
	/// Copies four cells along y in one column; line must be at most 3.
	/// </summary>
	private void PeekGemIndexFromMatrixVline(int[] aiBuf, int nBlock, int line)
	{
		int pos = nBlock * 7 + line;
		for (int i = 0; i < 4; i++)
			aiBuf[i] = matrixGems[pos++].iIndex;
	}

	/// <summary>
	/// Finds up to two cells from which a swap makes a match, stores them in matrixHitableX and
	/// matrixHitableY, and returns how many were found. It tries every 3x2 and 2x3 window, then
	/// every four-cell line along x and along y, stopping at the second find; with none, bubble and
	/// bomb blocks count as moves. Entries beyond the returned count keep older values.
	/// </summary>
	private int GetMatrixHitable()
	{
		int mainCount = 0;

		matrixHitableX[0] = -1;
		matrixHitableX[1] = -1;


		//---3x2---
		for (int i = 0; i < 6; i++)
		{
			for (int j = 0; j < 5; j++)
			{
				PeekGemIndexFromMatrixUpRight(aiCheckGemIndexs, i, j);
				int ret = GetIndexHitableFrom3x2(aiCheckGemIndexs);
				if (ret != -1)
				{
					// ret is a 3x2 slot: ret/3 selects the column and ret%3 the line. Example: ret
					// 4 at i 2, j 1 gives cell (3, 2).
					matrixHitableX[mainCount] = i + (ret/3);
					matrixHitableY[mainCount] = j + (ret%3);
					mainCount++;
					if (2 <= mainCount) return mainCount;
				}
			}
		}
		for (int i = 0; i < 5; i++)
		{
			for (int j = 0; j < 6; j++)
			{
				PeekGemIndexFromMatrixRightUp(aiCheckGemIndexs, i, j);
				int ret = GetIndexHitableFrom3x2(aiCheckGemIndexs);
				if (0 <= ret)
				{
					// For the 2x3 window the mapping turns: ret%3 is the x offset and ret/3 the y
					// offset.
					matrixHitableX[mainCount] = i + (ret%3);
					matrixHitableY[mainCount] = j + (ret/3);
					mainCount++;
					if (2 <= mainCount) return mainCount;
				}
			}
		}

		//---1*4---
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				PeekGemIndexFromMatrixHline(aiCheckGemIndexs, i, j);
				int ret = GetIndexHitableFrom4(aiCheckGemIndexs);
				if (ret != -1)
				{
					matrixHitableX[mainCount] = i + ret;
					matrixHitableY[mainCount] = j + 0;
					mainCount++;
					if (2 <= mainCount)	return mainCount;
				}
			}
		}
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				PeekGemIndexFromMatrixVline(aiCheckGemIndexs, i, j);
				int ret = GetIndexHitableFrom4(aiCheckGemIndexs);
				if (ret != -1)
				{
					matrixHitableX[mainCount] = i + 0;
					matrixHitableY[mainCount] = j + ret;
					mainCount++;
					if (2 <= mainCount) return mainCount;
				}
			}
		}

		// No swap makes a match, so bubble and bomb blocks stand in as moves; with none, the count
		// stays 0 and Update creates one.
		if (mainCount == 0)//no hit combo
			mainCount = GetMatrixHitableBubble();

		return mainCount;
	}

	/// <summary>
	/// Stores up to two blocks with status at or above BUBBLE that are not destroyed as the
	/// available moves and returns their count, 0 to 2.
	/// </summary>
	private int GetMatrixHitableBubble()
	{
		int		results = 0;

		//--bubble check--
		GameBlockItem item;
		for (int c = 0; c < specialBlockList.Count; c++)
		{
			item = specialBlockList[c];
			if (item.bDestroyed)				continue;
			if (item.STATUS < BLOCK_MODE.BUBBLE) continue;

			matrixHitableX[results] = item.iMatrixX;
			matrixHitableY[results] = item.iMatrixY;
			results++;
			if (2 <= results) return results;
		}

		

		return results;
	}
	
	/// <summary>
	/// Returns the matrix position to hint at, or -1. With a cached count of 0 it searches again,
	/// and when that still finds nothing it falls back to the first touchable BUBBLE block. The
	/// chosen candidate is refined by SearchHitablePosOfBest.
	/// </summary>
	public int GetHitablePos()
	{
		if (iUpdateRefreshHitCount == 0)
		{
			iUpdateRefreshHitCount = GetMatrixHitable();
			if(iUpdateRefreshHitCount == 0)
			{
				GameBlockItem gItem;
				for (int c = 0; c < ciMatrixCount; c++)
				{
					gItem = matrixGems[c];
					if (gItem.bEnableTouch && !gItem.bDestroyed && gItem.STATUS == BLOCK_MODE.BUBBLE)
					{
						return c;
					}
				}

				return -1;//no hit...retry
			}
		}
		int res = 0;
		// With two candidates, odd counter values pick the second; the counter advances on every
		// call that reaches here, including calls with one candidate.
		if ((iHitableRandomCount & 0x01) == 0x01)
		{
			if(1 < iUpdateRefreshHitCount)
			{
				res = 1;
			}
		}
		iHitableRandomCount++;		


		return SearchHitablePosOfBest(matrixHitableX[res], matrixHitableY[res]);
	}

	

	/// <summary>
	/// Decides whether one swap inside a 3x2 window can line up three equal indices along its
	/// length of three, and returns the slot to move, or -1. An index qualifies when it occurs at
	/// least three times and reaches all three positions, a position held on both sides counting
	/// once. Example: sides [2,5,1] and [4,2,2]: index 2 reaches all three positions and appears
	/// once on side one, at slot 0, so 0 is returned; swapping it across gives 2,2,2.
	/// </summary>
	private int GetIndexHitableFrom3x2(int[] ai3x2)
	{
		aiCountGemIndexs[0] = 0;
		aiCountGemIndexs[1] = 0;
		aiCountGemIndexs[2] = 0;
		aiCountGemIndexs[3] = 0;
		aiCountGemIndexs[4] = 0;
		aiCountGemIndexs[5] = 0;
		aiCountGemIndexs[6] = 0;
		aiCountGemIndexs[7] = 0;

		// Indices are used directly as counter slots, so every index in the window must be below
		// the nine counters allocated by ResetGEM.
		aiCountGemIndexs[ai3x2[0]]++;
		aiCountGemIndexs[ai3x2[1]]++;
		aiCountGemIndexs[ai3x2[2]]++;
		aiCountGemIndexs[ai3x2[3]]++;
		aiCountGemIndexs[ai3x2[4]]++;
		aiCountGemIndexs[ai3x2[5]]++;

		int retValue = -1;
		int matrixNum = 0;
		int num = 0;
		for (int i = 0; i < 7; i++)
		{
			if (aiCountGemIndexs[i] >= 3)
			{
				num = 0;
				if (ai3x2[0] == i && i == ai3x2[3])			num++;
				if (ai3x2[1] == i && i == ai3x2[4])			num++;
				if (ai3x2[2] == i && i == ai3x2[5])			num++;
				// num counts positions held on both sides; subtracting it gives how many of the
				// three positions the index reaches. Only the last index examined sets retValue
				// and matrixNum, which is enough because six cells can hold at most two indices
				// three times each.
				matrixNum = aiCountGemIndexs[i] - num;

				retValue = i;
				if (3 <= matrixNum)
					break;
			}
		}
		if (matrixNum < 3) return -1;


		if (retValue != -1)
		{
			// Exactly one occurrence on the first side means the other two positions are covered
			// by the second side, so that lone cell is the one to move across.
			if (matrixNum == 3)
			{
				num = 0;
				if (ai3x2[0] == retValue)
				{
					matrixNum = 0;
					num++;
				}
				if (ai3x2[1] == retValue)
				{
					matrixNum = 1;
					num++;
				}
				if (ai3x2[2] == retValue)
				{
					matrixNum = 2;
					num++;
				}
				if (num == 1)
					return matrixNum;
				
				num = 0;//메인라인 한칸 연결된 기회일때 리턴
				// Otherwise the first side holds two or none, and the second-side cell that covers
				// a position the first side lacks is returned.
				if (ai3x2[3] == retValue && ai3x2[3] != ai3x2[0])			return 3;
				if (ai3x2[4] == retValue && ai3x2[4] != ai3x2[1])			return 4;
				if (ai3x2[5] == retValue && ai3x2[5] != ai3x2[2])			return 5;
			}


			matrixNum = -1;
			// Reached when no earlier rule returned, for example when the first side already holds
			// three; the first-side cell whose opposite differs is returned, else -1.
			if (ai3x2[0] == retValue && ai3x2[0] != ai3x2[3])		return 0;
			if (ai3x2[1] == retValue && ai3x2[1] != ai3x2[4])		return 1;
			if (ai3x2[2] == retValue && ai3x2[2] != ai3x2[5])		return 2;
		}

		return matrixNum;
	}

	/// <summary>
	/// For four cells in a line, finds an index present three times with the odd cell in slot 1 or
	/// 2, and returns the slot beside that gap whose swap with it completes three in a row, or -1.
	/// Example: [3,6,3,3] returns 0, since swapping slots 0 and 1 gives 6,3,3,3; [3,3,6,3] returns
	/// 3. An odd cell at either end returns -1, as the three already touch.
	/// </summary>
	private int GetIndexHitableFrom4(int[] ai4)
	{
		aiCountGemIndexs[0] = 0;
		aiCountGemIndexs[1] = 0;
		aiCountGemIndexs[2] = 0;
		aiCountGemIndexs[3] = 0;
		aiCountGemIndexs[4] = 0;
		aiCountGemIndexs[5] = 0;
		aiCountGemIndexs[6] = 0;
		aiCountGemIndexs[7] = 0;

		aiCountGemIndexs[ai4[0]]++;
		aiCountGemIndexs[ai4[1]]++;
		aiCountGemIndexs[ai4[2]]++;
		aiCountGemIndexs[ai4[3]]++;
		
		if (aiCountGemIndexs[0] == 3)
		{
			if (ai4[1] != 0)			return 0;
			if (ai4[2] != 0)			return 3;
		}
		else if (aiCountGemIndexs[1] == 3)
		{
			if (ai4[1] != 1)			return 0;
			if (ai4[2] != 1)			return 3;
		}
		else if (aiCountGemIndexs[2] == 3)
		{
			if (ai4[1] != 2)			return 0;
			if (ai4[2] != 2)			return 3;
		}
		else if (aiCountGemIndexs[3] == 3)
		{
			if (ai4[1] != 3)			return 0;
			if (ai4[2] != 3)			return 3;
		}
		else if (aiCountGemIndexs[4] == 3)
		{
			if (ai4[1] != 4)			return 0;
			if (ai4[2] != 4)			return 3;
		}
		else if (aiCountGemIndexs[5] == 3)
		{
			if (ai4[1] != 5)			return 0;
			if (ai4[2] != 5)			return 3;
		}
		else if (aiCountGemIndexs[6] == 3)
		{
			if (ai4[1] != 6)			return 0;
			if (ai4[2] != 6)			return 3;
		}

		return -1;
	}
	

	/// <summary>
	/// Refines a hint cell. For each four-cell window along x beginning or ending at the cell, then
	/// along y, holding exactly three of the cell's index, it takes the first of the next two cells
	/// that differs, then the cell one line beside that gap on each side, and returns that side
	/// cell when it matches and the cell one further out does not. Example: x 1, y 2, (2,2)
	/// different, (2,3) matching, (2,4) not: returns (2,3). Otherwise the candidate's own position
	/// is returned.
	/// </summary>
	private int SearchHitablePosOfBest(int x, int y)
	{
		int pos = x * 7 + y;
		int spotIndex = matrixGems[pos].iIndex;

		if (x < 4)//UP 1X3 *****구조 찾기
		{
			int count = 0;
			for (int i = x; i < x + 4; i++)
			{
				pos = i * 7 + y;
				if (matrixGems[pos].iIndex == spotIndex)
				{
					count++;
				}
			}
			//---3d search on hline---
			if (count == 3)
			{
				// y < 6 keeps line y+1 on the board and y < 5 gates the check two lines over; at y
				// 5 the side cell is accepted without that check.
				if (y < 6)
				{
					pos = (x + 1) * 7 + y;
					if (matrixGems[pos].iIndex != spotIndex)
					{
						pos = (x + 1) * 7 + y + 1;
						if (matrixGems[pos].iIndex == spotIndex)
						{
							if (y < 5)
							{
								pos = (x + 1) * 7 + y + 2;
								if (matrixGems[pos].iIndex != spotIndex)
									return ((x + 1) * 7) + y + 1;
							}
							else
								return pos;
						}
					}
					else
					{
						pos = (x + 2) * 7 + y;
						if (matrixGems[pos].iIndex != spotIndex)
						{
							pos = (x + 2) * 7 + y + 1;
							if (matrixGems[pos].iIndex == spotIndex)
							{
								if (y < 5)
								{
									pos = (x + 2) * 7 + y + 2;
									if (matrixGems[pos].iIndex != spotIndex)
										return ((x + 2) * 7) + y + 1;
								}
								else
									return pos;
							}
						}
					}
				}
				if (y > 0)
				{
					pos = (x + 1) * 7 + y;
					if (matrixGems[pos].iIndex != spotIndex)
					{
						pos = (x + 1) * 7 + y - 1;
						if (matrixGems[pos].iIndex == spotIndex)
						{
							if (y > 1)
							{
								pos = (x + 1) * 7 + y - 2;
								if (matrixGems[pos].iIndex != spotIndex)
									return ((x + 1) * 7) + y - 1;
							}
							else
								return pos;
						}
					}
					else
					{
						pos = (x + 2) * 7 + y;
						if (matrixGems[pos].iIndex != spotIndex)
						{
							pos = (x + 2) * 7 + y - 1;
							if (matrixGems[pos].iIndex == spotIndex)
							{
								if (y > 1)
								{
									pos = (x + 2) * 7 + y - 2;
									if (matrixGems[pos].iIndex != spotIndex)
										return ((x + 2) * 7) + y - 1;
								}
								else
									return pos;
							}
						}
					}
				}
			}
		}

		if (x > 2)//DOWN 3X1  구조 찾기
		{
			int count = 0;
			for (int i = x - 3; i < x + 1; i++)
			{
				pos = i * 7 + y;
				if (matrixGems[pos].iIndex == spotIndex)
				{
					count++;
				}
			}
			if (count == 3)
			{
				if (y < 6)
				{
					pos = (x - 1) * 7 + y;
					if (matrixGems[pos].iIndex != spotIndex)
					{
						pos = (x - 1) * 7 + y + 1;
						if (matrixGems[pos].iIndex == spotIndex)
						{
							if (y < 5)
							{
								pos = (x - 1) * 7 + y + 2;
								if (matrixGems[pos].iIndex != spotIndex)
									return ((x - 1) * 7) + y + 1;
							}
							else
								return pos;
						}
					}
					else
					{
						pos = (x - 2) * 7 + y;
						if (matrixGems[pos].iIndex != spotIndex)
						{
							pos = (x - 2) * 7 + y + 1;
							if (matrixGems[pos].iIndex == spotIndex)
							{
								if (y < 5)
								{
									pos = (x - 2) * 7 + y + 2;
									if (matrixGems[pos].iIndex != spotIndex)
										return ((x - 2) * 7) + y + 1;
								}
								else
									return pos;
							}
						}
					}
				}
				if (y > 0)
				{
					pos = (x - 1) * 7 + y;
					if (matrixGems[pos].iIndex != spotIndex)
					{
						pos = (x - 1) * 7 + y - 1;
						if (matrixGems[pos].iIndex == spotIndex)
						{
							if (y > 1)
							{
								pos = (x - 1) * 7 + y - 2;
								if (matrixGems[pos].iIndex != spotIndex)
									return ((x - 1) * 7) + y - 1;
							}
							else
								return pos;
						}
					}
					else
					{
						pos = (x - 2) * 7 + y;
						if (matrixGems[pos].iIndex != spotIndex)
						{
							pos = (x - 2) * 7 + y - 1;
							if (matrixGems[pos].iIndex == spotIndex)
							{
								if (y > 1)
								{
									pos = (x - 2) * 7 + y - 2;
									if (matrixGems[pos].iIndex != spotIndex)
										return ((x - 2) * 7) + y - 1;
								}
								else
									return pos;
							}
						}
					}
				}
			}
		}

		if (y < 4)//LIGHT 1X3 구조 찾기
		{
			int count = 0;
			for (int i = y; i < y + 4; i++)
			{
				pos = x * 7 + i;
				if (matrixGems[pos].iIndex == spotIndex)
				{
					count++;
				}
			}
			if (count == 3)
			{
				if (x < 6)
				{
					pos = x * 7 + y + 1;
					if (matrixGems[pos].iIndex != spotIndex)
					{
						pos = (x + 1) * 7 + y + 1;
						if (matrixGems[pos].iIndex == spotIndex)
						{
							if (x < 5)
							{
								pos = (x + 2) * 7 + y + 1;
								if (matrixGems[pos].iIndex != spotIndex)
									return ((x + 1) * 7) + y + 1;
							}
							else
								return pos;
						}
					}
					else
					{
						pos = x * 7 + y + 2;
						if (matrixGems[pos].iIndex != spotIndex)
						{
							pos = (x + 1) * 7 + y + 2;
							if (matrixGems[pos].iIndex == spotIndex)
							{
								if (x < 5)
								{
									pos = (x + 2) * 7 + y + 2;
									if (matrixGems[pos].iIndex != spotIndex)
										return ((x + 1) * 7) + y + 2;
								}
								else
									return pos;
							}
						}
					}
				}
				if (x > 0)
				{
					pos = x * 7 + y + 1;
					if (matrixGems[pos].iIndex != spotIndex)
					{
						pos = (x - 1) * 7 + y + 1;
						if (matrixGems[pos].iIndex == spotIndex)
						{
							if (x > 1)
							{
								pos = (x - 2) * 7 + y + 1;
								if (matrixGems[pos].iIndex != spotIndex)
									return ((x - 1) * 7) + y + 1;
							}
							else
								return pos;
						}
					}
					else
					{
						pos = x * 7 + y + 2;
						if (matrixGems[pos].iIndex != spotIndex)
						{
							pos = (x - 1) * 7 + y + 2;
							if (matrixGems[pos].iIndex == spotIndex)
							{
								if (x > 1)
								{
									pos = (x - 2) * 7 + y + 2;
									if (matrixGems[pos].iIndex != spotIndex)
										return ((x - 1) * 7) + y + 2;
								}
								else
									return pos;
							}
						}
					}
				}
			}
		}
		if (y > 2)//RIGHT 3X1구조 찾기
		{
			int count = 0;
			for (int i = y - 3; i < y + 1; i++)
			{
				pos = x * 7 + i;
				if (matrixGems[pos].iIndex == spotIndex)
				{
					count++;
				}
			}
			if (count == 3)
			{
				if (x < 6)
				{
					pos = x * 7 + y - 1;
					if (matrixGems[pos].iIndex != spotIndex)
					{
						pos = (x + 1) * 7 + y - 1;
						if (matrixGems[pos].iIndex == spotIndex)
						{
							if (x < 5)
							{
								pos = (x + 2) * 7 + y - 1;
								if (matrixGems[pos].iIndex != spotIndex)
									return ((x + 1) * 7) + y - 1;
							}
							else
								return pos;
						}
					}
					else
					{
						pos = x * 7 + y - 2;
						if (matrixGems[pos].iIndex != spotIndex)
						{
							pos = (x + 1) * 7 + y - 2;
							if (matrixGems[pos].iIndex == spotIndex)
							{
								if (x < 5)
								{
									pos = (x + 2) * 7 + y - 2;
									if (matrixGems[pos].iIndex != spotIndex)
										return ((x + 1) * 7) + y - 2;
								}
								else
									return pos;
							}
						}
					}
				}
				if (x > 0)
				{
					pos = x * 7 + y - 1;
					if (matrixGems[pos].iIndex != spotIndex)
					{
						pos = (x - 1) * 7 + y - 1;
						if (matrixGems[pos].iIndex == spotIndex)
						{
							if (x > 1)
							{
								pos = (x - 2) * 7 + y - 1;
								if (matrixGems[pos].iIndex != spotIndex)
									return ((x - 1) * 7) + y - 1;
							}
							else
								return pos;
						}
					}
					else
					{
						pos = x * 7 + y - 2;
						if (matrixGems[pos].iIndex != spotIndex)
						{
							pos = (x - 1) * 7 + y - 2;
							if (matrixGems[pos].iIndex == spotIndex)
							{
								if (x > 1)
								{
									pos = (x - 2) * 7 + y - 2;
									if (matrixGems[pos].iIndex != spotIndex)
										return ((x - 1) * 7) + y - 2;
								}
								else
									return pos;
							}
						}
					}
				}
			}
		}
		return x * 7 + y;
	}
	

	//업데이트
	private void Update_Idle()
	{
		// Called once per fixed step from Update, so each call subtracts cfFPS from both timers:
		// after 2.0 seconds of steps a random block plays its idle face, and after each
		// cfSBAniTurnDelay the special blocks advance their animation.
		fIdleAniTick -= cfFPS;
		if (fIdleAniTick <= 0)
		{
			fIdleAniTick = 2.0f;
			SetIdleFocus();
		}

		//----각각의 블럭에서 애니메이션 제어
		fSBRefreshTick -= cfFPS;
		if (fSBRefreshTick <= 0)
		{
			fSBRefreshTick = cfSBAniTurnDelay;
			RefreshSpecialBlock();
		}
	}


	/// <summary>
	/// Advances the animation of every entry in specialBlockList and prunes entries that are no
	/// longer special. The list is walked backwards so Remove does not skip entries. A pruned block
	/// whose index is still 7 gets a fresh random colour first.
	/// </summary>
	private void RefreshSpecialBlock()
	{
		iSBRefreshTick++;

		if (specialBlockList.Count > 0)
		{
			GameBlockItem blockItem;
			int c = specialBlockList.Count;
			while (c > 0)
			{
				c--;
				blockItem = specialBlockList[c];

				if (blockItem.STATUS >= BLOCK_MODE.BUBBLE)
				{
					//---bubble/bomb ani update---
					if (blockItem.bEnableTouch)
					{
						if (blockItem.STATUS == BLOCK_MODE.BUBBLE)
						{
							blockItem.SetRandomBubble();
						}
						else if (blockItem.STATUS == BLOCK_MODE.BOMB)
						{
							// Bombs animate only on even values of iSBRefreshTick, half as often
							// as bubbles.
							if ((iSBRefreshTick % 2) == 0)
								blockItem.SetBombAni();
						}
					}
				}
				else if (blockItem.STATUS == BLOCK_MODE.MEGA || blockItem.STATUS == BLOCK_MODE.POWER)
				{
					blockItem.OnMegaPowerBackAni();
				}
				else
				{
					// Blocks whose status fell back after firing leave the list here, which is how
					// SpecialHitProcess's spent MEGA and POWER blocks are removed.
					if (blockItem.iIndex == 7)
					{
						blockItem.SetItemIndex(GetRandomBlockIndex(), 1);
					}
					specialBlockList.Remove(blockItem);
				}
			}
		}
	}

	/// <summary>
	/// Starting at the next position from the shuffled table, tries up to ten consecutive
	/// positions, wrapping after the last cell, and gives the first touchable block its idle face;
	/// AniTickMgr calls SetFaceNormalOnIdle on that block's object, by name, half a second later.
	/// </summary>
	private void SetIdleFocus()
	{
		int pos = GetRandomMatrixPos();

		for (int i = 0; i < 10; i++)
		{
			if (matrixGems[pos].bEnableTouch)
			{
				matrixGems[pos].SetFaceAniOnIdle();
				AniTickMgr.Instance.UTIL_TimeCallBack(matrixGems[pos].gameObject, "SetFaceNormalOnIdle", null, 0.5f);
				break;
			}

			if (pos < ciMatrixCount - 1)
			{
				pos++;
			}
			else
			{
				pos = 0;
			}
		}
	}

	/// <summary>
	/// Builds the board: creates 49 block objects from pfGemItem under upRoot, places them at
	/// matrixPosX and matrixPosY, and fills indices until there is no starting match and at least
	/// one possible move. It needs matrixGems, the position arrays and the random tables from
	/// Awake, and leaves GameStatus at READY.
	/// </summary>
	private void InitializeMatrix()
	{
		GameStatus = GAME_STATUS.READY;

		cssRecycler.Reset();
		cabRecycler.Reset();

		specialBlockList = new List<GameBlockItem>();
		pickedBlockList = new List<GameBlockItem>();
		specialList = new List<cShowSpecialInfo>();
		readyHitList = new List<GameBlockItem>();
		bSaveScrollStates = new bool[ciMatrixBlocks];


		//---
		ResetMatrixXY();

		int index = GetRandomBlockIndex();
		Vector3 pos;

		//--------------------------MATRIX INDEX-------------------------------------//
		for (int ifx = 0; ifx < 7; ifx++)
		{
			bSaveScrollStates[ifx] = false;
			for (int ify = 0; ify < 7; ify++)
			{
				// NGUITools.AddChild creates the object as a child of upRoot; pointing the
				// UIButtonMessage target at this object delivers the button's message to this
				// component.
				GameObject go = NGUITools.AddChild(upRoot.gameObject, pfGemItem);
				GameBlockItem gbi = go.GetComponent<GameBlockItem>();

				UIButtonMessage btn = go.GetComponent<UIButtonMessage>();
				btn.target = gameObject;

				gbi.SetItemIndex(index, 1);

				gbi.iMatrixX = ifx;
				gbi.iMatrixY = ify;
				pos = gbi.transform.localPosition;
				pos.x = matrixPosX[ifx];
				pos.y = matrixPosY[ify];
				gbi.transform.localPosition = pos;

				gbi.fStepY = 0;
				gbi.bEnableTouch = true;
				gbi.bEffectMask = false;
				gbi.iHitLevel = 0;
				gbi.bEnableLock = false;
				gbi.bPicked = false;

				matrixGems[ifx * 7 + ify] = gbi;

				// Indices form a running value: each cell adds 0 to 3 (Random.Range with int
				// bounds excludes 4) and wraps at 7, so neighbours along y often share a colour.
				// Example: 5 plus 3 gives 8, which wraps to 1.
				index += UnityEngine.Random.Range(0, 4);
				index %= 7;
			}
		}


		//---
		iUpdateRefreshHitCount = GetMatrixHitable();


		// Refills the whole board, continuing the same running index, until HitSearchOnInitialize
		// finds no match and GetMatrixHitable finds at least one move; the first test runs on the
		// board as built.
		for (int iInitialHitCount = HitSearchOnInitialize(); ((iUpdateRefreshHitCount == 0) || (0 < iInitialHitCount)); iInitialHitCount = HitSearchOnInitialize())
		{
			for (int i = 0; i < 7; i++)
			{
				for (int j = 0; j < 7; j++)
				{
					matrixGems[i * 7 + j].SetItemIndex(index, 1);
					index += UnityEngine.Random.Range(0, 4);
					index %= 7;
				}
			}
			//---
			iUpdateRefreshHitCount = GetMatrixHitable();

			// HitSearchOnInitialize leaves levels and destroyed flags set, so they are cleared
			// before the next test.
			ResetBlockHitLevel();
		}


		bCheckHit = true;
		hitTurnCount = 0;
		
		iOnDiscountHitOrderCall = 0;
		bOnDiscountHitOrderCall = false;

		bPrevMoveState = false;

		bCreateBubble = false;
		bCreateMega = false;
		bCreatePower = false;

		// Every cell leaves with bDestroyed false and hit level 0 before play starts.
		ResetBlockHitLevel();
	}

	/// <summary>
	/// Sets the face of every block except MEGA, POWER and BUBBLE ones, which keep their own look.
	/// </summary>
	public void AllMatrixBlockFaceNonSpecial( int faceIndex )
	{
		for(int i = 0; i<ciMatrixCount; i++)
		{
			if(matrixGems[i].STATUS == BLOCK_MODE.MEGA || matrixGems[i].STATUS == BLOCK_MODE.POWER || matrixGems[i].STATUS == BLOCK_MODE.BUBBLE)
				continue;
			
			matrixGems[i].SetFaceIndex(faceIndex);
		}
	}


	/// <summary>
	/// Restarts play on the existing block objects with the same fill-and-retry as
	/// InitializeMatrix, plus a clear of the bomb counters. Positions are not recomputed here, so
	/// ResetMatrixXY must already have run through InitializeMatrix.
	/// </summary>
	public void ResetMatrix()
	{
		GameStatus = GAME_STATUS.READY;

		cssRecycler.Reset();
		cabRecycler.Reset();

		specialBlockList = new List<GameBlockItem>();
		pickedBlockList = new List<GameBlockItem>();
		specialList = new List<cShowSpecialInfo>();
		readyHitList = new List<GameBlockItem>();
		bSaveScrollStates = new bool[ciMatrixBlocks];

		int index = GetRandomBlockIndex();
		Vector3 pos;
		for (int ifx = 0; ifx < 7; ifx++)
		{
			bSaveScrollStates[ifx] = false;
			for (int ify = 0; ify < 7; ify++)
			{
				GameBlockItem gbi = matrixGems[ifx * 7 + ify];
				gbi.SetItemIndex(index, 1);

				gbi.iMatrixX = ifx;
				gbi.iMatrixY = ify;

				gbi.iHitLevel = 0;

				pos = gbi.transform.localPosition;
				pos.x = matrixPosX[ifx];
				pos.y = matrixPosY[ify];
				gbi.transform.localPosition = pos;

				gbi.fStepY = 0;
				gbi.bEnableTouch = true;
				gbi.bEffectMask = false;
				gbi.bEnableLock = false;
				gbi.bPicked = false;

				index += UnityEngine.Random.Range(0, 4);
				index %= 7;
			}
		}


		//---
		iUpdateRefreshHitCount = GetMatrixHitable();

		for (int iInitialHitCount = HitSearchOnInitialize(); ((iUpdateRefreshHitCount == 0) || (0 < iInitialHitCount)); iInitialHitCount = HitSearchOnInitialize())
		{
			for (int i = 0; i < 7; i++)
			{
				for (int j = 0; j < 7; j++)
				{
					matrixGems[i * 7 + j].SetItemIndex(index, 1);
					index += UnityEngine.Random.Range(0, 4);
					index %= 7;
				}
			}
			//---
			iUpdateRefreshHitCount = GetMatrixHitable();

			ResetBlockHitLevel();
		}


		bCheckHit = true;
		hitTurnCount = 0;
		
		iOnDiscountHitOrderCall = 0;
		bOnDiscountHitOrderCall = false;

		bPrevMoveState = false;
		
		bCreateBubble = false;
		bCreateMega = false;
		bCreatePower = false;
		// Bomb spawn counting starts again for the new board.
		for(int c=0;c<ciMatrixBlocks;c++)
			aiNewBombIndexCount[c] = 0;

		ResetBlockHitLevel();
	}

	/// <summary>
	/// Caches the centre of each column and line: (i - 3) * 90, so index 0 is -270, 3 is 0 and 6 is
	/// 270.
	/// </summary>
	private void ResetMatrixXY()
	{
		for (int i = 0; i < 7; i++)
		{
			matrixPosX[i] = GetMatrixPositionXY(i, 0).x;
		}
		for (int i = 0; i < 7; i++)
		{
			matrixPosY[i] = GetMatrixPositionXY(0, i).y;
		}
	}

	/// <summary>
	/// Clears destroy marks and hit levels on all 49 cells, leaving status and index as they are.
	/// </summary>
	private void ResetBlockHitLevel()
	{
		for (int c = 0; c < ciMatrixCount; c++)
		{
			matrixGems[c].bDestroyed = false;
			matrixGems[c].iHitLevel = 0;
		}
	}

	/// <summary>
	/// Each entry removed from specialList is handed back to cssRecycler so nextFree can reuse it.
	/// </summary>
	private void ResetSpecialList()
	{
		if (specialList.Count > 0)
		{
			for (int c = 0; c < specialList.Count; c++)
			{
				cShowSpecialInfo cso = specialList[c];
				specialList.Remove(cso);
				cssRecycler.freeObject(cso);
			}
		}
	}

	/// <summary>
	/// Removes every pending entry whose focus cell lies in column nBlock (position / 7), returning
	/// each to cssRecycler. It walks from the last index down while counting the starting length,
	/// so a removal never shifts an entry it has yet to visit.
	/// </summary>
	private void FreeSpecialList(int nBlock)
	{
		if (specialList.Count > 0)
		{
			int a = specialList.Count - 1;

			for (int c = 0, n = specialList.Count; c < n; c++)
			{
				if (specialList[a].aiMatrixPos[0] / 7 == nBlock)
				{
					cShowSpecialInfo cso = specialList[a];
					specialList.Remove(cso);
					cssRecycler.freeObject(cso);
				}
				a--;
			}
		}
	}
	//FEVER Aniation --- Setter---
	private void AutoSetFeverPowerBlock(cShowSpecialInfo sInfo)
	{
		// Turns the first NORMAL block among the entry's recorded positions into POWER and
		// registers it as special; nothing happens when none is NORMAL.
		for (int p = 0; p < sInfo.iCount; p++)
		{
			if (matrixGems[sInfo.aiMatrixPos[p]].STATUS == BLOCK_MODE.NORMAL)
			{
				matrixGems[sInfo.aiMatrixPos[p]].STATUS = BLOCK_MODE.POWER;
				AddSpecialBlockList(matrixGems[sInfo.aiMatrixPos[p]]);
				break;
			}
		}
	}
	
	/// <summary>
	/// First pending entry whose focus cell is pos, or null.
	/// </summary>
	public cShowSpecialInfo GetMainFocusSpecialList(int pos)
	{
		for (int c = 0; c < specialList.Count; c++)
		{
			if (specialList[c].aiMatrixPos[0] == pos)
			{
				return specialList[c];
			}
		}
		return null;
	}

	/// <summary>
	/// First pending entry containing pos among any of its recorded cells, or null;
	/// CheckDisableObject then checks whether pos is the focus.
	/// </summary>
	public cShowSpecialInfo GetSpecialList(int pos)
	{
		for (int c = 0; c < specialList.Count; c++)
		{
			for (int i = 0; i < specialList[c].iCount; i++)
			{
				if (specialList[c].aiMatrixPos[i] == pos)
				{
					return specialList[c];
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Removes sInfo and returns it to cssRecycler; callers must not use it afterwards.
	/// </summary>
	public void FreeSpecialList(cShowSpecialInfo sInfo)
	{
		specialList.Remove(sInfo);
		cssRecycler.freeObject(sInfo);
	}
	private void SetScrollDownSpecialListY(int checkBlock, int checkLine)
	{
		for (int d = 0; d < specialList.Count; d++)
		{
			int checkMain = specialList[d].aiMatrixPos[0] / 7;
			if (checkMain == checkBlock)
			{
				int checkPos = specialList[d].aiMatrixPos[0] % 7;
				if (checkLine < checkPos)
				{
					checkPos--;
					specialList[d].aiMatrixPos[0] = (checkMain * 7) + checkPos;
				}
			}
		}
	}


	/// <summary>
	/// Lowest focus line of any pending entry in column checkBlock, or -1 when there is none.
	/// </summary>
	private int GetSpecialListFirstLine(int checkBlock)
	{
		int result = -1;

		for (int d = 0; d < specialList.Count; d++)
		{
			int checkMain = specialList[d].aiMatrixPos[0] / 7;
			if (checkMain == checkBlock)
			{
				int thisBlockLine = specialList[d].aiMatrixPos[0] % 7;
				if (result == -1 || thisBlockLine < result)
				{
					result = thisBlockLine;
				}
			}
		}

		return result;
	}


	

	/// <summary>
	/// Destroys the 3x3 square centred on (x, y), clipped at the board edges, taking only
	/// touchable, not destroyed blocks with status below BUBBLE, and adds the count to gauge, score
	/// and hit count. The callers shown mark the centre destroyed first, so it is skipped and at
	/// most 8 score. Example: at (0, 0) only (0, 1), (1, 1) and (1, 0) can be hit.
	/// </summary>
	private int ApplyPowerBlockHit(int x, int y, int iReadyHitOrder)
	{
		int score = 0;

		GameBlockItem item;

		//line 6
		if (y < 6)
		{
			if (x > 0)
			{
				item = matrixGems[(x - 1) * 7 + y + 1];
				if (item.bEnableTouch && !item.bDestroyed && item.STATUS < BLOCK_MODE.BUBBLE)
				{
					item.bEnableTouch = false;
					item.bDestroyed = true;
					item.iHitLevel = 3;
					item.iReadyHitEffectOrder = iReadyHitOrder;
					score ++;
				}
			}

			item = matrixGems[x * 7 + y + 1];
			if (item.bEnableTouch && !item.bDestroyed && item.STATUS < BLOCK_MODE.BUBBLE)
			{
				item.bEnableTouch = false;
				item.bDestroyed = true;
				item.iHitLevel = 3;
				item.iReadyHitEffectOrder = iReadyHitOrder;
				score ++;
			}

			if (x < 6)
			{
				item = matrixGems[(x + 1) * 7 + y + 1];
				if (item.bEnableTouch && !item.bDestroyed && item.STATUS < BLOCK_MODE.BUBBLE)
				{
					item.bEnableTouch = false;
					item.bDestroyed = true;
					item.iHitLevel = 3;
					item.iReadyHitEffectOrder = iReadyHitOrder;
					score ++;
				}
			}
		}

		//line X 0
		if (x > 0)
		{
			item = matrixGems[(x - 1) * 7 + y];
			if (item.bEnableTouch && !item.bDestroyed && item.STATUS < BLOCK_MODE.BUBBLE)
			{
				item.bEnableTouch = false;
				item.bDestroyed = true;
				item.iHitLevel = 3;
				item.iReadyHitEffectOrder = iReadyHitOrder;
				score ++;
			}
		}

		item = matrixGems[x * 7 + y];
		if (item.bEnableTouch && !item.bDestroyed && item.STATUS < BLOCK_MODE.BUBBLE)
		{
			item.bEnableTouch = false;
			item.bDestroyed = true;
			item.iHitLevel = 3;
			item.iReadyHitEffectOrder = iReadyHitOrder;
			score ++;
		}

		if (x < 6)
		{
			item = matrixGems[(x + 1) * 7 + y];
			if (item.bEnableTouch && !item.bDestroyed && item.STATUS < BLOCK_MODE.BUBBLE)
			{
				item.bEnableTouch = false;
				item.bDestroyed = true;
				item.iHitLevel = 3;
				item.iReadyHitEffectOrder = iReadyHitOrder;
				score ++;
			}
		}

		//line 1
		if (y > 0)
		{
			if (x > 0)
			{
				item = matrixGems[(x - 1) * 7 + y - 1];
				if (item.bEnableTouch && !item.bDestroyed && item.STATUS < BLOCK_MODE.BUBBLE)
				{
					item.bEnableTouch = false;
					item.bDestroyed = true;
					item.iHitLevel = 3;
					item.iReadyHitEffectOrder = iReadyHitOrder;
					score ++;
				}
			}

			item = matrixGems[x * 7 + y - 1];
			if (item.bEnableTouch && !item.bDestroyed && item.STATUS < BLOCK_MODE.BUBBLE)
			{
				item.bEnableTouch = false;
				item.bDestroyed = true;
				item.iHitLevel = 3;
				item.iReadyHitEffectOrder = iReadyHitOrder;
				score ++;
			}

			if (x < 6)
			{
				item = matrixGems[(x + 1) * 7 + y - 1];
				if (item.bEnableTouch && !item.bDestroyed && item.STATUS < BLOCK_MODE.BUBBLE)
				{
					item.bEnableTouch = false;
					item.bDestroyed = true;
					item.iHitLevel = 3;
					item.iReadyHitEffectOrder = iReadyHitOrder;
					score ++;
				}
			}
		}

		SceneMain.Instance.AddGage(score);
		SceneMain.Instance.AddGameScore(score);
		SceneMain.Instance.AddHitCount(score);

		return score;
	}

	/// <summary>
	/// Destroys the whole column x and line y through (x, y), excluding that cell, up to 12 blocks.
	/// Blocks are chosen by bScrollLock and bShowDestroyed rather than touch and destroy flags, so
	/// blocks marked destroyed but not yet shown are counted too. Each effect delay grows with
	/// distance: three cells away waits 3 * cfMegaHitStepDelay.
	/// </summary>
	private int ApplyMegaHit(int x, int y, int iReadyHitOrder)
	{
		int score = 0;
		GameBlockItem targetItem = null;


		for (int c = y + 1; c < 7; c++)
		{
			targetItem = matrixGems[x * 7 + c];
			if (!targetItem.bScrollLock && !targetItem.bShowDestroyed && targetItem.STATUS < BLOCK_MODE.BUBBLE)
			{
				targetItem.bEnableTouch = false;
				targetItem.bDestroyed = true;
				targetItem.iHitLevel = 4;
				targetItem.fDestroyEffectDelay = (c - y) * cfMegaHitStepDelay;
				score++;
				targetItem.iReadyHitEffectOrder = iReadyHitOrder;
			}
		}

		for (int c = 0; c < y; c++)
		{
			targetItem = matrixGems[x * 7 + c];
			if (!targetItem.bScrollLock && !targetItem.bShowDestroyed && targetItem.STATUS < BLOCK_MODE.BUBBLE)
			{
				targetItem.bEnableTouch = false;
				targetItem.bDestroyed = true;
				targetItem.iHitLevel = 4;
				targetItem.fDestroyEffectDelay = (y - c) * cfMegaHitStepDelay;
				score++;
				targetItem.iReadyHitEffectOrder = iReadyHitOrder;
			}
		}

		for (int c = 0; c < x; c++)
		{
			targetItem = matrixGems[c * 7 + y];
			if (!targetItem.bScrollLock && !targetItem.bShowDestroyed && targetItem.STATUS < BLOCK_MODE.BUBBLE)
			{
				targetItem.bEnableTouch = false;
				targetItem.bDestroyed = true;
				targetItem.iHitLevel = 4;
				targetItem.fDestroyEffectDelay = (x - c) * cfMegaHitStepDelay;
				score++;
				targetItem.iReadyHitEffectOrder = iReadyHitOrder;
			}
		}

		for (int c = x + 1; c < 7; c++)
		{
			targetItem = matrixGems[c * 7 + y];
			if (!targetItem.bScrollLock && !targetItem.bShowDestroyed && targetItem.STATUS < BLOCK_MODE.BUBBLE)
			{
				targetItem.bEnableTouch = false;
				targetItem.bDestroyed = true;
				targetItem.iHitLevel = 4;
				targetItem.fDestroyEffectDelay = (c - x) * cfMegaHitStepDelay;
				score++;
				targetItem.iReadyHitEffectOrder = iReadyHitOrder;
			}
		}

		SceneMain.Instance.AddGage(score);
		SceneMain.Instance.AddGameScore(score);
		SceneMain.Instance.AddHitCount(score);

		return score;
	}

	
	/// <summary>
	/// Fires every MEGA or POWER block that a hit has reached (iHitLevel above 0), round after
	/// round, because each blast can reach further special blocks. Each fired block's status
	/// becomes NONE so later rounds skip it, and the loop stops when a round collects nothing.
	/// iReadyHitOrder grows by one per round, so each wave of the chain shows its effects after the
	/// one before.
	/// </summary>
	private void ApplyPowerMegaHit(int iReadyHitOrder)
	{
		if (specialBlockList.Count <= 0)
			return;

		int powerHitCount = 0;
		int megaHitCount = 0;
		int peekHitCount = 0;
		// Matches are first copied into this recycled batch so specialBlockList can be changed
		// while firing; iCount is reset every round and the batch is returned when the chain ends.
		cArrayBlockInfo cabi = cabRecycler.nextFree;
		GameBlockItem target;
		bool bRecycle = true;
		while (bRecycle)
		{
			bRecycle = false;
			cabi.iCount = 0;

			//-----sel
			for (int c = 0; c < specialBlockList.Count; c++)
			{
				target = specialBlockList[c];
				if (target.STATUS == BLOCK_MODE.MEGA || target.STATUS == BLOCK_MODE.POWER)
				{
					if (target.iHitLevel > 0)
					{
						cabi.aBlockItem[cabi.iCount] = target;
						cabi.iCount++;
					}
				}
			}
			if (cabi.iCount == 0)
				break;

			for (int c = 0; c < cabi.iCount; c++)
			{
				target = cabi.aBlockItem[c];
				if (target.STATUS == BLOCK_MODE.MEGA)
				{
					target.bEnableTouch = false;
					target.bDestroyed = true;

					target.iHitLevel = 4;
					ApplyMegaHit(target.iMatrixX, target.iMatrixY, iReadyHitOrder);

					target.STATUS = BLOCK_MODE.NONE;
					target.hitSpecialMain = BLOCK_MODE.MEGA;

					DelSpecialBlockList(target);
					bRecycle = true;
					megaHitCount++;

				}
				else if (target.STATUS == BLOCK_MODE.POWER)
				{
					target.bEnableTouch = false;
					target.bDestroyed = true;

					target.iHitLevel = 3;
					ApplyPowerBlockHit(target.iMatrixX, target.iMatrixY, iReadyHitOrder);
					target.STATUS = BLOCK_MODE.NONE;
					target.hitSpecialMain = BLOCK_MODE.POWER;

					DelSpecialBlockList(target);
					bRecycle = true;
					powerHitCount++;

				}
			}
			// Example: a chain started with order 1 fires its first wave at 1, blocks set off by
			// it at 2, and so on.
			iReadyHitOrder++;
		}
		cabRecycler.freeObject(cabi);

		if (megaHitCount > 0)
			SOUND.Instance.play(SOUNDCH.EFFECT_VOICE, SOUNDIDX.VS_HIT_MEGA, 0f, false);
		else if (powerHitCount > 0)
			SOUND.Instance.play(SOUNDCH.EFFECT_VOICE, SOUNDIDX.VS_HIT_POWER, 0f, false);

		if (peekHitCount > 0)
			SOUND.Instance.play(SOUNDCH.EFFECT_VOICE, SOUNDIDX.VS_HIT_BUBBLE, 0f, false);

	}

	/// <summary>
	/// Queues a possible POWER/MEGA creation at chkItem unless its index is 7; abBank is stored in
	/// the entry as iBankIndex.
	/// </summary>
	private void AutoSetupMegaPower(int abBank, GameBlockItem chkItem)
	{
		if (chkItem.iIndex == 7)
			return;

		SetPowerMegaHit(abBank, chkItem);
	}


	/// <summary>
	/// Collects the matched cells around focusBlock that share its index: contiguous cells along y,
	/// then contiguous cells along x. With more than 3 cells the entry is queued in specialList,
	/// and CheckDisableObject later makes the focus MEGA for 5 or more or POWER for 4. Example: two
	/// runs of three crossing at the focus give 1 + 2 + 2 = 5, a MEGA. Returns the count, or 0 when
	/// the focus is not destroyed.
	/// </summary>
	private int SetPowerMegaHit(int ab, GameBlockItem focusBlock)
	{
		cShowSpecialInfo sInfo = cssRecycler.nextFree;
		sInfo.pickFocusBlock = focusBlock;
		sInfo.iBankIndex = ab;
		sInfo.iIndex = focusBlock.iIndex;
		sInfo.iCount = 0;
		GameBlockItem item;
		int x = focusBlock.iMatrixX;
		int y = focusBlock.iMatrixY;

		int blockPos;
		int horzCount;
		int iCountBackup;

		{
			int n = focusBlock.iIndex;
			sInfo.aiMatrixPos[sInfo.iCount] = x*7+y;
			sInfo.iCount++;
			// Only a focus already marked destroyed by HitSearch can hold a new special block.
			if (!focusBlock.bDestroyed)
			{
				cssRecycler.freeObject(sInfo);
				return 0;
			}

			blockPos = x*7;
			for (int i = y + 1; i < 7; i++)
			{
				item = matrixGems[blockPos+i];
				// A neighbour joins when a hit level was assigned to it and its index matches; the
				// walk stops at the first cell that fails.
				if ((0 < item.iHitLevel) && (item.iIndex == n))
				{
					sInfo.aiMatrixPos[sInfo.iCount] = blockPos+i;
					sInfo.iCount++;
				}
				else
					break;
			}
			for (int i = y - 1; 0 <= i; i--)
			{
				item = matrixGems[blockPos+i];
				if ((0 < item.iHitLevel) && (item.iIndex == n))
				{
					sInfo.aiMatrixPos[sInfo.iCount] = blockPos+i;
					sInfo.iCount++;
				}
				else
					break;
			}

			// The focus cell alone counts as 1. A row of fewer than 3 is dropped, and the column
			// below is dropped the same way by restoring iCountBackup.
			if(sInfo.iCount < 3)//3개 연결에 실패할 경우 Pos정보 리세트
				sInfo.iCount = 1;

			iCountBackup = sInfo.iCount;//초기화를 대비한 백업
			horzCount = 1;
			for (int i = x + 1; i < 7; i++)
			{
				item = matrixGems[i*7+y];
				if ((0 < item.iHitLevel) && (item.iIndex == n))
				{
					sInfo.aiMatrixPos[sInfo.iCount] = i * 7 + y;
					sInfo.iCount++;
					horzCount ++;
				}
				else
					break;
			}
			for (int i = x - 1; 0 <= i; i--)
			{
				item = matrixGems[i*7+y];
				if ((0 < item.iHitLevel) && (item.iIndex == n))
				{
					sInfo.aiMatrixPos[sInfo.iCount] = i * 7 + y;
					sInfo.iCount++;
					horzCount ++;
				}
				else
					break;
			}

			if (horzCount < 3)
				sInfo.iCount = iCountBackup;
		}

		// Exactly 3 is a plain run with nothing extra, so it creates nothing and the entry goes
		// back to the pool.
		if (sInfo.iCount > 3)
		{
			specialList.Add(sInfo);
		}
		else
		{
			cssRecycler.freeObject(sInfo);
		}

		return sInfo.iCount;
	}


	/// <summary>
	/// Handles a tap on a block while playing and no drag is being tracked. Bubble and bomb taps
	/// are queued in listClickedBubbleItem for Update to fire. Otherwise, with another block
	/// selected, a tap on an orthogonal neighbour swaps the pair through Click_CheckVector; any
	/// other tap selects the tapped block and starts drag tracking from the touch point.
	/// </summary>
	private void OnGemItemClick( GameObject obj)
	{
		//---블럭 초기화 및 multi-click 방지---
		if (GameStatus != GAME_STATUS.PLAYING)
			return;
		if (bCheckMouseVector)
			return;
		if (bLockItemClick)
			return;

		GameBlockItem item = obj.GetComponent<GameBlockItem>();
		if (item == null)
		{
			Debug.Log("OnGemItemClick, #ERROR rItem == null");
			return;
		}
		if (item.bEnableTouch == false)
		{
			Debug.Log("OnGemItemClick, #ERROR bEnableTouch=false");
			return;
		}
		if (item.bEnableLock)
		{
			Debug.Log("OnGemItemClick, #ERROR bEnableLock=true");
			return;
		}
		if (item.bScrollLock)
		{
			Debug.Log("OnGemItemClick, #ERROR bScrollLock=true");
			return;
		}

		SOUND.Instance.play(SOUNDCH.EFFECT_VOICE, SOUNDIDX.VS_BLOCK_MOVE, 0f, false);
		
		SceneMain.Instance.EnableShowHintMark(false);

		if (item.STATUS == BLOCK_MODE.BUBBLE || item.STATUS == BLOCK_MODE.BOMB)
		{
			// The selection is dropped so the queued special does not leave another block
			// highlighted.
			if (clickedBlock)
			{
				clickedBlock.OnRestoreFace();
				clickedBlock = null;
			}

			listClickedBubbleItem.Add(item);
			return;
		}
				
		// Tapping the selected block restores its face; with clickedBlock now null, it is selected
		// again below and drag tracking restarts.
		if (clickedBlock == item)
		{
			clickedBlock.OnRestoreFace();
			clickedBlock = null;
		}
		
		if (clickedBlock != null)
		{	
			// bLockItemClick rejects further taps while the swap attempt runs.
			bLockItemClick = true;
			GameBlockItem around = clickedBlock;

			if (Click_CheckVector(clickedBlock, item))
			{
				around.OnRestoreFace();
				clickedBlock = null;
				bLockItemClick = false;
				return;
			}
			
			clickedBlock.OnRestoreFace();
			bLockItemClick = false;
		}
		

		

		clickedBlock = item;
		clickedBlock.OnTouchFace();

		// Converts the touch into the 640x960 reference space centred on the origin, then raises
		// it by 50, for comparison with block centres. Example: on a 1280-wide screen, x 960
		// becomes 960 * 0.5 - 320 = 160.
		blockPickPosX = Input.mousePosition.x * fScreenRateW - 320.0f;
		blockPickPosY = Input.mousePosition.y * fScreenRateH - 480.0f;
		blockPickPosY += 50.0f;

		blockHomePosX = matrixPosX[item.iMatrixX];
		blockHomePosY = matrixPosY[item.iMatrixY];

		// Drag tracking compares later mouse positions with the raw screen coordinates stored
		// here.
		bCheckMouseVector = true;
		iMouseCheckVector = 0;
		mouseClickPosX = Input.mousePosition.x;
		mouseClickPosY = Input.mousePosition.y;
	}

	/// <summary>
	/// These four tests tell which half of the selected block the touch fell in, relative to its
	/// centre; PickedBlockRevise uses them to choose a neighbour.
	/// </summary>
	private bool isBlockUpPicked()
	{
		if(blockHomePosY < blockPickPosY)
			return true;
		return false;
	}
	private bool isBlockDownPicked()
	{
		if(blockHomePosY > blockPickPosY)
			return true;
		return false;
	}
	private bool isBlockLeftPicked()
	{
		if(blockHomePosX > blockPickPosX)
			return true;
		return false;
	}
	private bool isBlockRightPicked()
	{
		if(blockHomePosX < blockPickPosX)
			return true;
		return false;
	}

	/// <summary>
	/// Builds the shuffled tables read by the GetRandom methods: a permutation of the 49 positions,
	/// and tables cycling 0..6, 0..3, 0..4 and 0..2 in which every value occurs equally often. Each
	/// slot is swapped with a random slot of the whole table, so the counts stay fixed while the
	/// order varies. Cursors start at 0, and since the getters increment first, the first value
	/// returned comes from slot 1.
	/// </summary>
	private void InitializeRandom()
	{
		//-----------
		int result;
		int chg;

		aiRMPosTable = new int[ciMatrixCount];
		for (int c = 0; c < ciMatrixCount; c++)
		{
			aiRMPosTable[c] = c;
		}

		for (int c = 0; c < ciMatrixCount; c++)
		{
			// Random.Range with int bounds excludes the maximum, so result is 0..48.
			result = UnityEngine.Random.Range(0, ciMatrixCount);//idx.len-1
			if (c != result)
			{
				chg = aiRMPosTable[c];
				aiRMPosTable[c] = aiRMPosTable[result];
				aiRMPosTable[result] = chg;
			}
		}

		iRMatrixIndex = 0;

		//---
		aiRBIndexTable = new int[ciRBlockIndexMgr];
		result = 0;
		// Fills 0, 1, ..., 6, 0, 1, ... so the 147 slots hold each colour 21 times.
		for (int c = 0; c < ciRBlockIndexMgr; c++)
		{
			aiRBIndexTable[c] = result;
			if (result < 6)
				result++;
			else
				result = 0;
		}

		for (int n = 0; n < ciRBlockIndexMgr; n++)
		{
			result = UnityEngine.Random.Range(0, ciRBlockIndexMgr);//idx.len-1
			if (n != result)
			{
				chg = aiRBIndexTable[n];
				aiRBIndexTable[n] = aiRBIndexTable[result];
				aiRBIndexTable[result] = chg;
			}
		}
		iRBTableCur = 0;

		//---
		aiRB4IndexTable = new int[ciRBlock4IndexMgr];
		result = 0;
		for (int c = 0; c < ciRBlock4IndexMgr; c++)
		{
			aiRB4IndexTable[c] = result;
			if (result < 3)
				result++;
			else
				result = 0;
		}

		for (int n = 0; n < ciRBlock4IndexMgr; n++)
		{
			result = UnityEngine.Random.Range(0, ciRBlock4IndexMgr);//idx.len-1
			if (n != result)
			{
				chg = aiRB4IndexTable[n];
				aiRB4IndexTable[n] = aiRB4IndexTable[result];
				aiRB4IndexTable[result] = chg;
			}
		}
		iRB4TableCur = 0;

		//---
		aiRB5IndexTable = new int[ciRBlock5IndexMgr];
		result = 0;
		for (int c = 0; c < ciRBlock5IndexMgr; c++)
		{
			aiRB5IndexTable[c] = result;
			if (result < 4)
				result++;
			else
				result = 0;
		}

		for (int n = 0; n < ciRBlock5IndexMgr; n++)
		{
			result = UnityEngine.Random.Range(0, ciRBlock5IndexMgr);//idx.len-1
			if (n != result)
			{
				chg = aiRB5IndexTable[n];
				aiRB5IndexTable[n] = aiRB5IndexTable[result];
				aiRB5IndexTable[result] = chg;
			}
		}
		iRB5TableCur = 0;

		

		//---
		aiRB3IndexTable = new int[ciRBlock3IndexMgr];
		result = 0;
		for (int c = 0; c < ciRBlock3IndexMgr; c++)
		{
			aiRB3IndexTable[c] = result;
			if (result < 2)
				result++;
			else
				result = 0;
		}

		for (int n = 0; n < ciRBlock3IndexMgr; n++)
		{
			result = UnityEngine.Random.Range(0, ciRBlock3IndexMgr);//idx.len-1
			if (n != result)
			{
				chg = aiRB3IndexTable[n];
				aiRB3IndexTable[n] = aiRB3IndexTable[result];
				aiRB3IndexTable[result] = chg;
			}
		}
		iRB3TableCur = 0;
	}

	/// <summary>
	/// Next entry of the shuffled position table, wrapping after 49 calls; the two mega star
	/// position methods share the same cursor.
	/// </summary>
	private int GetRandomMatrixPos()
	{
		iRMatrixIndex++;
		if (ciMatrixCount <= iRMatrixIndex)
			iRMatrixIndex = 0;

		return aiRMPosTable[iRMatrixIndex];
	}

	/// <summary>
	/// Integer division happens before the float conversion: a table value 0..48 halved gives
	/// 0..24, so results run from -12 to 12 in whole steps. Example: 37 / 2 = 18, minus 12 gives 6.
	/// </summary>
	public float GetRandomFloatMegaStarPos()
	{
		iRMatrixIndex++;
		if (ciMatrixCount <= iRMatrixIndex)
			iRMatrixIndex = 0;

		return (aiRMPosTable[iRMatrixIndex]/2)-12;
	}
	/// <summary>
	/// Same with a quarter: 0..12 minus 6, so results run from -6 to 6.
	/// </summary>
	public float GetRandomFloatMegaStarHalfPos()
	{
		iRMatrixIndex++;
		if (ciMatrixCount <= iRMatrixIndex)
			iRMatrixIndex = 0;

		return (aiRMPosTable[iRMatrixIndex]/4)-6;
	}
	

	/// <summary>
	/// Returns colours 0..6 from the balanced table; over any 147 consecutive calls each colour
	/// appears exactly 21 times.
	/// </summary>
	public int GetRandomBlockIndex()
	{
		iRBTableCur++;
		if (ciRBlockIndexMgr <= iRBTableCur)
			iRBTableCur = 0;
		return aiRBIndexTable[iRBTableCur];
	}
	/// <summary>
	/// Values 0..3, used as offsets into a run of at least four.
	/// </summary>
	public int GetRandom4Index()
	{
		iRB4TableCur++;
		if (ciRBlock4IndexMgr <= iRB4TableCur)
			iRB4TableCur = 0;
		return aiRB4IndexTable[iRB4TableCur];
	}
	private int GetRandom5Index()
	{
		iRB5TableCur++;
		if (ciRBlock5IndexMgr <= iRB5TableCur)
			iRB5TableCur = 0;
		return aiRB5IndexTable[iRB5TableCur];
	}

	/// <summary>
	/// Values 0..2, used as offsets into a run of at least three and by GetBlockRandomIndex.
	/// </summary>
	public int GetRandom3Index()
	{
		iRB3TableCur++;
		if (ciRBlock3IndexMgr <= iRB3TableCur)
			iRB3TableCur = 0;
		return aiRB3IndexTable[iRB3TableCur];
	}

	/// <summary>
	/// Returns a colour different from iWithoutIndex by adding 1 to 3 and wrapping at 7. Example: 5
	/// + 3 = 8, which wraps to 1. For inputs 0..6 the result never equals the input.
	/// </summary>
	private int GetBlockRandomIndex(int iWithoutIndex)
	{		
		iWithoutIndex += (GetRandom3Index() + 1);
		iWithoutIndex %= 7;
		return iWithoutIndex;
	}

	private void ShiftPushRejectIndex(int iBlock, int index)
	{
		int blockPos = (iBlock*7);

		rejectMatrix[blockPos + 0] = rejectMatrix[blockPos + 1];
		blockPos++;
		rejectMatrix[blockPos + 0] = rejectMatrix[blockPos + 1];
		blockPos++;
		rejectMatrix[blockPos + 0] = rejectMatrix[blockPos + 1];
		blockPos++;
		rejectMatrix[blockPos + 0] = rejectMatrix[blockPos + 1];
		blockPos++;
		rejectMatrix[blockPos + 0] = rejectMatrix[blockPos + 1];
		blockPos++;
		rejectMatrix[blockPos + 0] = rejectMatrix[blockPos + 1];
		blockPos++;
		rejectMatrix[blockPos + 0] = index;
		iAddRejectObjectCount ++;
	}

	/// <summary>
	/// Finds, at line iLine, the first three consecutive columns that all received a new block this
	/// step and returns the first of them, or -1. findCount reaches 2 on the first adjacent pair
	/// and 3 on the next, and any gap resets it. Example: new blocks in columns 2, 3 and 4 return
	/// 2.
	/// </summary>
	private int GetStartBlockOnReject(int iLine)
	{
		int find = 0;
		int findCount = 0;
		int diffPos;
		int basePos;

		for (int c = 1; c < 7; c++)
		{
			diffPos = ((c-1) * 7) + iLine;
			basePos = ((c) * 7) + iLine;
			if (rejectMatrix[basePos] == -1)
			{
				findCount = 0;
				continue;
			}
			if (rejectMatrix[diffPos] == -1)
			{
				findCount = 0;
				continue;
			}
			else
			{
				if (findCount == 0)
				{
					find = c - 1;
					findCount = 1;
				}
				findCount++;
				if (3 <= findCount)
					return find;
			}
		}
		return -1;
	}
	/// <summary>
	/// Returns the first start column c, 0 to 3, where exactly three of the four columns c..c+3 at
	/// line iLine received new blocks, or -1.
	/// </summary>
	private int GetStartBlockOnReject43(int iLine)
	{
		int find = 0;
		int findCount = 0;

		for (int c = 0; c < 4; c++)
		{
			findCount = 0;
			if (rejectMatrix[(c * 7)	+ iLine] != -1)	{				findCount++;			}
			if (rejectMatrix[((c + 1) * 7) + iLine] != -1) { 				findCount++;			}
			if (rejectMatrix[((c + 2) * 7) + iLine] != -1) { 				findCount++;			}
			if (rejectMatrix[((c + 3) * 7) + iLine] != -1) { 				findCount++;			}
			if(findCount == 3)
			{
				return c;
			}
		}
		return -1;
	}

	/// <summary>
	/// As GetStartBlockOnReject, but along the lines of column iBlock.
	/// </summary>
	private int GetStartLineOnReject(int iBlock)
	{
		int find = 0;
		int findCount = 0;

		for (int c = 1; c < 7; c++)
		{
			if (rejectMatrix[(iBlock * 7) + c] == -1)
			{
				findCount = 0;
				continue;
			}
			if (rejectMatrix[(iBlock * 7) + c - 1] == -1)
			{
				findCount = 0;
				continue;
			}
			else
			{
				if (findCount == 0)
				{
					find = c - 1;
					findCount = 1;
				}
				findCount++;
				if (3 <= findCount)
					return find;
			}
		}
		return -1;
	}
	/// <summary>
	/// As GetStartBlockOnReject43, but along the lines of column iBlock.
	/// </summary>
	private int GetStartLineOnReject43(int iBlock)
	{
		int find = 0;
		int findCount = 0;

		for (int c = 0; c < 4; c++)
		{
			findCount = 0;
			if (rejectMatrix[(iBlock * 7) + c]		!=-1)	{				findCount ++;			}
			if (rejectMatrix[(iBlock * 7) + c + 1]!=-1)	{				findCount ++;			}
			if (rejectMatrix[(iBlock * 7) + c + 2]!=-1)	{				findCount ++;			}
			if (rejectMatrix[(iBlock * 7) + c + 3]!=-1)	{				findCount ++;			}
			if(findCount == 3)
			{
				return c;
			}
		}
		return -1;
	}

	/// <summary>
	/// Changes a new block's colour and keeps the reject record equal to it, so later layout checks
	/// see the new colour.
	/// </summary>
	private void ChangeRejectObjectIndex(int iMatrixPos, int iIndex)
	{
		rejectMatrix[iMatrixPos] = iIndex;
		matrixGems[iMatrixPos].SetItemIndex(iIndex, 1);
	}

	//----check---
	private int CheckDisableObject(int nBlock)
	{
		Vector3 pos;
		int firstUpper = -1;
		int mPos = nBlock * 7;

		//--destroy check--
		int first = -1;
		bool isEffectOrder = false;
		bool isEffect;
		float maxFloatDelay = 0;
		iReadyHitEffectOrderCount = 0;
		GameBlockItem item;
		for (int line = 0; line < 7; line++)
		{
			// rejectMatrix must hold only this step's spawns, so the column is cleared before any
			// spawn is pushed.
			rejectMatrix[mPos + line] = -1;
			item = matrixGems[mPos + line];
			// The flag is set by Update on every third step while effects wait; each such step
			// brings pending cells one order closer.
			if(bOnDiscountHitOrderCall)
			{
				bOnDiscountHitOrderCall = true;
				if(item.iReadyHitEffectOrder > 0)
					item.iReadyHitEffectOrder--;
			}

			// maxFloatDelay only grows while walking up the column, so every block above a burst
			// waits at least as long as that burst before falling.
			if(maxFloatDelay  > 0 && item.fScrollDelay < maxFloatDelay)
					item.fScrollDelay = maxFloatDelay;

			// A cell shows its effect once: when destroyed and not yet shown, or when it is a
			// deferred MEGA/POWER at step 1.
			isEffect = item.bDestroyed;
			if (item.bShowDestroyed)			isEffect = false;
			if(item.iReadyHitOnTouchTrueStep == 1)	isEffect = true;

			
			// Cells with an order above 0 belong to a later wave of a chain and wait; any such
			// cell makes this call return 0 before the column collapses.
			if(item.iReadyHitEffectOrder > 0)
			{
				iReadyHitEffectOrderCount++;
				isEffect = false;
				isEffectOrder = true;
			}
			if (isEffect)
			{
				// bEffectMask suppresses one effect and is consumed here.
				if(item.bEffectMask)
				{
					item.bEffectMask = false;//---bubble bomb physical destroy state
				}
				else
				{
					
					if (item.bDestroyed)
					{
						item.bShowDestroyed = true;
						// Level 4 comes from mega blasts, whose effect holds the blocks above for
						// 24 steps.
						if(item.iHitLevel == 4)
						{
							if(maxFloatDelay < cfFPS *24)
							{
								maxFloatDelay = cfFPS *24;
							}
						}
					}
					
					GameEffectManager.Instance.ShowHitEffect(nBlock, line, item);

					if(item.hitSpecialMain > BLOCK_MODE.NORMAL)
					{
						if(item.hitSpecialMain == BLOCK_MODE.MEGA)
						{
							item.hitSpecialMain = BLOCK_MODE.NORMAL;
							GameEffectManager.Instance.ShowMegaHitCrossBar(item.transform.localPosition.x, item.transform.localPosition.y);
						}else
						{
							item.hitSpecialMain = BLOCK_MODE.NORMAL;
						}
					}
					
					// fDestroyEffectDelay 2.0 marks a first-burst hit; the first such cell sets
					// the delay to 40 steps for levels 6 and up and 18 steps otherwise. The field
					// is zeroed at the end of this branch so a cell does this only once.
					if (item.fDestroyEffectDelay >= 2.0f && first == -1)
					{
						first = line;

						if(item.iHitLevel >= 6)
						{
							if(maxFloatDelay  < cfFPS	 *40)
								maxFloatDelay = cfFPS	 *40;
						}else
						{
							if(maxFloatDelay  < cfFPS	 *18)
								maxFloatDelay = cfFPS	 *18;
						}
					}

					if (item.bDestroyed)
					{
						// A destroyed cell that is the focus of a pending entry is revived in
						// place instead of falling out: more than 4 recorded cells make MEGA and 4
						// make POWER, since only entries above 3 are queued.
						cShowSpecialInfo sInfo = GetSpecialList((mPos + line));
						if(sInfo == null)
						{}
						else if (sInfo.aiMatrixPos[0] == (mPos + line))
						{
							if (firstUpper == -1)
							{
								firstUpper = line;
							}

							//터진 위치 초기화
							item.bEnableTouch = false;
							item.bDestroyed = false;
							item.iHitLevel = 0;
							item.bShowDestroyed = false;

							//특수블록 생성 및 속성정보 채움.
							if (sInfo.iCount > 4)
							{
								item.hitSpecialMain = BLOCK_MODE.MEGA;
								item.STATUS = BLOCK_MODE.MEGA;
							}
							else
							{
								item.hitSpecialMain = BLOCK_MODE.POWER;
								item.STATUS = BLOCK_MODE.POWER;
							}
							
							item.iIndex = sInfo.iIndex;

							// Index 7 is replaced by the block's iBubbleIndex so the special block
							// keeps a colour.
							if(item.iIndex == 7)
							{
								//---bubble bomb attr---
								item.iIndex = item.iBubbleIndex;
							}
							
							Instance.AddSpecialBlockList(item);
							// The visual change is delayed 0.18 s through AniTickMgr calling
							// SetPowerMegaCreateShow by name.
							AniTickMgr.Instance.UTIL_TimeCallBack(this.gameObject, "SetPowerMegaCreateShow", item, 0.18f);

							if (maxFloatDelay  < cfFPS)
								maxFloatDelay = cfFPS;
							
							if(item.fScrollDelay < maxFloatDelay)
								item.fScrollDelay = maxFloatDelay;
							sInfo.pickFocusBlock = item;
							GameEffectManager.Instance.ShowPowerMegaEffect(sInfo);
						}
					}else
					{
						// A deferred MEGA/POWER that is not destroyed moves to step 2, so
						// HitSearch destroys it once it is touchable.
						if(item.iReadyHitOnTouchTrueStep == 1)
							item.iReadyHitOnTouchTrueStep = 2;
					}

					if (maxFloatDelay <  cfFPS)
					{
						maxFloatDelay = cfFPS;
					}
				}
				item.fDestroyEffectDelay = 0;
			}
		}
		if(isEffectOrder)
			return 0;
		
		int count = 0;
		float downDelay = 0;
		float	moveStepY = cfBlockMoveStepY;
		isEffect = false;
		// falldown
		if(firstUpper == -1)
			firstUpper = GetSpecialListFirstLine(nBlock);
		
		for (int c = 0; c < 7; c++)
		{
			int target = GetLinePosOfDestroyed(nBlock);
			if (target == -1)
				break;

			// Pending entries in this column shift with the blocks, so their focus keeps pointing
			// at the same block.
			if(firstUpper != -1)
			{
				SetScrollDownSpecialListY(nBlock, target);
			}

			//scroll down
			count++;
			int chgPos = mPos + target;
			GameBlockItem chgItem = matrixGems[chgPos];
			// The first fall speed of this call is borrowed from the neighbour's current fStepY,
			// so blocks that are already falling keep their pace; without motion it starts at
			// cfBlockMoveStepY. Later passes reuse the decayed value.
			if(!isEffect)
			{
				if (target == 6)
				{
					moveStepY =  matrixGems[chgPos -  1].fStepY;
					if(0 < moveStepY)
						moveStepY *= 1.00f-0.06f;
				}
				else
				{
					moveStepY = matrixGems[chgPos + 1].fStepY;
				}
				if (moveStepY == 0)
					moveStepY = cfBlockMoveStepY;
			}
			// Blocks above the removed cell shift down one slot. Each block that is not destroyed
			// gets a step 6% smaller than the one below it, so the column spreads as it falls, and
			// a scroll lock that holds it in UpdateScrollLine until its delay runs out.
			for (int i = chgPos + 1; i < mPos + 7; i++)
			{
				matrixGems[i - 1] = matrixGems[i];
				item = matrixGems[i - 1];
				item.iMatrixY = i - 1 - mPos;
				item.bEnableTouch = false;
				
				if (!item.bDestroyed)
				{
					if(isEffect == false)
					{
						item.fStepY = moveStepY;
						moveStepY *= 1.00f-0.06f;
					}
					if (!item.bScrollLock)
						item.bScrollLock = true;
				}
			}

			// The removed block object is reused as the new top block.
			matrixGems[mPos + 7 - 1] = chgItem;
			int newIndex = GetRandomBlockIndex();

			
			// Each removed block counts toward its colour; the 30th of any colour resets all
			// counts and turns this spawn into a bomb with index 8.
			if(chgItem.iIndex < 7)
			{
				aiNewBombIndexCount[chgItem.iIndex]++;
				if(aiNewBombIndexCount[chgItem.iIndex] >= 30)//---30
				{
					for(int i=0;i<ciMatrixBlocks;i++)
						aiNewBombIndexCount[i] = 0;
					newIndex = 8;
				}
			}

			if(newIndex == 8)
			{
				chgItem.EnableBackFocus(true, BLOCK_MODE.BOMB, 8);
				
				AddSpecialBlockList(chgItem);
			}else
			{
				chgItem.SetItemIndex(newIndex, 1);
			}
			// Recorded even for a bomb, so the reject record can hold 8 at that line.
			ShiftPushRejectIndex(nBlock, newIndex);

			chgItem.iMatrixY = 6;
			chgItem.fStepY = moveStepY;
			moveStepY *=1.00f- 0.06f;

			chgItem.bEnableTouch = false;
			chgItem.bEnableLock = false;

			chgItem.bDestroyed = false;
			chgItem.bShowDestroyed = false;
			chgItem.iHitLevel = 0;
			chgItem.hitSpecialMain = BLOCK_MODE.NORMAL;

			chgItem.bScrollLock = true;

			//--delay
			chgItem.fScrollDelay = matrixGems[mPos + 7 - 2].fScrollDelay;
			
			if(chgItem.fScrollDelay < maxFloatDelay)
				chgItem.fScrollDelay = maxFloatDelay;

			// Placed at the column's spawn height, which then rises by one cell so a second spawn
			// in the same call starts above the first.
			pos = chgItem.transform.localPosition;
			pos.y = GetCreatePositionY(nBlock);
			chgItem.transform.localPosition = pos;

			SeekCreatePositionY(nBlock, cfGemItemHeight);
			
			isEffect = true;
		}

		// After the collapse, pending entries focused in this column are released whenever one was
		// found, since their focus blocks have been handled or moved.
		if(firstUpper != -1)
		{
			FreeSpecialList(nBlock);
		}
		
		return count;
	}
	/// <summary>
	/// Delayed callback from CheckDisableObject: applies the MEGA or POWER look to the block unless
	/// it was destroyed in the 0.18 s since.
	/// </summary>
	private void SetPowerMegaCreateShow( GameBlockItem item )
	{
		
		if(item.bDestroyed)
			return;
		if(item.STATUS == BLOCK_MODE.MEGA)
		{
			item.EnableBackFocus(true, BLOCK_MODE.MEGA, (item.iIndex));
		}
		else	if(item.STATUS == BLOCK_MODE.POWER)
		{
			item.EnableBackFocus(true, BLOCK_MODE.POWER, (item.iIndex));
		}
	}

	/// <summary>
	/// Recolours blocks spawned this step so that a move exists, trying four layouts in order and
	/// stopping at the first one it applies: three new blocks in a row along y in one column, three
	/// along x at one line, then a four-cell window along y with three new, then the same along x.
	/// It needs at least three spawns and logs and ignores fewer.
	/// </summary>
	private void ManualSetupOfRejectObject()
	{
		if (iAddRejectObjectCount < 3)
		{
			Debug.Log("ManualSetupOfRejectObject, #ERROR iAddRejectObjectCount=" + iAddRejectObjectCount);
			return;
		}

		
		int backIndex;

		//-------2X3 매치모드---
		for (int i = 0; i < 7; i++)
		{
			// Three new blocks at lines start..start+2. With an existing block of colour X below
			// them, they become other, X, X, giving X, other, X, X, where swapping the lowest two
			// makes a run; with start 0 the block above is used and the layout becomes X, X,
			// other, X.
			int start = GetStartLineOnReject(i);

			if (start != -1)
			{
				int baseline = (i *7) + start;
				if (start > 0)
				{
					backIndex = matrixGems[baseline - 1].iIndex;
					if (backIndex < 7)
					{
						ChangeRejectObjectIndex(baseline + 1, backIndex);
						ChangeRejectObjectIndex(baseline + 2, backIndex);
						if (backIndex == rejectMatrix[baseline])
							ChangeRejectObjectIndex(baseline, GetBlockRandomIndex(backIndex));
					}
				}
				else
				{
					backIndex = matrixGems[baseline + 3].iIndex;
					if (backIndex < 7)
					{
						ChangeRejectObjectIndex(baseline, backIndex);
						ChangeRejectObjectIndex(baseline + 1, backIndex);
						//--or random index--
						if (backIndex == rejectMatrix[baseline + 2])
							ChangeRejectObjectIndex(baseline + 2, GetBlockRandomIndex(backIndex));
					}
				}

				// A neighbour with index 7 or above is not a plain colour; then nothing changed
				// and the next column is tried.
				if (backIndex < 7)				return;
			}
		}
		
		//---2X3 매치모드---
		for (int i = 0; i < 7; i++)
		{
			int start = GetStartBlockOnReject(i);

			if (start != -1)
			{
				if (start > 0)
				{
					backIndex = matrixGems[(start - 1) * 7 + i].iIndex;
					if (backIndex < 7)
					{
						ChangeRejectObjectIndex((start + 1) * 7 + i, backIndex);
						ChangeRejectObjectIndex((start + 2) * 7 + i, backIndex);
						if (backIndex == rejectMatrix[start * 7 + i])
							ChangeRejectObjectIndex(start * 7 + i, GetBlockRandomIndex(backIndex));
					}
				}
				else
				{
					backIndex = matrixGems[(start + 3) * 7 + i].iIndex;
					if (backIndex < 7)
					{
						ChangeRejectObjectIndex(start * 7 + i, backIndex);
						ChangeRejectObjectIndex((start + 1) * 7 + i, backIndex);
						//--or random index--
						if (backIndex == rejectMatrix[(start + 2) * 7 + i])
							ChangeRejectObjectIndex((start + 2) * 7 + i, GetBlockRandomIndex(backIndex));
					}
				}

				if (backIndex < 7)	return;
			}
		}


		//---1X4 매치모드-----------------
		for (int i = 0; i < 7; i++)
		{
			int start = GetStartLineOnReject43(i);

			if (start != -1)
			{
				int baseline = (i *7) + start;

				// Equal colours in the middle two slots end the whole search without a change.
				if (rejectMatrix[baseline + 1] == rejectMatrix[baseline + 2])//1,2 일치시...
				{
					return;
				}
    			
				// When slot 1 did not spawn, slots 0, 2 and 3 take a colour different from it,
				// giving X, other, X, X; otherwise slots 0, 1 and 3 take a colour different from
				// slot 2, giving X, X, other, X.
				if (rejectMatrix[baseline + 1] == -1)
				{
					backIndex = GetBlockRandomIndex(matrixGems[baseline + 1].iIndex);
					if (backIndex < 7)
					{
						ChangeRejectObjectIndex(baseline, backIndex);
						ChangeRejectObjectIndex(baseline + 2, backIndex);
						ChangeRejectObjectIndex(baseline + 3, backIndex);
					}
				}
				else
				{
					backIndex = GetBlockRandomIndex(matrixGems[baseline + 2].iIndex);
					if (backIndex < 7)
					{
						ChangeRejectObjectIndex(baseline, backIndex);
						ChangeRejectObjectIndex(baseline + 1, backIndex);
						ChangeRejectObjectIndex(baseline + 3, backIndex);
					}
				}

				if (backIndex < 7)			return;
			}
		}

		
		//------4X1 매치모드---------
		for (int i = 0; i < 7; i++)
		{
			int start = GetStartBlockOnReject43(i);

			if (start != -1)
			{
				if (rejectMatrix[(start + 1) * 7 + i] == rejectMatrix[(start + 2) * 7 + i])
				{
					return;
				}

				if (rejectMatrix[(start + 1) * 7 + i] == -1)
				{
					backIndex = GetBlockRandomIndex(matrixGems[(start + 1) * 7 + i].iIndex);
					if (backIndex < 7)
					{
						ChangeRejectObjectIndex(start * 7 + i, backIndex);
						ChangeRejectObjectIndex((start + 2) * 7 + i, backIndex);
						ChangeRejectObjectIndex((start + 3) * 7 + i, backIndex);
					}
				}
				else
				{
					backIndex = GetBlockRandomIndex(matrixGems[(start + 2) * 7 + i].iIndex);
					if (backIndex < 7)
					{
						ChangeRejectObjectIndex(start * 7 + i, backIndex);
						ChangeRejectObjectIndex((start + 1) * 7 + i, backIndex);
						ChangeRejectObjectIndex((start + 3) * 7 + i, backIndex);
					}
				}

				if (backIndex < 7)					return;
			}
		}
	}

	/// <summary>
	/// Moves every block of column nBlock one step toward its slot centre and returns true if any
	/// block moved. Vertical motion waits for the block's scroll lock delay; horizontal swap motion
	/// never waits. A block snaps to its centre when the next step would reach or pass it.
	/// Stationary, untouchable blocks then finish their swap: a locked pair is sent back, others
	/// become touchable. Finally the spawn height is set one cell above the column's highest block.
	/// </summary>
	private bool UpdateScrollLine(int nBlock)
	{
		Vector3 pos;
		bool bStepSeek = false;
		float maxY = 0;

		int blockPos = nBlock * 7;
		{
			int i;
			float	homeX, homeY, currentY, currentX;
			GameBlockItem item;
			for (int c = 0; c < 7; c++)
			{
				i = blockPos + c;
				item = matrixGems[i];
				pos = item.transform.localPosition;

				if (item.bScrollLock)
				{
					item.fScrollDelay -= cfFPS;
					if (item.fScrollDelay <= 0)
					{
						item.bScrollLock = false;
					}
				}
				
				if ((item.bScrollLock == false) && (item.fStepY != 0))
				{
					homeY = matrixPosY[c];
					currentY = pos.y;
					bStepSeek = true;
					if (homeY < currentY)
					{
						if (homeY < currentY - item.fStepY)
						{
							pos.y = currentY - item.fStepY;
							item.transform.localPosition = pos;

							if (item.fStepY < cfBlockStepMaxLimit)
							{
								// Example: a step of 5.3 grows to 5.936, then about 6.65, and is
								// capped at cfBlockStepMaxLimit.
								item.fStepY += cfBlockMoveRatioStep * item.fStepY;
								if (cfBlockStepMaxLimit < item.fStepY)
										item.fStepY = cfBlockStepMaxLimit;
								
							}
						}
						else
						{
							pos.y = homeY;
							item.transform.localPosition = pos;
							item.fStepY = 0;
						}
					}
					else if (homeY > currentY)
					{
						if (homeY > currentY + item.fStepY)
						{
							pos.y = currentY + item.fStepY;
							item.transform.localPosition = pos;

							if (item.fStepY < cfBlockStepMaxLimit)
							{
								item.fStepY += cfBlockMoveRatioStep * item.fStepY;
								if (cfBlockStepMaxLimit < item.fStepY)
										item.fStepY = cfBlockStepMaxLimit;
							}
						}
						else
						{
							pos.y = homeY;
							item.transform.localPosition = pos;
							item.fStepY = 0;
						}
					}
					else
					{
						pos.y = homeY;
						item.transform.localPosition = pos;
						item.fStepY = 0;
					}
				}

				if (item.fStepX != 0)
				{
					homeX = matrixPosX[nBlock];
					currentX = pos.x;
					bStepSeek = true;
					if (homeX < currentX)
					{
						if (homeX < currentX - item.fStepX)
						{
							pos.x = currentX - item.fStepX;
							item.transform.localPosition = pos;

							if (item.fStepX < cfBlockStepMaxLimit)
							{
								item.fStepX += cfBlockMoveRatioStep * item.fStepX;
								if (cfBlockStepMaxLimit < item.fStepX)
										item.fStepX = cfBlockStepMaxLimit;
							}
						}
						else
						{
							pos.x = homeX;
							item.transform.localPosition = pos;
							item.fStepX = 0;
						}
					}
					else if (homeX > currentX)
					{
						if (homeX > currentX + item.fStepX)
						{
							pos.x = currentX + item.fStepX;
							item.transform.localPosition = pos;

							if (item.fStepX < cfBlockStepMaxLimit)
							{
								item.fStepX += cfBlockMoveRatioStep * item.fStepX;
								if (cfBlockStepMaxLimit < item.fStepX)
										item.fStepX = cfBlockStepMaxLimit;
							}
						}
						else
						{
							pos.x = homeX;
							item.transform.localPosition = pos;
							item.fStepX = 0;
						}
					}
					else
					{
						pos.x = homeX;
						item.transform.localPosition = pos;
						item.fStepX = 0;
					}
				}

				if (maxY < pos.y)
					maxY = pos.y;

				//exchange complete
				if ((false == item.bEnableTouch) && (item.fStepX == 0) && (item.fStepY == 0))
				{
					// A locked block belongs to a swap that made no match. Only the member with
					// the larger iReturnSourcePos acts, so the pair is handled once; if both still
					// sit in their swapped slots and the partner is also locked and stationary,
					// both get a swap step and are exchanged back in matrixGems. In the other
					// cases both are unlocked and made touchable.
					if (item.bEnableLock)
					{
						if (item.iReturnSourcePos > item.gbReturnSwapPos.iReturnSourcePos)
						{
							int backPointPos = (item.gbReturnSwapPos.iMatrixX * 7) + item.gbReturnSwapPos.iMatrixY;
							if (item.iReturnSourcePos == i && item.gbReturnSwapPos.iReturnSourcePos == backPointPos)
							{
								if (item.gbReturnSwapPos.bEnableLock)
								{
									if (item.gbReturnSwapPos.fStepX == 0 && item.gbReturnSwapPos.fStepY == 0)
									{
										if(item.iMatrixX != item.gbReturnSwapPos.iMatrixX)
										{
											item.fStepX = cfBlockPickingMoveStepX;
											item.gbReturnSwapPos.fStepX = cfBlockPickingMoveStepX;
										}else
										{
											item.fStepY = cfBlockPickingMoveStepY;
											item.gbReturnSwapPos.fStepY = cfBlockPickingMoveStepY;
										}
										// With the lock dropped, the next stop after the return
										// trip makes both blocks touchable through the plain
										// branch.
										item.bEnableLock = false;
										item.gbReturnSwapPos.bEnableLock = false;
										ExchangeMatrixGemInfo(i, item.iReturnSwapPos);
									}
									else
									{
										item.bEnableLock = false;
										item.bEnableTouch = true;
										item.gbReturnSwapPos.bEnableLock = false;
										item.gbReturnSwapPos.bEnableTouch = true;
									}
								}
								else
								{
									item.bEnableLock = false;
									item.bEnableTouch = true;
									item.gbReturnSwapPos.bEnableLock = false;
									item.gbReturnSwapPos.bEnableTouch = true;
								}
							}
							else
							{
								item.bEnableLock = false;
								item.bEnableTouch = true;
								item.gbReturnSwapPos.bEnableLock = false;
								item.gbReturnSwapPos.bEnableTouch = true;
							}
						}
						
					}else
					{
						item.bEnableTouch = true;
					}
					if (true == item.bEnableTouch)
					{
							// A block from a matching swap joins pickedBlockList once it lands, so
							// HitSearch treats the next matches as the player's.
							if (item.bPicked)
							{
								item.bPicked = false;
								AddPickedBlockList(item);
							}
					}
				}
			}
		}

		// Keeps new blocks entering above whatever is highest in the column; SetCreatePositionY
		// never goes below the default height.
		SetCreatePositionY(nBlock,  maxY + cfGemItemHeight);

		return bStepSeek;
	}
	
	/// <summary>
	/// Swaps two slots of matrixGems and their stored coordinates, so each block's iMatrixX and
	/// iMatrixY again name its new slot.
	/// </summary>
	private void ExchangeMatrixGemInfo(int aPos, int bPos)
	{
		GameBlockItem gemItem = matrixGems[aPos];
		matrixGems[aPos] = matrixGems[bPos];
		matrixGems[bPos] = gemItem;

		int tmp = matrixGems[aPos].iMatrixX;
		matrixGems[aPos].iMatrixX = matrixGems[bPos].iMatrixX;
		matrixGems[bPos].iMatrixX = tmp;

		tmp = matrixGems[aPos].iMatrixY;
		matrixGems[aPos].iMatrixY = matrixGems[bPos].iMatrixY;
		matrixGems[bPos].iMatrixY = tmp;
	}
	
	//--bubble bomb
	public void AddSpecialBlockList(GameBlockItem rItem)
	{
		// List.Add does not check for duplicates; a block added twice stays listed until removed
		// twice.
		specialBlockList.Add(rItem);
	}
	public void DelSpecialBlockList(GameBlockItem rItem)
	{
		specialBlockList.Remove(rItem);
	}
	public void ResetSpecialBlockList()
	{
		specialBlockList.Clear();
	}

	private void AddPickedBlockList(GameBlockItem rItem)
	{
		pickedBlockList.Add(rItem);
	}
	private void DelPickedBlockList(GameBlockItem rItem)
	{
		pickedBlockList.Remove(rItem);
	}
	private void ResetPickedBlockList()
	{
		pickedBlockList.Clear();
	}
	private bool isPickedBlockList(GameBlockItem rItem)
	{
		if(pickedBlockList.Count <= 0)
			return false;
		
		for(int c=0;c<pickedBlockList.Count;c++)
		{
			if(pickedBlockList[c] == rItem)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// If bItem is an orthogonal neighbour of aItem, starts the swap with direction 1 for y+1, 3
	/// for y-1, 2 for x+1 or 4 for x-1, the codes ChangeGem uses, and returns true; otherwise
	/// returns false.
	/// </summary>
	private bool Click_CheckVector( GameBlockItem aItem, GameBlockItem bItem)
	{
		if (aItem.iMatrixX == bItem.iMatrixX && aItem.iMatrixY == bItem.iMatrixY)	return false;

        if (aItem.iMatrixX == bItem.iMatrixX)
        {
            if (aItem.iMatrixY + 1 == bItem.iMatrixY)
            {
                OnMouseVectorEvent(aItem, 1);
                return true;
            }
			else if (aItem.iMatrixY == bItem.iMatrixY + 1)
			{
				OnMouseVectorEvent(aItem, 3);
				return true;
			}
        }
        if (aItem.iMatrixY == bItem.iMatrixY)
        {
            if (aItem.iMatrixX + 1 == bItem.iMatrixX)
            {
                OnMouseVectorEvent(aItem, 2);
                return true;
            }
			else if (aItem.iMatrixX == bItem.iMatrixX + 1)
			{
				OnMouseVectorEvent(aItem, 4);
				return true;
			}
        }
		return false;
	}

	/// <summary>
	/// Turns a drag on the selected block into a direction. Releasing the button ends tracking and
	/// shows the hint again. The axis with the larger movement wins once it exceeds
	/// cfMouseCheckLimit screen pixels: upward gives 1, downward 3, right 2, left 4. Example: a
	/// move of 4 pixels right and 15 up gives 1.
	/// </summary>
	private void Update_CheckVector()
	{
		if (Input.GetMouseButtonUp(0))
		{
			if (bCheckMouseVector)
				SceneMain.Instance.EnableShowHintMark(true);

			bCheckMouseVector = false;
			return;
		}

		float disX = mouseClickPosX - Input.mousePosition.x;
		float disY = mouseClickPosY - Input.mousePosition.y;

		float absX = disX < 0.0f ? -disX : disX;
		float absY = disY < 0.0f ? -disY : disY;

		if (absX < absY)
		{
			if (absY > cfMouseCheckLimit)
			{
				if (mouseClickPosY < Input.mousePosition.y)		iMouseCheckVector = 1;
				else											iMouseCheckVector = 3;
			}
 		}
		else
		{
			if (absX > cfMouseCheckLimit)
			{
				if (mouseClickPosX < Input.mousePosition.x)		iMouseCheckVector = 2;
				else											iMouseCheckVector = 4;
			}
		}
		
		
		if (iMouseCheckVector != 0)
		{
			OnMouseVectorEvent(clickedBlock, iMouseCheckVector);
			bCheckMouseVector = false;
		}
	}

	/// <summary>
	/// Performs a swap request from a tap or drag, clearing the selection first. If the swap would
	/// make no match, PickedBlockRevise may substitute the neighbour on the touched side;
	/// peekHitCount is then set to 3 so that swap is treated as matching. ChangeGem is asked to
	/// swap back only when no match was found.
	/// </summary>
	private void OnMouseVectorEvent(GameBlockItem spotItem, int nVector)
	{
		if (spotItem == null)
		{
			Debug.Log("OnMouseVectorEvent, #ERROR spotItem == null");
			return;
		}

		if (clickedBlock != null)
		{
			clickedBlock.OnRestoreFace();
			clickedBlock = null;
		}


		
		int peekHitCount = GetPeekHitableCount(nVector, spotItem);

		if (peekHitCount == 0)
		{
			GameBlockItem nextItem = PickedBlockRevise(spotItem, nVector);
			if (nextItem != null)
			{
				spotItem = nextItem;
				peekHitCount = 3;
			}
		}

		ChangeGem(nVector, spotItem, peekHitCount > 0 ? false : true);
	}

	/// <summary>
	/// Tests a swap by really exchanging the two entries in matrixGems, summing the run lengths
	/// through both cells with PeekHitSearchOnSpot, and exchanging them back; no transform moves.
	/// Returns 0 when the swap is off the board or either block is untouchable.
	/// </summary>
	private int GetPeekHitableCount(int nVector, GameBlockItem srcItem)
	{
		int result = 0;

		int reverse = 1;
		// reverse is the opposite direction, used to undo the test swap.
		if (nVector == 1)		reverse = 3;//down
		else if (nVector == 2)	reverse = 4;//right
		else if (nVector == 3)	reverse = 1;//up
		else if (nVector == 4)	reverse = 2;//left

		// PeekChangeGem returns the block now sitting in srcItem's old slot, while srcItem has
		// taken the neighbour's slot.
		GameBlockItem item = PeekChangeGem(nVector, srcItem);
		if (item != null)
		{
			result = PeekHitSearchOnSpot(srcItem);
			result += PeekHitSearchOnSpot(item);
			PeekChangeGem(reverse, srcItem);
		}

		return result;
	}

	/// <summary>
	/// For a swap that matches nothing, tries the neighbour on the half of the block the touch fell
	/// in and returns it when swapping that neighbour in direction nVector makes a match; otherwise
	/// null. Example: direction 1 with the touch in the upper half tries the block at y+1 moving on
	/// to y+2; in the lower half it tries the block at y-1, which swaps into the first block's
	/// cell.
	/// </summary>
	private GameBlockItem PickedBlockRevise(GameBlockItem srcItem, int nVector)
	{
		int reverse = 1;
		if (nVector == 1)		reverse = 3;//down
		else if (nVector == 2)	reverse = 4;//right
		else if (nVector == 3)	reverse = 1;//up
		else if (nVector == 4)	reverse = 2;//left

		if(nVector == 1)//down
		{
			if(isBlockUpPicked())
			{
				GameBlockItem item = GetVectorGem(nVector, srcItem);
				if (item != null)
				{
					if (GetPeekHitableCount(nVector, item) > 0)
						return item;
				}
			}else if(isBlockDownPicked())
			{
				GameBlockItem item = GetVectorGem(reverse, srcItem);
				if (item != null)
				{
					if (GetPeekHitableCount(nVector, item) > 0)
						return item;
				}
			}
		}else if(nVector == 3)//up
		{
			if(isBlockUpPicked())
			{
				GameBlockItem item = GetVectorGem(reverse, srcItem);
				if (item != null)
				{
					if (GetPeekHitableCount(nVector, item) > 0)
						return item;
				}
			}else if(isBlockDownPicked())
			{
				GameBlockItem item = GetVectorGem(nVector, srcItem);
				if (item != null)
				{
					if (GetPeekHitableCount(nVector, item) > 0)
						return item;
				}
			}
		}else if(nVector == 4)//left
		{
			if(isBlockLeftPicked())
			{
				GameBlockItem item = GetVectorGem(nVector, srcItem);
				if (item != null)
				{
					if (GetPeekHitableCount(nVector, item) > 0)
						return item;
				}
			}else if(isBlockRightPicked())
			{
				GameBlockItem item = GetVectorGem(reverse, srcItem);
				if (item != null)
				{
					if (GetPeekHitableCount(nVector, item) > 0)
						return item;
				}
			}
		}else if(nVector == 2)//right
		{
			if(isBlockLeftPicked())
			{
				GameBlockItem item = GetVectorGem(reverse, srcItem);
				if (item != null)
				{
					if (GetPeekHitableCount(nVector, item) > 0)
						return item;
				}
			}else if(isBlockRightPicked())
			{
				GameBlockItem item = GetVectorGem(nVector, srcItem);
				if (item != null)
				{
					if (GetPeekHitableCount(nVector, item) > 0)
						return item;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Swaps the block with its neighbour in direction nVector inside matrixGems at once, gives
	/// both a swap step so UpdateScrollLine slides them to their new slots, and makes both
	/// untouchable until they arrive. With bRestore the pair is locked and linked through the
	/// iReturn fields and gbReturnSwapPos so UpdateScrollLine swaps them back; without it both are
	/// marked bPicked. Returns false when the neighbour is off the board or untouchable.
	/// </summary>
	private bool ChangeGem(int nVector, GameBlockItem spotGemItem, bool bRestore)
	{
		int x = spotGemItem.iMatrixX;
		int y = spotGemItem.iMatrixY;
		int matrixX = spotGemItem.iMatrixX;
		int matrixY = spotGemItem.iMatrixY;
		switch (nVector)
		{
		case 1:		matrixY++;		break;//up
		case 2:		matrixX++;		break;//right
		case 3:		matrixY--;		break;//down
		case 4:		matrixX--;		break;//left
		}
		if (matrixX < 0 || matrixX >= 7 || matrixY < 0 || matrixY >= 7)
			return false;

		int gPos = x * 7 + y;
		int sPos = matrixX * 7 + matrixY;
		if (matrixGems[sPos].bEnableTouch == false)
			return false;

		matrixGems[gPos].bEnableTouch = false;
		matrixGems[sPos].bEnableTouch = false;

		// A horizontal swap sets only fStepX and a vertical one only fStepY; UpdateScrollLine
		// moves along whichever is non-zero.
		if(matrixX != x)// left right
		{
			matrixGems[gPos].fStepX = cfBlockPickingMoveStepX;
			matrixGems[sPos].fStepX = cfBlockPickingMoveStepX;
		}else
		{
			matrixGems[gPos].fStepY = cfBlockPickingMoveStepY;
			matrixGems[sPos].fStepY = cfBlockPickingMoveStepY;
		}

		GameBlockItem tmpGemItem = matrixGems[gPos];
		matrixGems[gPos] = matrixGems[sPos];
		matrixGems[sPos] = tmpGemItem;

		matrixGems[gPos].iMatrixX = x;
		matrixGems[gPos].iMatrixY = y;

		matrixGems[sPos].iMatrixX = matrixX;
		matrixGems[sPos].iMatrixY = matrixY;

		if (bRestore)
		{
			matrixGems[gPos].bEnableLock = true;
			matrixGems[sPos].bEnableLock = true;

			matrixGems[gPos].iReturnSourcePos = gPos;
			matrixGems[sPos].iReturnSourcePos = sPos;
			matrixGems[gPos].iReturnSwapPos = sPos;
			matrixGems[sPos].iReturnSwapPos = gPos;

			matrixGems[gPos].gbReturnSwapPos = matrixGems[sPos];
			matrixGems[sPos].gbReturnSwapPos = matrixGems[gPos];

			//---pullhit jam--
			matrixGems[gPos].bPicked = false;
			matrixGems[sPos].bPicked = false;
		}else
		{
			matrixGems[gPos].bEnableLock = false;
			matrixGems[sPos].bEnableLock = false;

			matrixGems[gPos].bPicked = true;
			matrixGems[sPos].bPicked = true;
		}
		return true;
	}

	/// <summary>
	/// The touchable neighbour in direction nVector, or null when it is off the board or
	/// untouchable.
	/// </summary>
	private GameBlockItem GetVectorGem(int nVector, GameBlockItem spotGemItem)
	{
		int matrixX = spotGemItem.iMatrixX;
		int matrixY = spotGemItem.iMatrixY;
		switch (nVector)
		{
		case 1:		matrixY++;		break;//up
		case 2:		matrixX++;		break;//right
		case 3:		matrixY--;		break;//down
		case 4:		matrixX--;		break;//left
		}
		if (matrixX < 0 || matrixX >= 7 || matrixY < 0 || matrixY >= 7)
			return null;

		int sPos = matrixX * 7 + matrixY;
		if (matrixGems[sPos].bEnableTouch == false)
			return null;

		return matrixGems[sPos];
	}

	/// <summary>
	/// Exchanges two slots of matrixGems and their coordinates without motion or flag changes, for
	/// testing swaps only; returns the block now in the source slot, or null with nothing changed
	/// when out of range or either block is untouchable.
	/// </summary>
	private GameBlockItem PeekChangeGem(int nVector, GameBlockItem spotGemItem)
	{
		int x = spotGemItem.iMatrixX;
		int y = spotGemItem.iMatrixY;
		int matrixX = spotGemItem.iMatrixX;
		int matrixY = spotGemItem.iMatrixY;
		switch (nVector)
		{
		case 1:		matrixY++;		break;//up
		case 2:		matrixX++;		break;//right
		case 3:		matrixY--;		break;//down
		case 4:		matrixX--;		break;//left
		}
		if (matrixX < 0 || matrixX >= 7 || matrixY < 0 || matrixY >= 7)
			return null;

		int gPos = x * 7 + y;
		int sPos = matrixX * 7 + matrixY;
		if (matrixGems[gPos].bEnableTouch == false)
			return null;

		if (matrixGems[sPos].bEnableTouch == false)
			return null;

		GameBlockItem tGemItem = matrixGems[gPos];
		matrixGems[gPos] = matrixGems[sPos];
		matrixGems[sPos] = tGemItem;
		matrixGems[gPos].iMatrixX = x;
		matrixGems[gPos].iMatrixY = y;
		matrixGems[sPos].iMatrixX = matrixX;
		matrixGems[sPos].iMatrixY = matrixY;

		return matrixGems[gPos];
	}
	#region MonoBehaviour Functions
	/// <summary>
	/// Sets the static Instance and allocates the board and per-column arrays. Screen ratios map
	/// pixels to the 640x960 reference space used by OnGemItemClick. Random tables, scratch buffers
	/// and spawn heights are prepared here because InitializeMatrix in Start draws on them.
	/// </summary>
	void Awake()
	{
		

		Instance = this;
		matrixGems = new GameBlockItem[ciMatrixCount];
		createPositionY = new float[ciMatrixLines];
		matrixPosX = new float[ciMatrixLines];
		matrixPosY = new float[ciMatrixLines];
		aiMegaSearch = new int[ciMatrixCount];

		fScreenRateW = 640.0f / (float)Screen.width;
		fScreenRateH = 960.0f / (float)Screen.height;

		InitializeRandom();
		ResetGEM();
		ResetCreatePositionY();
		listClickedBubbleItem = new List<GameBlockItem>();
	}

	/// <summary>
	/// InitializeMatrix leaves GameStatus at READY; Update only runs its logic once GameStatus
	/// compares at least PLAYING.
	/// </summary>
	void Start()
	{
		InitializeMatrix();
		bCheckHit = true;
	}


	/// <summary>
	/// Drag tracking runs every frame and everything else at a fixed step: HitSearch when
	/// requested, queued bubble and bomb taps, collapse and scrolling of each column, then a move
	/// check after spawns.
	/// </summary>
	void Update()
	{
		if (GameStatus < GAME_STATUS.PLAYING)
			return;

		if (bCheckMouseVector)
		{
			Update_CheckVector();
		}

		// At most one logic step runs per frame. If the clock has run more than
		// cfAutoFPSBalanceLimit past the due time, the schedule restarts from now instead of
		// catching up. Example: due at 10.000, a frame at 10.010 runs and the next is due at
		// 10.000 + cfFPS; a frame at 10.050 runs and the next is due at 10.050 + cfFPS.
		float tick = Time.realtimeSinceStartup;
		if(tick < fAppFpsTick)
			return;
		
		if(fAppFpsTick + cfAutoFPSBalanceLimit < tick)
		{
			fAppFpsTick = tick + cfFPS;
		}else
		{
			fAppFpsTick += cfFPS;
		}
		
			// bCheckHit is set at start and whenever a column stops moving. After matches, special
			// blocks reached by them are fired with order 1 and the hit timer restarts; picked
			// blocks are consumed, and cascades are counted in hitTurnCount. With no match the
			// hint may show, and a player swap that matched nothing here resets the combo.
			if (bCheckHit)
			{
				bCheckHit = false;
				if (HitSearch() > 0)
				{
					if (pickedBlockList.Count > 0)
					{
						ResetPickedBlockList();
						//연쇄효과
						ApplyPowerMegaHit(1);
						SceneMain.Instance.ResetHitTimeCheck();
					}
					else
					{
						ApplyPowerMegaHit(1);
						SceneMain.Instance.ResetHitTimeCheck();
						hitTurnCount++;
					}
				}
				else
				{
					if(!bPrevMoveState)
						SceneMain.Instance.EnableShowHintMark(true);


					if (pickedBlockList.Count > 0)
					{
						ResetPickedBlockList();
						SceneMain.Instance.ResetCombo();
					}

					hitTurnCount = 0;
				}
			}

		// Queued taps are walked from the end so Remove does not shift entries still to be
		// visited. A bomb stays queued while the board moved on the last step; a bubble fires at
		// once. Entries already destroyed or no longer special are dropped.
		if (listClickedBubbleItem.Count > 0)
		{
			GameBlockItem refItem;
			for(int c=listClickedBubbleItem.Count-1;0<=c;c--)
			{
				refItem = listClickedBubbleItem[c];
				if (!refItem.bDestroyed)
				{
					if (refItem.STATUS >= BLOCK_MODE.BUBBLE)
					{
						if (refItem.STATUS == BLOCK_MODE.BOMB)
						{
							//--Click Check---
							if(!bPrevMoveState)
							{
								refItem.bEnableTouch = false;
								refItem.bDestroyed = true;
								refItem.iHitLevel = 7;
								refItem.fDestroyEffectDelay = 2.0f;
								ApplyBubbleHit(refItem, 0);

								listClickedBubbleItem.Remove( refItem);
							}
						}
						else
						{
							refItem.bEnableTouch = false;
							refItem.bDestroyed = true;
							refItem.iHitLevel = 5;
							refItem.fDestroyEffectDelay = 2.0f;
							ApplyBubbleHit(refItem, 0);

							listClickedBubbleItem.Remove( refItem);
						}
					}else
					{
						listClickedBubbleItem.Remove( refItem);
					}
				}
				else
				{
					listClickedBubbleItem.Remove( refItem);
				}
			}
		}
		

		//---scroller normal item           
		iAddRejectObjectCount = 0;
		// Spawn counting restarts each step; CheckDisableObject adds to it through
		// ShiftPushRejectIndex.
		bool bUpdateMove = false;
		bIsReadyHitEffectOrder = false;
		for (int i = 0; i < 7; i++)
		{
			// A column with cells still waiting for ordered effects does not scroll and counts as
			// moving. Otherwise a column that moved last step and has now stopped requests a new
			// HitSearch through bCheckHit.
			CheckDisableObject(i);

			if (iReadyHitEffectOrderCount == 0)
			{
				if (UpdateScrollLine(i))
				{
					bUpdateMove = true;
					bSaveScrollStates[i] = true;
				}else	if(bSaveScrollStates[i])
				{
					bCheckHit = true;
					bSaveScrollStates[i] = false;
				}
					
			}else
			{
				bUpdateMove = true;
				bIsReadyHitEffectOrder = true;
			}
		}
		// The power/mega creation effect also counts as movement, which holds bombs and the hint
		// back.
		if(!bUpdateMove)
		{
			bUpdateMove = GameEffectManager.Instance.isShowPowerMegaEffect();
		}
		
		bPrevMoveState = bUpdateMove;

		bOnDiscountHitOrderCall = false;
		// While ordered effects wait, every third step sets bOnDiscountHitOrderCall for the next
		// step's CheckDisableObject calls, so an effect of order 2 waits about six steps.
		if(bIsReadyHitEffectOrder)
		{
			if(iOnDiscountHitOrderCall < 2)
			{
				iOnDiscountHitOrderCall ++;
			}else
			{
				iOnDiscountHitOrderCall = 0;
				bOnDiscountHitOrderCall = true;
			}
		}


		// After spawns, a board without moves gets one: with fewer than 3 spawns a bubble is
		// created; otherwise the new blocks are recoloured, and a bubble is added only if that
		// still leaves no move.
		if (iAddRejectObjectCount > 0)
		{
			iUpdateRefreshHitCount = GetMatrixHitable();
			if(iUpdateRefreshHitCount == 0)
			{
				if(iAddRejectObjectCount < 3)
				{
					CreateBubbleBlock();
					iUpdateRefreshHitCount = GetMatrixHitableBubble();
				}
				else
				{
					//--manual creation--
					ManualSetupOfRejectObject();
					iUpdateRefreshHitCount = GetMatrixHitable();

					if(iUpdateRefreshHitCount == 0)
					{
						CreateBubbleBlock();
						iUpdateRefreshHitCount = GetMatrixHitableBubble();
					}
				}
				
			}
		}




		Update_Idle();
		// A bubble requested through CreateBubbleSync is retried each step until CreateBubbleBlock
		// finds a free block.
		if(bCreateBubble)
			bCreateBubble = !CreateBubbleBlock();
	
	}

	/// <summary>
	/// Every column's spawn height starts at cfCreateDefaultY, above the top line's centre at 270.
	/// </summary>
	void ResetCreatePositionY()
	{
		for (int c = 0; c < 7; c++)
		{
			createPositionY[c] = cfCreateDefaultY;
		}
	}
	float GetCreatePositionY(int nBlock)
	{
		return createPositionY[nBlock];
	}

	/// <summary>
	/// Spawn height never drops below cfCreateDefaultY. Example: a column whose top block rests at
	/// 270 gets 270 + 90 = 360; one with a block still at 500 gets 590.
	/// </summary>
	void SetCreatePositionY(int nBlock, float y)
	{
		createPositionY[nBlock] = y;
		if(createPositionY[nBlock] <  cfCreateDefaultY)
			createPositionY[nBlock] = cfCreateDefaultY;
	}
	/// <summary>
	/// Raises the spawn height after each spawn so blocks created in the same step stack above each
	/// other.
	/// </summary>
	void SeekCreatePositionY(int nBlock, float fSeekValue)
	{
		createPositionY[nBlock] += fSeekValue;
		if(createPositionY[nBlock] <  cfCreateDefaultY)
			createPositionY[nBlock] = cfCreateDefaultY;
	}

	/// <summary>
	/// True when anything was moving on the last processed step.
	/// </summary>
	public bool isUpdateScrollMove()
	{
		return bPrevMoveState;
	}
	#endregion
	/// <summary>
	/// Toggles only between PLAYING and PAUSE; any other status is returned unchanged.
	/// </summary>
	public GAME_STATUS ToggleGamePause()
	{
		if(GameStatus == GAME_STATUS.PLAYING)
		{
			GameStatus = GAME_STATUS.PAUSE;
		}else if(GameStatus == GAME_STATUS.PAUSE)
		{
			GameStatus = GAME_STATUS.PLAYING;
		}
		return GameStatus;
	}
	
	/// <summary>
	/// Defers bubble creation to Update, which keeps retrying each step until it succeeds.
	/// </summary>
	public void CreateBubbleSync()
	{
		bCreateBubble = true;
	}

	/// <summary>
	/// Starting at a random position and wrapping, turns the first idle NORMAL block (touchable,
	/// unlocked, not falling, not destroyed, hit level 0) into a bubble with its effect and sound,
	/// and registers it as special. Returns false when all 49 cells fail.
	/// </summary>
	public bool CreateBubbleBlock()
	{
		GameBlockItem target;
		int pos = GetRandomMatrixPos();
		for (int c = 0; c < ciMatrixCount; c++)
		{
			target = matrixGems[pos];
			if (target.bEnableTouch && !target.bScrollLock && !target.bEnableLock && !target.bDestroyed && target.iHitLevel == 0 && target.fStepY == 0 && target.STATUS == BLOCK_MODE.NORMAL)
			{
				GameEffectManager.Instance.ShowCreateBubble(matrixPosX[pos / 7], matrixPosY[pos % 7]);
				SOUND.Instance.play(SOUNDCH.EFFECT_VOICE, SOUNDIDX.VS_CRE_BUBBLE, 0f, false);
				target.EnableBackFocus(true, BLOCK_MODE.BUBBLE, 0);
				AddSpecialBlockList(target);
				return true;
			}
			else
			{
				if (pos < ciMatrixCount-1)
					pos++;
				else pos = 0;
			}			
		}

		return false;
	}
	
	/// <summary>
	/// Makes one POWER, one MEGA and one bomb from touchable NORMAL blocks, each search starting at
	/// its own random position and wrapping over all cells, then adds a bubble. A search that finds
	/// no block makes nothing.
	/// </summary>
	public void CreateSpecialItems()
	{
		GameBlockItem target;
		
		int pos = GetRandomMatrixPos();
		for (int c = 0; c < ciMatrixCount; c++)
		{
			target = matrixGems[pos];
			if (target.bEnableTouch && target.STATUS == BLOCK_MODE.NORMAL)
			{
				target.EnableBackFocus(true, BLOCK_MODE.POWER, matrixGems[pos].iIndex);
				AddSpecialBlockList(target);
				break;
			}
			else
			{
				if (pos < ciMatrixCount-1)
					pos++;
				else pos = 0;
			}			
		}

		pos = GetRandomMatrixPos();
		for (int c = 0; c < ciMatrixCount; c++)
		{
			target = matrixGems[pos];
			if (target.bEnableTouch && target.STATUS == BLOCK_MODE.NORMAL)
			{
				target.EnableBackFocus(true, BLOCK_MODE.MEGA, matrixGems[pos].iIndex);
				AddSpecialBlockList(target);
				break;
			}
			else
			{
				if (pos < ciMatrixCount-1)
					pos++;
				else pos = 0;
			}			
		}
		
		pos = GetRandomMatrixPos();
		for (int c = 0; c < ciMatrixCount; c++)
		{
			target = matrixGems[pos];
			if (target.bEnableTouch && target.STATUS == BLOCK_MODE.NORMAL)
			{
				target.EnableBackFocus(true, BLOCK_MODE.BOMB, (8));
				AddSpecialBlockList(target);
				break;
			}
			else
			{
				if (pos < ciMatrixCount-1)
					pos++;
				else pos = 0;
			}	
		}

		CreateBubbleBlock();
	}

	/// <summary>
	/// Plays the colour's hit sound: the id is VS_BS_0 plus the colour 0..6, so those sounds must
	/// follow VS_BS_0 in SOUNDIDX in colour order; other indices play nothing.
	/// </summary>
	void PlayBlockHitSound(int iBlock)
	{
		if (iBlock < 0 || iBlock > 6)
			return;

		iBlock += (int)SOUNDIDX.VS_BS_0;
		SOUND.Instance.play(0, (SOUNDIDX)iBlock, 0f, false);
	}
}
