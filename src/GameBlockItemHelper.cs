/*
 * cArrayBlockInfo holds a list of block items, with one slot per matrix cell and iCount as its
 * used length. cArrayBlockInfoRecycler pools these objects by their active flag, the same way the
 * special-info recycler does.
 */
using UnityEngine;
using System.Collections.Generic;

public class cArrayBlockInfo
{
	public bool active = false;

	public int iCount;
	public GameBlockItem[] aBlockItem;

	public cArrayBlockInfo()
	{
		active = false;

		aBlockItem = new GameBlockItem[BlockScrollManager.ciMatrixCount];
	}

	public void Reset()
	{
		// Old entries stay in aBlockItem; only the first iCount entries are valid.
		iCount = 0;
	}
}

public class cArrayBlockInfoRecycler
{
	private List<cArrayBlockInfo> objectList;
	
	public cArrayBlockInfoRecycler(int totalObjectsAtStart)
	{
		objectList = new List<cArrayBlockInfo>(totalObjectsAtStart);
		for (int i = 0; i < totalObjectsAtStart; ++i)
		{
			objectList.Add(new cArrayBlockInfo());
		}
	}
	
	/// <summary>
	/// Returns the first inactive object or appends a new one, then marks it active and zeroes its
	/// count.
	/// </summary>
	public cArrayBlockInfo nextFree
	{
		get
		{
			cArrayBlockInfo result = null;
			
			for (int i = 0; i < objectList.Count; ++i)
			{
				if (!objectList[i].active)
				{
					result = objectList[i];
					break;
				}
			}
			
			if (result == null)
			{
				result = new cArrayBlockInfo();
				objectList.Add(result);
			}
			
			result.active = true;	
			result.Reset();
			return result;
		}
	}
	
	public void freeObject(cArrayBlockInfo objectToFree)
	{
		if (objectToFree == null)
			return;
		
		objectToFree.active = false;
	}
	
	/// <summary>
	/// Frees every pooled object at once without discarding any.
	/// </summary>
	public void Reset()
	{
		for (int i = 0; i < objectList.Count; ++i)
		{
			objectList[i].active = false;
		}
	}
}
