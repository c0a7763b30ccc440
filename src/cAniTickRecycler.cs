/*
 * Pools stAniTickInfo objects by their active flag. nextFree hands out the first inactive entry or
 * grows the list, and freeObject only clears the flag, so the list never shrinks.
 */
using UnityEngine;
using System.Collections.Generic;

public class cAniTickRecycler {

	private List<stAniTickInfo> objectList;

	public cAniTickRecycler (int totalObjectsAtStart) {
		objectList = new List<stAniTickInfo>( totalObjectsAtStart );
		for ( int i = 0; i < totalObjectsAtStart; i++ ) {
			objectList.Add( new stAniTickInfo () );
		}
	}

	public stAniTickInfo nextFree {
		get {
			stAniTickInfo result = null;
			for ( int i = 0; i < objectList.Count; i++ ) {
				if ( objectList [i].active==false ) {
					result = objectList [i];
					break;
				}
			}
			
			if ( result == null ) {
				result = new stAniTickInfo ();
				objectList.Add( result );
			}
			// Reading the property claims the object, so each read returns a different object
			// until one is freed.
			result.active = true;
			return result;
		}
	}

	public void freeObject (stAniTickInfo objectToFree)
	{
		if ( objectToFree == null) {
			return;
		}

		objectToFree.active = false;
	}
}
