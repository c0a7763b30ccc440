/*
 * Logs the start-game data when the scene starts. It writes a guest line when
 * gPTBuffer.GameStartInfo is null, otherwise the coin total, game count, game index and three
 * equipment lines.
 */
using UnityEngine;

public class TestGameScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		string szMsg = string.Empty;
		if ( gPTBuffer.GameStartInfo==null ) {
			szMsg = "GUEST GAME...";
		} else {
			szMsg = "START GAME INFO ...\n\n";
			szMsg += "COIN = "+gPTBuffer.GetMoneyString( gPTBuffer.__INT64(gPTBuffer.GameStartInfo.nCOIN_H,gPTBuffer.GameStartInfo.nCOIN_L) );
			szMsg += "\n";
			szMsg += "GameCount = "+gPTBuffer.GameStartInfo.nCURGAMECNT;
			szMsg += "\n";
			szMsg += "Game index = "+gPTBuffer.GetMoneyString( gPTBuffer.__INT64(gPTBuffer.GameStartInfo.nGAMEIDX_H,gPTBuffer.GameStartInfo.nGAMEIDX_L) );
			szMsg += "\n";
			// Always prints exactly three item lines, padding with NONE; one equipped item gives
			// its code, then two NONE lines.
			for ( int i=0; i<3; i++ ) {
				if ( i<gPTBuffer.GameStartInfo.lEQUIPITEM.Count ) {
					szMsg += "Game item = "+gPTBuffer.GameStartInfo.lEQUIPITEM[i].szCODE;
					szMsg += "\n";
				} else {
					szMsg += "Game item = NONE";
					szMsg += "\n";
				}
			}
		}
		Debug.Log( szMsg );
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
