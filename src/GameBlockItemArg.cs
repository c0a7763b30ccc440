/*
 * cArgBlock is a bag of loose values. cShowSpecialInfo records one special-block event: its mode,
 * count, picked block and matrix positions. cShowSpecialInfoRecycler pools these records by their
 * active flag, reusing inactive ones before allocating new ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class cArgBlock
{
	public bool bValue;
	public int iValue_0;
	public int iValue_1;

	public long lValue;

	public float fValue_0;
	public float fValue_1;

	public cArgBlock()
	{

	}
}

public class cShowSpecialInfo
{
	public bool active = false;
	public int iIndex;
	public int iBankIndex;
	public int iCount;
	public int[] aiMatrixPos;
	public BLOCK_MODE STATUS;
	
	public GameBlockItem pickFocusBlock;

	public cShowSpecialInfo()
	{
		active = false;
		
		// Sized to hold one entry per matrix cell.
		aiMatrixPos = new int[BlockScrollManager.ciMatrixCount];
	}
	
	/// <summary>
	/// Clears only the count and the picked block; aiMatrixPos contents and STATUS carry over from
	/// the previous use.
	/// </summary>
	public void Reset()
	{
		iCount = 0;
		pickFocusBlock = null;
	}
}

public class cShowSpecialInfoRecycler
{
	private List<cShowSpecialInfo> objectList;
	
	public cShowSpecialInfoRecycler(int totalObjectsAtStart)
	{
		objectList = new List<cShowSpecialInfo>(totalObjectsAtStart);
		for (int i = 0; i < totalObjectsAtStart; ++i)
		{
			objectList.Add(new cShowSpecialInfo());
		}
	}
	
	/// <summary>
	/// Takes the first inactive record in list order, or appends a new one if all are active, so
	/// the pool grows and never shrinks. The record is marked active and reset before it is
	/// returned.
	/// </summary>
	public cShowSpecialInfo nextFree
	{
		get
		{
			cShowSpecialInfo result = null;
			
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
				result = new cShowSpecialInfo();
				objectList.Add(result);
			}
			
			result.active = true;	
			result.Reset();
			return result;
		}
	}
	
	/// <summary>
	/// The record stays in the pool and can be handed out again, so callers must drop their
	/// reference.
	/// </summary>
	public void freeObject(cShowSpecialInfo objectToFree)
	{
		if (objectToFree == null)
			return;
		
		objectToFree.active = false;
	}
	
	public void Reset()
	{
		for (int i = 0; i < objectList.Count; ++i)
		{
			objectList[i].active = false;
		}
	}
}
