/*
 * Runs the window where the player places up to three of four offered play items into slots.
 * UpdateItems names each offered sprite item_ plus the item name from the shared static INFO, and
 * ITEM_SLOT holds those sprite names, or empty strings, for the three slots. Clicking an offered
 * item toggles it into the first free slot or back out. UpdateSlot then redraws the slots, and
 * SetTotalGold maps each slot back to its INFO entry to sum the cost. EnableWindow(true) resets
 * the slots on each opening, so selections never carry over.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 로비 아이템 선택 화면
/// </summary>
public class MainHomeSelectItem : MonoBehaviour
{
	public static MainHomeSelectItem	Instance = null;
	/// <summary>
	/// Offered play items, shared by every instance and kept across openings; while this is null,
	/// opening the window sends PP_PlayItemReq instead of filling the items.
	/// </summary>
	public static R_INFO_PLAYITEMREQ	INFO = null;

	
	public UISprite	usTitle = null;
	public UILabel	ulTotalGold = null;
	public UISprite	usTotalGold = null;
	public UISprite[]	usSlotItems = null;
	public UISprite[]	usGameItems = null;
	public UISprite[]	usGameItemFocus = null;
	public UILabel[]	ulGameItemCost = null;
	public UILabel	ulItemInfo = null;

	private bool	bFocusActive = false;
	/// <summary>
	/// One entry per slot, each an item_ sprite name or empty for a free slot. It is created in
	/// EnableWindow(true), so the slot handlers assume the window has been opened.
	/// </summary>
	private List<string>	ITEM_SLOT = null;


	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		SetUIText();
		for (int i = 0 ; i < 4 ; i ++)
		{
			usGameItemFocus[i].enabled = false;
		}
		EnableWindow(false);
	}

	void SetUIText()
	{
		if (gPTBuffer.curLanguage == LANGUAGE.VIETNAM)
		{
			usTitle.spriteName = "t_item_V";
			usTitle.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Slots that are empty or beyond the list show the item_back placeholder, and the total cost
	/// is recomputed after every redraw.
	/// </summary>
	void UpdateSlot()
	{
		for (int i = 0 ; i < 3 ; i ++)
		{
			if (i < ITEM_SLOT.Count)
			{
				if (ITEM_SLOT[i].Length > 0)
				{
					usSlotItems[i].spriteName = ITEM_SLOT[i];
				}
				else
				{
					usSlotItems[i].spriteName = "item_back";
				}
			}
			else
			{
				usSlotItems[i].spriteName = "item_back";
			}
		}

		SetTotalGold();
	}

	/// <summary>
	/// Returns the first free slot index, or -1 when all three are taken.
	/// </summary>
	int GetEmptySlot()
	{
		for (int i = 0 ; i < 3 ; i ++)
		{
			if (i < ITEM_SLOT.Count)
			{
				if (ITEM_SLOT[i].Length == 0)
				{
					return i;
				}
			}
		}

		return -1;
	}

	stINFO_PLAYITEM FindItem(string name)
	{
		if (name == null)
			return null;

		if (name.Length == 0)
			return null;

		for (int i = 0 ; i < INFO.lPLAYITEMLIST.Count ; i ++)
		{
			if (INFO.lPLAYITEMLIST[i].szITEMNAME.Equals(name))
			{
				return INFO.lPLAYITEMLIST[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Strips the five-character item_ prefix that UpdateItems adds, so item_abc gives abc; shorter
	/// names give an empty string, which FindItem treats as no item.
	/// </summary>
	string ConvertSpriteNameToItemName(string spriteName)
	{
		if (spriteName.Length < 5)
			return string.Empty;

		string name = string.Empty;
		for (int i = 5 ; i < spriteName.Length ; i ++)
		{
			name += spriteName[i];
		}

		return name;
	}

	int FindSlotItem(string name)
	{
		for (int i = 0 ; i < 3 ; i ++)
		{
			if (i < ITEM_SLOT.Count)
			{
				if (ITEM_SLOT[i].Equals(name))
				{
					return i;
				}
			}
		}

		return -1;
	}

	int FindGameItem(string name)
	{
		for (int i = 0 ; i < 4 ; i ++)
		{
			if (usGameItems[i].spriteName.Equals(name))
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Fills the first free slot only if the offered sprite is not the item_back placeholder and is
	/// not already slotted, so one item can never occupy two slots.
	/// </summary>
	void SetPlayItemToSlot(int nItemIndex)
	{
		int nEmptySlot = GetEmptySlot();
		
		if (nEmptySlot != -1)
		{
			if (usGameItems[nItemIndex].spriteName.Equals("item_back") == false)
			{
				int nSlotIndex = FindSlotItem(usGameItems[nItemIndex].spriteName);
				if (nSlotIndex == -1)
				{
					ITEM_SLOT[nEmptySlot] = usGameItems[nItemIndex].spriteName;
					
					UpdateSlot();
				}
			}
		}
	}

	/// <summary>
	/// Items costing 100 and 300 with one slot empty show 400. Slot names with no INFO match add
	/// nothing.
	/// </summary>
	void SetTotalGold()
	{
		int nTotalConsumeGold = 0;

		for (int i = 0 ; i < 3 ; i ++)
		{
			if (i < ITEM_SLOT.Count)
			{
				stINFO_PLAYITEM info = FindItem(ConvertSpriteNameToItemName(ITEM_SLOT[i]));
				if (info != null)
				{
					nTotalConsumeGold += info.nCONSUMEVALUE;
				}
			}
		}

		ulTotalGold.text = gPTBuffer.GetMoneyString(nTotalConsumeGold);
	}
	
	void SetSelectedItem(int index, bool bSelected)
	{
		if (bSelected == true)
			SOUND.Instance.play(SOUNDCH.SYSTEM_VOICE, SOUNDIDX.NS_ITEM_ADD, 0f);
		else
			SOUND.Instance.play(SOUNDCH.SYSTEM_VOICE, SOUNDIDX.NS_ITEM_DEL, 0f);

		usGameItemFocus[index].enabled = bSelected;
	}

	/// <summary>
	/// Clears the highlight, with the removal sound, on the offered item this slot held, then
	/// empties the slot; OnSlot_1 and OnSlot_2 do the same for their slots.
	/// </summary>
	void OnSlot_0()
	{
		if (ITEM_SLOT.Count > 0)
		{
			int nItemIndex = FindGameItem(ITEM_SLOT[0]);
			if (nItemIndex != -1)
			{
				SetSelectedItem(nItemIndex, false);
			}

			ITEM_SLOT[0] = string.Empty;
			
			UpdateSlot();
		}
	}

	void OnSlot_1()
	{
		if (ITEM_SLOT.Count > 0)
		{
			int nItemIndex = FindGameItem(ITEM_SLOT[1]);
			if (nItemIndex != -1)
			{
				SetSelectedItem(nItemIndex, false);
			}

			ITEM_SLOT[1] = string.Empty;

			UpdateSlot();
		}
	}

	void OnSlot_2()
	{
		if (ITEM_SLOT.Count > 0)
		{
			int nItemIndex = FindGameItem(ITEM_SLOT[2]);
			if (nItemIndex != -1)
			{
				SetSelectedItem(nItemIndex, false);
			}

			ITEM_SLOT[2] = string.Empty;

			UpdateSlot();
		}
	}
	
	/// <summary>
	/// Needs exactly four offered items. It shows the item's description, then toggles the item: if
	/// it sits in a slot, that slot is emptied; otherwise it is added and highlighted when a slot
	/// is free. With all three slots full, only the text changes. The other OnSelItem handlers
	/// repeat this for their own index.
	/// </summary>
	void OnSelItem_0()
	{
		if (INFO.lPLAYITEMLIST.Count != 4)
		{
			Debug.Log("MainHomeSelectItem:UpdateItems, #ERROR PlayItem count=" + INFO.lPLAYITEMLIST.Count);
			return;
		}
		
		ulItemInfo.text = INFO.lPLAYITEMLIST[0].szITEMFUNC;

		int nSlotIndex = FindSlotItem(usGameItems[0].spriteName);

		if (nSlotIndex != -1)
		{
			if (nSlotIndex == 0)
			{
				OnSlot_0();
			}
			else if (nSlotIndex == 1)
			{
				OnSlot_1();
			}
			else if (nSlotIndex == 2)
			{
				OnSlot_2();
			}
		}
		else
		{
			int nEmptySlot = GetEmptySlot();
			if (nEmptySlot != -1)
			{
				SetPlayItemToSlot(0);
				SetSelectedItem(0, true);
			}
		}
	}

	void OnSelItem_1()
	{
		if (INFO.lPLAYITEMLIST.Count != 4)
		{
			Debug.Log("MainHomeSelectItem:UpdateItems, #ERROR PlayItem count=" + INFO.lPLAYITEMLIST.Count);
			return;
		}
		
		ulItemInfo.text = INFO.lPLAYITEMLIST[1].szITEMFUNC;

		int nSlotIndex = FindSlotItem(usGameItems[1].spriteName);
		
		if (nSlotIndex != -1)
		{
			if (nSlotIndex == 0)
			{
				OnSlot_0();
			}
			else if (nSlotIndex == 1)
			{
				OnSlot_1();
			}
			else if (nSlotIndex == 2)
			{
				OnSlot_2();
			}
		}
		else
		{
			int nEmptySlot = GetEmptySlot();
			if (nEmptySlot != -1)
			{
				SetPlayItemToSlot(1);
				SetSelectedItem(1, true);
			}
		}
	}

	void OnSelItem_2()
	{
		if (INFO.lPLAYITEMLIST.Count != 4)
		{
			Debug.Log("MainHomeSelectItem:UpdateItems, #ERROR PlayItem count=" + INFO.lPLAYITEMLIST.Count);
			return;
		}
		
		ulItemInfo.text = INFO.lPLAYITEMLIST[2].szITEMFUNC;

		int nSlotIndex = FindSlotItem(usGameItems[2].spriteName);
		
		if (nSlotIndex != -1)
		{
			if (nSlotIndex == 0)
			{
				OnSlot_0();
			}
			else if (nSlotIndex == 1)
			{
				OnSlot_1();
			}
			else if (nSlotIndex == 2)
			{
				OnSlot_2();
			}
		}
		else
		{
			int nEmptySlot = GetEmptySlot();
			if (nEmptySlot != -1)
			{
				SetPlayItemToSlot(2);
				SetSelectedItem(2, true);
			}
		}
	}

	void OnSelItem_3()
	{
		if (INFO.lPLAYITEMLIST.Count != 4)
		{
			Debug.Log("MainHomeSelectItem:UpdateItems, #ERROR PlayItem count=" + INFO.lPLAYITEMLIST.Count);
			return;
		}
		
		ulItemInfo.text = INFO.lPLAYITEMLIST[3].szITEMFUNC;

		int nSlotIndex = FindSlotItem(usGameItems[3].spriteName);
		
		if (nSlotIndex != -1)
		{
			if (nSlotIndex == 0)
			{
				OnSlot_0();
			}
			else if (nSlotIndex == 1)
			{
				OnSlot_1();
			}
			else if (nSlotIndex == 2)
			{
				OnSlot_2();
			}
		}
		else
		{
			int nEmptySlot = GetEmptySlot();
			if (nEmptySlot != -1)
			{
				SetPlayItemToSlot(3);
				SetSelectedItem(3, true);
			}
		}
	}

	/// <summary>
	/// Opening hides the rank title reset count and heart auth info, starts with three empty slots
	/// and no highlights, and fills the items from INFO or requests them. Closing restores the
	/// reset count.
	/// </summary>
	public void EnableWindow(bool onOff)
	{
		bFocusActive = onOff;

		gameObject.SetActive(onOff);

		if (onOff == true)
		{
			MainHomeInterface.Instance.EnableRankTitleResetCount(false);
			MainHomeInterface.Instance.ShowHeartAuthInfo(false);

			ITEM_SLOT = new List<string>();
			ITEM_SLOT.Add(string.Empty);
			ITEM_SLOT.Add(string.Empty);
			ITEM_SLOT.Add(string.Empty);

			for (int i = 0 ; i < 4 ; i ++)
			{
				usGameItemFocus[i].enabled = false;
			}

			UpdateSlot();
			ulItemInfo.text = string.Empty;

			if (INFO == null)
			{
				MainHomeSocketProcess.Instance.PP_PlayItemReq();
			}
			else
			{
				UpdateItems();
			}
		}
		else
		{
			MainHomeInterface.Instance.EnableRankTitleResetCount(true);
		}
	}

	public bool isFocus()
	{
		return bFocusActive;
	}

	/// <summary>
	/// Requires INFO to be set. The item_ sprite names written here are what the slot lookups match
	/// on. Each szITEMFUNC is replaced with a localized description, which OnSelItem later shows.
	/// Any count other than four leaves the items untouched.
	/// </summary>
	public void UpdateItems()
	{
		ulItemInfo.text = LTEXTMSG.get(LTEXTMSGIDX.GAME_ITEM_DEFAULT);
		
		if (INFO.lPLAYITEMLIST.Count != 4)
		{
			Debug.Log("MainHomeSelectItem:UpdateItems, #ERROR PlayItem count=" + INFO.lPLAYITEMLIST.Count);
			return;
		}
		
		for ( int i = 0 ; i < 4 ; i ++ )
		{
			usGameItems[i].spriteName = "item_" + INFO.lPLAYITEMLIST[i].szITEMNAME;
			ulGameItemCost[i].text = INFO.lPLAYITEMLIST[i].nCONSUMEVALUE.ToString();

			// x1, x2, x3, x4 아이템 원래 데이터 가 없어서
			if ( i == 0 )
			{
				INFO.lPLAYITEMLIST[0].szITEMFUNC = LTEXTMSG.get(LTEXTMSGIDX.GAME_ITEM_INFO_1);
			}
			else if ( i == 1 )
			{
				INFO.lPLAYITEMLIST[1].szITEMFUNC = LTEXTMSG.get(LTEXTMSGIDX.GAME_ITEM_INFO_2);
			}
			else if ( i == 2 )
			{
				INFO.lPLAYITEMLIST[2].szITEMFUNC = LTEXTMSG.get(LTEXTMSGIDX.GAME_ITEM_INFO_3);
			}
			else if ( i == 3 )
			{
				INFO.lPLAYITEMLIST[3].szITEMFUNC = LTEXTMSG.get(LTEXTMSGIDX.GAME_ITEM_INFO_4);
			}
		}
	}

	/// <summary>
	/// Returns the INFO entry for slot 0 to 2, or null for an empty slot, an unmatched name or an
	/// index out of range.
	/// </summary>
	public stINFO_PLAYITEM		GetSlotItemInfo(int nSlot)
	{
		if( nSlot < 0 || nSlot > 2 )
		{
			Debug.Log("MainHomeSelectItem:GetSlotItemInfo, #ERROR nSlot=" + nSlot);
			return null;
		}
		
		return FindItem(ConvertSpriteNameToItemName(ITEM_SLOT[nSlot]));
	}
	
}	// END of class : MainHomeSelectItem
