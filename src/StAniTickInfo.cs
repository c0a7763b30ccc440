/*
 * Holds the per-object state of a tick-driven animation: a snapshot of the target's original local
 * transform, current and per-step values for position, scale, rotation and blend, loop counters,
 * mode flags and timing. Reset binds the record to a GameObject and captures that snapshot, while
 * the other fields are left for outside code to drive.
 */
using UnityEngine;

public class stAniTickInfo
{
	public bool active;

	public GameObject obj;

	public Transform tm;

	public GameObject target;

	public string receiveEvent;

	public UISprite spr;

	public string sprName;

	public long nSerial;

	public float orgPosX;

	public float orgPosY;

	public float orgPosZ;

	public float Qx;

	public float Qy;

	public float Qz;

	public float Qw;

	public float orgScaleX;

	public float orgScaleY;

	public float orgScaleZ;

	public float curPosX;

	public float curPosY;

	public float stepX;

	public float stepY;

	public int loopTransTurnCount;

	public float curScale;

	public float stepScale;

	public float curRot;

	public float stepRot;

	public float curBlend;

	public float tBlend;

	public float stepBlend;

	public float x1;

	public float x2;

	public float y1;

	public float y2;

	public float cR;

	public float cG;

	public float cB;

	public int AniCount;

	public int saveAniCount;

	public int ScaleCount;

	public int RotationCount;

	public int BlendCount;

	public int ActionTurnFlip;

	public object nID;

	public uint activeMode;

	public uint uSubFuncMode;

	public float frameTick;

	public float framePerCheck;

	public float timerStartTick;

	/// <summary>
	/// A new record starts inactive with mode 0; all other fields keep their default zero or null
	/// values until Reset.
	/// </summary>
	public stAniTickInfo()
	{
		active = false;
		activeMode = 0u;
	}

	~stAniTickInfo()
	{
	}

	public void set()
	{
	}

	public void get()
	{
	}

	/// <summary>
	/// Dereferences _obj immediately, so a null argument throws. It leaves active, the counters and
	/// the current/step values untouched.
	/// </summary>
	public void Reset(GameObject _obj)
	{
		obj = _obj;
		tm = _obj.transform;
		orgPosX = tm.localPosition.x;
		orgPosY = tm.localPosition.y;
		orgPosZ = tm.localPosition.z;
		orgScaleX = tm.localScale.x;
		orgScaleY = tm.localScale.y;
		orgScaleZ = tm.localScale.z;
		// The rotation is stored as raw quaternion components rather than Euler angles.
		Qx = tm.localRotation.x;
		Qy = tm.localRotation.y;
		Qz = tm.localRotation.z;
		Qw = tm.localRotation.w;
		spr = null;
		activeMode = 0u;
		uSubFuncMode = 0u;
		nSerial = 0L;
		framePerCheck = 0.02f;
		ActionTurnFlip = 0;
	}
}
