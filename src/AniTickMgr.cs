/*
 * Runs simple frame-stepped animations for GameObjects from one MonoBehaviour: moving, scaling,
 * rotating about the local Z axis and fading sprite alpha, plus delayed starts and one-shot
 * SendMessage callbacks. A caller first registers an object with AddAniObject and gets back a
 * serial. It then configures one or more channels through the Set* methods, each of which finds
 * the entry by GameObject or serial and writes into its pooled stAniTickInfo. Finally the caller
 * switches the entry on with EnableActiveMode or EnableActiveTimerMode. Each frame, Update steps
 * every entry whose aniRender bit is set and recycles entries that end up holding only aniAutoDel
 * plus aniRender. The UTIL_ methods bundle the add, configure and enable calls into single
 * fire-and-forget animations.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Awake assigns Instance, so the component that wakes last is the one reachable through it; the
/// methods below take a lock on aniObjs around their list access.
/// </summary>
public class AniTickMgr : MonoBehaviour
{
    // 각 배열에는 flag > 0 이면 활성화된 오브젝트가 있는것
    public const uint aniAutoDel = 0x80000000;  // 활성해제끝나면 자동으로 제거
    /// <summary>
    /// Lives in uSubFuncMode, a mask separate from activeMode, so its value 1 does not clash with
    /// aniMoveFlag. It is read only when an auto-delete entry is removed.
    /// </summary>
    public const uint SubFuncFlag_SpriteOff = 0x00000001; // 타이머가 끝이 날때 Sprite를 강제로 DisEnable 했다가. 다시 나타나게 한다: invisible
    // compfunc
    private const uint aniRender = 0x10000000;
    /// <summary>
    /// While set, UpdateAniObject counts timerStartTick down and returns early, so no channel steps
    /// during the delay.
    /// </summary>
    private const uint aniTimerStart = 0x20000000;

    // 각 배열의 기능을 나타낸다
    private const uint aniMoveFlag = 0x00000001;  // bit count: 1       default active
    private const uint aniScaleFlag = 0x00000010; // bit count: 2
    private const uint aniRotFlag = 0x00000100;   // bit count: 3
    private const uint aniBlendFlag = 0x00001000; // bit count: 4
    /// <summary>
    /// Set by SetupUISpriteTimerOn and consumed once, when the delay timer runs out, by enabling
    /// spr.
    /// </summary>
    private const uint aniAlarmSprON = 0x00004000; // Spr ON Action용
    /// <summary>
    /// Set by SetupAlarm and cleared on the first stepped frame, just before the SendMessage call.
    /// </summary>
    private const uint aniAlarmFlag = 0x00008000; // Spr ON Action용

    /// <summary>
    /// These exAction bits are ORed into activeMode. They sit above the feature bits and below
    /// aniRender, aniTimerStart and aniAutoDel, so they never overlap them. They are instance
    /// fields rather than constants.
    /// </summary>
    public uint aniEx_OneTurn = 0x00010000; // 왕복
    public uint aniEx_Loop = 0x00020000;    // 반복
    /// <summary>
    /// Selects UpdateAniTransGraby. UpdateAniTrans tests it before OneTurn/Loop, while SetupAniMove
    /// tests OneTurn/Loop first.
    /// </summary>
    public uint aniEx_Graby = 0x00040000;   // 당기기
    /// <summary>
    /// With DisX or DisY set, that axis stays at its original scale. Both bits are cleared together
    /// with aniScaleFlag when a scale ends.
    /// </summary>
    public uint aniEx_DisX = 0x00100000;    // 가로가 scale에 영향을 주지 못하도록 대관
    public uint aniEx_DisY = 0x00200000;    // 세로가 scale에 영향을 주지 못하도록 대관
    //------ Moving ---------------


    public static AniTickMgr Instance;
    /// <summary>
    /// Live entries in insertion order, so lookups by GameObject find the oldest matching entry
    /// first.
    /// </summary>
    private List<stAniTickInfo> aniObjs;
    /// <summary>
    /// AddAniObject increments this and DelObject decrements it; Update does nothing at all while
    /// it is zero.
    /// </summary>
    private int objCheckCount = 0;

    // gobjSerial
    long gSerial = 0;
    float mainFrameTick = 0.0f;
    /// <summary>
    /// Pool that AddAniObject draws entries from via nextFree; removed entries go back through
    /// freeObject.
    /// </summary>
    cAniTickRecycler aniTickRecycler;

    //------------------------------

    void Awake()
    {
        Instance = this;
        // The pool is built once per Awake with the argument 64.
        aniTickRecycler = new cAniTickRecycler(64);

        aniObjs = new List<stAniTickInfo>();
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Steps every rendering entry once per frame, then removes finished auto-delete entries within
    /// the same pass.
    /// </summary>
    void Update()
    {
        // Skips taking the lock when nothing has been registered.
        if (objCheckCount == 0)
        {
            return;
        }
        lock (aniObjs)
        {
            // The count is captured up front. Walking from the end means a removal at index i only
            // shifts entries already visited.
            int maxloops = aniObjs.Count;
            int i = maxloops;   // 거꾸로 하는 이유는 완료후 remove를 할수 있기 때문이다.
            for (int ii = 0; ii < maxloops; ++ii)
            {
                i--;
                stAniTickInfo si = aniObjs[i];
                // Entries without aniRender keep their state untouched, including any pending
                // timer.
                if ((si.activeMode & aniRender) != 0)
                {
                    UpdateAniObject(si);

                    // The entry is dropped only when exactly aniAutoDel and aniRender remain, that is
                    // once every animation, timer, alarm and turn bit has cleared and auto-delete
                    // was asked for. Any flag still set, including an exAction bit that no updater
                    // clears, keeps it in the list.
                    if (si.activeMode == (aniAutoDel | aniRender))
                    {
                        // Sub-functions run just before removal, so SpriteOff hides the sprite at
                        // the moment the entry leaves the list.
                        if (si.uSubFuncMode != 0)
                            OnSubFuncService(si);
                        aniObjs.Remove(si);
                        // The removed object goes back to the pool for reuse by a later
                        // AddAniObject.
                        aniTickRecycler.freeObject(si);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles SpriteOff only; any other uSubFuncMode bits have no effect here.
    /// </summary>
    void OnSubFuncService(stAniTickInfo si)
    {
        if ((si.uSubFuncMode & SubFuncFlag_SpriteOff) != 0)
        {
            if (si.spr != null)
                si.spr.enabled = false;
        }
    }

    /// <summary>
    /// Order per call is: delay timer, frame throttle, move, scale, rotation, blend, then the
    /// alarm. The alarm therefore fires on a step that has already moved the channels.
    /// </summary>
    void UpdateAniObject(stAniTickInfo obj)
    {
        // While the delay runs, no animation steps and no alarm fire; afterwards only
        // aniTimerStart is cleared.
        if ((obj.activeMode & aniTimerStart) != 0)
        {
            // 타이머 대기상태일때
            obj.timerStartTick -= Time.deltaTime;
            if (obj.timerStartTick > 0)
                return;

            // Clamps any overshoot below zero so the field reads as finished.
            obj.timerStartTick = 0.0f;
            obj.activeMode &= ~aniTimerStart;   // aniTimerStart OFF
            // The sprite is shown the moment the delay ends, before the frame throttle below can
            // return.
            if ((obj.activeMode & aniAlarmSprON) != 0)
            {
                if (obj.spr != null)
                    obj.spr.enabled = true;
                obj.activeMode &= ~aniAlarmSprON;  // aniAlarmSprON OFF
            }
        }
        // Seconds accumulate until framePerCheck is reached. For example, 0.05 at about 0.0167 s
        // per frame gives a step roughly every third or fourth frame, and any leftover time is
        // discarded by the reset to zero.
        obj.frameTick += Time.deltaTime;
        if (obj.frameTick < obj.framePerCheck)
            return;
        obj.frameTick = 0.0f;

        // move
        if (obj.AniCount > 0)
            UpdateAniTrans(obj);

        // scale
        if (obj.ScaleCount > 0)
            UpdateAniScale(obj);

        // rotation
        if (obj.RotationCount > 0)
            UpdateAniRotation(obj);

        // blend
        if (obj.BlendCount > 0)
            UpdateAniBlend(obj);

        // user callback ( call with out error ) via send message
        if ((obj.activeMode & aniAlarmFlag) != 0)
        {
            // Cleared before sending, so the callback fires once per SetupAlarm.
            obj.activeMode &= ~aniAlarmFlag;  // aniAlarmFlag OFF
            // A null nID selects the parameterless SendMessage overload; otherwise nID is passed
            // as the single argument.
            if (obj.nID == null)
                obj.target.SendMessage(obj.receiveEvent);
            else
                obj.target.SendMessage(obj.receiveEvent, obj.nID);
        }
    }

    //------------- ani Tick ------------
    void UpdateAniTrans(stAniTickInfo obj)
    {
        // When both Graby and OneTurn/Loop are present, Graby wins.
        if ((obj.activeMode & (aniEx_OneTurn + aniEx_Loop + aniEx_Graby)) != 0) // OneTurn or Reverse
        {
            if ((obj.activeMode & (aniEx_Graby)) != 0)
                UpdateAniTransGraby(obj);
            else if ((obj.activeMode & (aniEx_OneTurn + aniEx_Loop)) != 0)
                UpdateAniTransOneTurn(obj);
        }
        else
            UpdateAniTransNormal(obj);
    }

    /// <summary>
    /// Moves linearly from the start back to the origin. Example: origin 0, sx 10, fCount 5 gives
    /// stepX -2, so the updates read 8, 6, 4, 2 and then snap to 0 on the fifth.
    /// </summary>
    void UpdateAniTransNormal(stAniTickInfo obj)
    {
        obj.AniCount--;
        if (obj.AniCount <= 0)
        {
            obj.curPosX = obj.orgPosX;			// 위치 복귀
            obj.curPosY = obj.orgPosY;			// 위치 복귀
            obj.activeMode &= ~aniMoveFlag;		// 해당기능 종료
        }
        else
        {
            obj.curPosX += obj.stepX;
            obj.curPosY += obj.stepY;
        }

        Vector3 temp = obj.tm.localPosition;
        temp.x = obj.curPosX;
        temp.y = obj.curPosY;
        // Z is pinned to the original Z every step.
        temp.z = obj.orgPosZ;

        obj.tm.localPosition = temp;
    }

    /// <summary>
    /// Goes out from the origin to (x2, y2) and back. Example: origin 0, target 10, count 5 gives
    /// 2, 4, 6, 8, then a jump to 10 with the step flipped to -2, then 8, 6, 4, 2, and a snap back
    /// to 0.
    /// </summary>
    void UpdateAniTransOneTurn(stAniTickInfo obj)
    {
        obj.AniCount--;
        if (obj.AniCount <= 0)
        {
            obj.loopTransTurnCount++;
            if ((obj.activeMode & aniEx_Loop) != 0)
            {
                obj.AniCount = obj.saveAniCount;
                // With Loop, odd turns start at x2 and head back, and even turns restart at x1,
                // which SetupAniMove set to the origin.
                if ((obj.loopTransTurnCount & 0x01) != 0)
                {
                    obj.stepX = -obj.stepX;
                    obj.stepY = -obj.stepY;
                    obj.curPosX = obj.x2;
                    obj.curPosY = obj.y2;
                }
                else
                {
                    // Rebuilds the outward step from the origin and x2, undoing the sign flip of
                    // the previous turn.
                    obj.stepX = (obj.x2 - obj.orgPosX) / obj.saveAniCount;
                    obj.stepY = (obj.y2 - obj.orgPosY) / obj.saveAniCount;
                    obj.curPosX = obj.x1;
                    obj.curPosY = obj.y1;
                }
            }
            else if (obj.loopTransTurnCount == 1)
            {
                obj.AniCount = obj.saveAniCount;
                obj.stepX = -obj.stepX;
                obj.stepY = -obj.stepY;
                obj.curPosX = obj.x2;
                obj.curPosY = obj.y2;
            }
            else
            {
                obj.curPosX = obj.orgPosX;			// 위치 복귀
                obj.curPosY = obj.orgPosY;			// 위치 복귀
                obj.activeMode &= ~aniMoveFlag;		// 해당기능 종료
                obj.activeMode &= ~aniEx_OneTurn;		// 해당기능 종료
            }
        }
        else
        {
            obj.curPosX += obj.stepX;
            obj.curPosY += obj.stepY;
        }

        Vector3 temp = obj.tm.localPosition;
        temp.x = obj.curPosX;
        temp.y = obj.curPosY;
        temp.z = obj.orgPosZ;

        obj.tm.localPosition = temp;
    }

    /// <summary>
    /// The offset from the origin is (x2*AniCount)², signed to lie on the sx side. With origin 0,
    /// sx 10, count 5, SetupAniMove gives x2 -0.08, so offsets run 0.16, 0.1024, 0.0576, 0.0256,
    /// 0.0064 and then 0.
    /// </summary>
    void UpdateAniTransGraby(stAniTickInfo obj)
    {
        obj.AniCount--;
        if (obj.AniCount <= 0)
        {
            obj.curPosX = obj.orgPosX;			// 위치 복귀
            obj.curPosY = obj.orgPosY;			// 위치 복귀
            obj.activeMode &= ~aniMoveFlag;		// 해당기능 종료
            obj.activeMode &= ~aniEx_Graby;		// 해당기능 종료
        }
        else
        {
            float tx = obj.x2 * obj.AniCount;
            tx *= tx;
            // Squaring drops the sign, so it is restored from x2: a positive x2 (origin greater
            // than sx) yields a negative offset.
            if (obj.x2 > 0.0f)
                tx = -tx;
            float ty = obj.y2 * obj.AniCount;
            ty *= ty;
            if (obj.y2 > 0.0f)
                ty = -ty;

            obj.curPosX = obj.orgPosX + tx;
            obj.curPosY = obj.orgPosY + ty;

        }
        Vector3 temp = obj.tm.localPosition;
        temp.x = obj.curPosX;
        temp.y = obj.curPosY;
        temp.z = obj.orgPosZ;

        obj.tm.localPosition = temp;
    }

    void UpdateAniScale(stAniTickInfo obj)
    {
        // Scale - One Turn or Reverse
        if ((obj.activeMode & (aniEx_OneTurn + aniEx_Loop)) != 0) // OneTurn or Reverse
            UpdateAniScaleTurn(obj);
        else
            UpdateAniScaleNormal(obj);
    }

    /// <summary>
    /// Example: sScale 2, count 4 gives step -0.25, so the scale runs 1.75, 1.5, 1.25 and then
    /// restores the original scale.
    /// </summary>
    void UpdateAniScaleNormal(stAniTickInfo obj)
    {
        obj.ScaleCount--;
        if (obj.ScaleCount <= 0)
        {
            obj.curScale = 1.0f;
            Vector3 temp = obj.tm.localScale;

            temp.x = obj.orgScaleX;
            temp.y = obj.orgScaleY;
            temp.z = obj.orgScaleZ;
            obj.tm.localScale = temp;

            // DisX and DisY are cleared here so they do not carry over to a later scale on the
            // same entry.
            obj.activeMode &= ~(aniScaleFlag + aniEx_DisX + aniEx_DisY);
        }
        else
        {
            obj.curScale += obj.stepScale;
            float x = obj.orgScaleX, y = obj.orgScaleY;

            if ((obj.activeMode & aniEx_DisX) == 0)
                x = obj.orgScaleX * obj.curScale;

            if ((obj.activeMode & aniEx_DisY) == 0)
                y = obj.orgScaleY * obj.curScale;

            Vector3 temp = obj.tm.localScale;
            temp.x = x;
            temp.y = y;
            temp.z = obj.orgScaleZ;
            obj.tm.localScale = temp;
        }
    }

    /// <summary>
    /// For OneTurn, setup starts at 1.0 heading toward x1. Example: sScale 2, count 4 gives 1.25,
    /// 1.5, 1.75, then 2.0 with the step reversed, then 1.75, 1.5, 1.25, and finally the original
    /// scale.
    /// </summary>
    void UpdateAniScaleTurn(stAniTickInfo obj)
    {
        obj.ScaleCount--;
        if (obj.ScaleCount <= 0)
        {
            obj.loopTransTurnCount++;
            if ((obj.activeMode & aniEx_Loop) != 0)
            {
                obj.ScaleCount = obj.saveAniCount;
                // Loop alternates: odd turns start at x1 and step toward 1.0; even turns start at
                // x2 (1.0) and step toward x1.
                if ((obj.loopTransTurnCount & 0x01) != 0)
                {
                    obj.curScale = obj.x1;
                    obj.stepScale = (1.0f - obj.x1) / obj.saveAniCount;
                }
                else
                {
                    obj.curScale = obj.x2;
                    obj.stepScale = (obj.x1 - obj.x2) / obj.saveAniCount;
                }
            }
            else if (obj.loopTransTurnCount == 1)
            {
                obj.ScaleCount = obj.saveAniCount;
                obj.curScale = obj.x1;
                obj.stepScale = (obj.x2 - obj.x1) / obj.saveAniCount;

                // At the peak of the first turn the sprite name is swapped, and only when
                // SetupActionTurnFlipSprName has been called and a name was given.
                if (obj.ActionTurnFlip == 1)
                {
                    if (obj.sprName.Length > 0 && obj.spr != null)
                    {
                        obj.spr.spriteName = obj.sprName;			
                    }
                }
            }
            else
            {
                obj.curScale = 1.0f;
                Vector3 temp = obj.tm.localScale;

                temp.x = obj.orgScaleX;
                temp.y = obj.orgScaleY;
                temp.z = obj.orgScaleZ;
                obj.tm.localScale = temp;

                obj.activeMode &= ~(aniScaleFlag + aniEx_DisX + aniEx_DisY);
                obj.activeMode &= ~aniEx_OneTurn;		// 해당기능 종료
                // Returns because the original scale was already written, skipping the multiply
                // below.
                return;
            }
        }
        else
        {
            obj.curScale += obj.stepScale;
        }

        float x = obj.orgScaleX, y = obj.orgScaleY;

        if ((obj.activeMode & aniEx_DisX) == 0)
            x = obj.orgScaleX * obj.curScale;

        if ((obj.activeMode & aniEx_DisY) == 0)
            y = obj.orgScaleY * obj.curScale;

        Vector3 scale = obj.tm.localScale;
        scale.x = x;
        scale.y = y;
        scale.z = obj.orgScaleZ;
        obj.tm.localScale = scale;
    }

    /// <summary>
    /// SetupAniRotation already rotated by the full angle, and each step rotates back by stepRot.
    /// Example: sRot 90, count 3 gives 60 and then 30, then restores the stored Qx..Qw quaternion.
    /// </summary>
    void UpdateAniRotation(stAniTickInfo obj)
    {
        // no Reverse			
        obj.RotationCount--;
        if (obj.RotationCount <= 0)
        {
            obj.curRot = 0.0f;
            obj.tm.localRotation = new Quaternion(obj.Qx, obj.Qy, obj.Qz, obj.Qw);
            obj.activeMode &= ~aniRotFlag;			// 해당기능 종료
        }
        else
        {
            obj.tm.Rotate(Vector3.forward * obj.stepRot);
        }
    }

    /// <summary>
    /// Both variants write spr.color, so a sprite must have been given to SetupAniBlend.
    /// </summary>
    void UpdateAniBlend(stAniTickInfo obj)
    {
        // OneTurn or Reverse
        // Blend - One Turn or Reverse
        if ((obj.activeMode & (aniEx_OneTurn + aniEx_Loop)) != 0) // OneTurn or Reverse
        {
            UpdateAniBlendTurn(obj);
        }
        else
        {
            UpdateAniBlendNormal(obj);
        }
    }

    /// <summary>
    /// Alpha is capped at 1.0 with no lower clamp. Example: sB 0, tB 1, count 4 gives 0.25, 0.5,
    /// 0.75, then tBlend 1.0 on the last step.
    /// </summary>
    void UpdateAniBlendNormal(stAniTickInfo obj)
    {
        obj.BlendCount--;
        Color c;
        if (obj.BlendCount <= 0)
        {
            c = obj.spr.color;

            if (obj.tBlend > 1.0f)
                c.a = 1.0f;
            else
                c.a = obj.tBlend;

            obj.spr.color = c;
            obj.activeMode &= ~aniBlendFlag;
        }
        else
        {
            obj.curBlend += obj.stepBlend;
            c = obj.spr.color;
            if (obj.curBlend > 1.0f)
                c.a = 1.0f;
            else
                c.a = obj.curBlend;

            obj.spr.color = c;
        }
    }

    /// <summary>
    /// For OneTurn, alpha goes x1 to x2, jumps to x2 and heads back to x1, then ends at x1. Unlike
    /// the scale turn, it falls through and writes the final alpha.
    /// </summary>
    void UpdateAniBlendTurn(stAniTickInfo obj)
    {
        obj.BlendCount--;
        if (obj.BlendCount <= 0)
        {
            obj.loopTransTurnCount++;
            if ((obj.activeMode & aniEx_Loop) != 0)
            {
                obj.BlendCount = obj.saveAniCount;
                if ((obj.loopTransTurnCount & 0x01) != 0)
                {
                    obj.curBlend = obj.x2;		// Turn 이므로 반전
                    obj.tBlend = obj.x1;
                    obj.stepBlend = (obj.x1 - obj.x2) / ((float)obj.saveAniCount);
                }
                else
                {
                    obj.curBlend = obj.x1;		// Turn 이므로 반전
                    obj.tBlend = obj.x2;
                    obj.stepBlend = (obj.x2 - obj.x1) / ((float)obj.saveAniCount);
                }
            }
            else if (obj.loopTransTurnCount == 1)
            {
                obj.BlendCount = obj.saveAniCount;
                obj.curBlend = obj.x2;		// Turn 이므로 반전
                obj.tBlend = obj.x1;
                obj.stepBlend = (obj.x1 - obj.x2) / ((float)obj.saveAniCount);
            }
            else
            {
                obj.curBlend = obj.x1;
                obj.activeMode &= ~aniBlendFlag;
                obj.activeMode &= ~aniEx_OneTurn;
            }
        }
        else
        {
            obj.curBlend += obj.stepBlend;
        }
        Color c = obj.spr.color;
        if (obj.curBlend > 1.0f)
            c.a = 1.0f;
        else
            c.a = obj.curBlend;

        obj.spr.color = c;
    }

    //-------------- Public Method --------------------
    // 이미 해당 오브젝트에 대한 인덱스를 구한다
    int FindObjectIndex(GameObject _obj)
    {
        // Returns the first match. Each UTIL_ call adds a fresh entry, so one GameObject can own
        // several entries and this finds the oldest.
        lock (aniObjs)
        {
            for (int i = 0; i < aniObjs.Count; ++i)
            {
                stAniTickInfo si = aniObjs[i];
                if (si.obj == _obj)
                    return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Serials only grow, so a match here identifies exactly one entry.
    /// </summary>
    int FindObjectIndex(long serial)
    {
        lock (aniObjs)
        {
            for (int i = 0; i < aniObjs.Count; ++i)
            {
                stAniTickInfo si = aniObjs[i];
                if (si.nSerial == serial)
                    return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns -1 when the object has no entry, the same sentinel used by the index lookups.
    /// </summary>
    long GetSerial(GameObject _obj)
    {
        lock (aniObjs)
        {
            for (int i = 0; i < aniObjs.Count; ++i)
            {
                stAniTickInfo si = aniObjs[i];
                if (si.obj == _obj)
                    return si.nSerial;
            }
        }
        return -1;
    }

    /// <summary>
    /// No duplicate check: every call adds a new entry. It is not stepped until aniRender is set
    /// through an Enable call.
    /// </summary>
    public long AddAniObject(GameObject _obj)
    {
        stAniTickInfo si = aniTickRecycler.nextFree;
        si.Reset(_obj);

        // Pre-increment makes the first serial 1, so -1 never collides with a real serial.
        gSerial++;
        si.nSerial = gSerial;

        lock (aniObjs)
        {
            aniObjs.Add(si);
            objCheckCount++;
        }
        return gSerial;
    }

    /// <summary>
    /// Removes only the first matching entry; UTIL_Remove loops to clear them all.
    /// </summary>
    public void DelAniObject(GameObject _obj)
    {
        int nIndex = FindObjectIndex(_obj);
        if (nIndex != -1)
            DelObject(nIndex);
    }

    public void DelAniObject(long serial)
    {
        int nIndex = FindObjectIndex(serial);
        if (nIndex != -1)
            DelObject(nIndex);
    }

    /// <summary>
    /// Re-checks the bounds because the index came from a lookup that has already released the
    /// lock.
    /// </summary>
    void DelObject(int index)
    {
        lock (aniObjs)
        {
            if (index >= 0 && index < aniObjs.Count)
            {
                stAniTickInfo si = aniObjs[index];
                // Keeps the counter from going negative.
                if (objCheckCount > 0)
                    objCheckCount--;
                aniObjs.Remove(si);
                aniTickRecycler.freeObject(si);
            }
        }
    }

    public bool isThereAniList(GameObject _obj)
    {
        int nIndex = FindObjectIndex(_obj);
        if (nIndex == -1)
            return false;

        return true;
    }

    // 한 프레임을 FPS 횟수로 나눔으로써 속도를 조절한다. 
    public void SetFPS(GameObject _obj, float fpsDelay)
    {
        // fpsDelay is compared with accumulated seconds, so it is a delay between steps rather
        // than a rate: 0.1 gives about ten steps per second.
        int nIndex = FindObjectIndex(_obj);
        if (nIndex < 0)
            return;
        lock (aniObjs)
        {
            stAniTickInfo si = aniObjs[nIndex];
            si.framePerCheck = fpsDelay;
        }
    }

    public void SetFPS(long serial, float fpsDelay)
    {
        int nIndex = FindObjectIndex(serial);
        if (nIndex < 0)
            return;
        lock (aniObjs)
        {
            stAniTickInfo si = aniObjs[nIndex];
            si.framePerCheck = fpsDelay;
        }
    }

    public void SetActionTurnFlipSprName(GameObject obj, UISprite spr, string sprName)
    {
        SetupActionTurnFlipSprName(FindObjectIndex(obj), spr, sprName);
    }
    public void SetActionTurnFlipSprName(long serial, UISprite spr, string sprName)
    {
        SetupActionTurnFlipSprName(FindObjectIndex(serial), spr, sprName);
    }
    /// <summary>
    /// Stores the sprite and name that UpdateAniScaleTurn swaps in at its first turn.
    /// </summary>
    void SetupActionTurnFlipSprName(int index, UISprite spr, string sprName)
    {
        if (index < 0)
            return;
        lock (aniObjs)
        {
            stAniTickInfo si = aniObjs[index];
            si.spr = spr;
            si.sprName = sprName;
            si.ActionTurnFlip = 1;
        }
    }
    // 이동  (fCount - 몇 프레임동안 이동할지, sx,xy-출발에서 어디로?)
    public void SetAniMove(GameObject _obj, int fCount, float sx, float sy, uint exAction)
    {
        SetupAniMove(FindObjectIndex(_obj), fCount, sx, sy, exAction);
    }

    public void SetAniMove(long serial, int fCount, float sx, float sy, uint exAction)
    {
        SetupAniMove(FindObjectIndex(serial), fCount, sx, sy, exAction);
    }

    /// <summary>
    /// Starts or restarts the move channel. Turn count and saveAniCount are shared with scale and
    /// blend, so the last setup on an entry wins for all three.
    /// </summary>
    void SetupAniMove(int index, int fCount, float sx, float sy, uint exAction)
    {
        if (index < 0)
            return;
        lock (aniObjs)
        {
            stAniTickInfo si = aniObjs[index];
            si.loopTransTurnCount = 0;
            si.AniCount = fCount;
            si.saveAniCount = fCount;
            // With exAction 0 the object starts at (sx, sy) and walks back to its original
            // position.
            if (exAction == 0)							// Default Action
            {
                si.stepX = (si.orgPosX - sx) / (float)si.saveAniCount;	// 위치 증감
                si.stepY = (si.orgPosY - sy) / (float)si.saveAniCount;
                si.curPosX = sx;
                si.curPosY = sy;
            }
            else if ((exAction & (aniEx_OneTurn + aniEx_Loop)) != 0) // OneTurn or Reverse
            {
                si.x1 = si.orgPosX;
                si.y1 = si.orgPosY;
                si.x2 = sx;
                si.y2 = sy;
                si.stepX = (sx - si.orgPosX) / (float)si.saveAniCount;	// 위치 증감
                si.stepY = (sy - si.orgPosY) / (float)si.saveAniCount;

                si.curPosX = si.x1;
                si.curPosY = si.y1;
            }
            else if ((exAction & (aniEx_Graby)) != 0) // Graby
            {
                // Graby stores (origin - target)/fCount² in x2/y2, the coefficient
                // UpdateAniTransGraby squares each step.
                si.stepX = (si.orgPosX - sx) / (float)si.saveAniCount;
                si.stepY = (si.orgPosY - sy) / (float)si.saveAniCount;
                si.x2 = si.stepX / si.saveAniCount;
                si.y2 = si.stepY / si.saveAniCount;
                float tx = si.x2 * si.saveAniCount;
                tx *= tx;
                if (si.x2 > 0.0f)
                    tx = -tx;
                float ty = si.y2 * si.saveAniCount;
                ty *= ty;
                if (si.y2 > 0.0f)
                    ty = -ty;

                si.curPosX = si.orgPosX + tx;
                si.curPosY = si.orgPosY + ty;
            }
            // The start position is written at once, so it shows before the first step.
            si.tm.localPosition = new Vector3(si.curPosX, si.curPosY, si.orgPosZ);
            // Resetting frameTick makes the first step wait a full framePerCheck.
            si.frameTick = 0.0f;
            si.activeMode |= aniMoveFlag;
            // activeMode is shared, so a OneTurn or Loop bit set here also sends scale and blend
            // through their turn variants.
            si.activeMode |= exAction;
        }
    }

    public void SetAniMoveSeek(GameObject _obj, int fCount, float seekX, float seekY, uint exAction)
    {
        SetupAniMoveSeek(FindObjectIndex(_obj), fCount, seekX, seekY, exAction);
    }

    public void SetAniMoveSeek(long serial, int fCount, float seekX, float seekY, uint exAction)
    {
        SetupAniMoveSeek(FindObjectIndex(serial), fCount, seekX, seekY, exAction);
    }

    /// <summary>
    /// Offsets are relative to the original position. Example: origin (100, 0) with seek (20, 0)
    /// targets (120, 0). The nested lock is re-entered on the same thread.
    /// </summary>
    void SetupAniMoveSeek(int index, int fCount, float seekX, float seekY, uint exAction)
    {
        if (index < 0)
            return;
        lock (aniObjs)
        {
            stAniTickInfo si = aniObjs[index];
            SetupAniMove(index, fCount, si.orgPosX + seekX, si.orgPosY + seekY, exAction);
        }
    }


    public void SetAniScale(GameObject _obj, int fCount, float sScale)
    {
        SetupAniScale(FindObjectIndex(_obj), fCount, sScale, 0);
    }

    public void SetAniScale(long serial, int fCount, float sScale)
    {
        SetupAniScale(FindObjectIndex(serial), fCount, sScale, 0);
    }

    public void SetAniScale(GameObject _obj, int fCount, float sScale, uint exAction)
    {
        SetupAniScale(FindObjectIndex(_obj), fCount, sScale, exAction);
    }

    public void SetAniScale(long serial, int fCount, float sScale, uint exAction)
    {
        SetupAniScale(FindObjectIndex(serial), fCount, sScale, exAction);
    }

    void SetupAniScale(int index, int fCount, float sScale, uint exAction)
    {
        if (index < 0)
            return;
        lock (aniObjs)
        {
            stAniTickInfo si = aniObjs[index];
            si.loopTransTurnCount = 0;
            si.ScaleCount = fCount;
            // saveAniCount is what each scale turn reloads ScaleCount from.
            si.saveAniCount = fCount;			// 반전용
            if ((exAction & (aniEx_OneTurn + aniEx_Loop)) != 0) // OneTurn or Reverse
            {
                si.x1 = sScale;
                si.x2 = 1.0f;
                si.curScale = si.x2;
                si.stepScale = (si.x1 - si.x2) / (float)si.saveAniCount;
            }
            else
            {
                si.curScale = sScale;
                si.stepScale = (1.0f - sScale) / (float)si.saveAniCount;
            }
            // The starting scale is applied immediately, honouring DisX and DisY from exAction.
            float x = si.orgScaleX, y = si.orgScaleY;

            if ((exAction & aniEx_DisX) == 0)
                x = si.orgScaleX * si.curScale;

            if ((exAction & aniEx_DisY) == 0)
                y = si.orgScaleY * si.curScale;

            si.tm.localScale = new Vector3(x, y, si.orgScaleZ);

            si.frameTick = 0.0f;
            si.activeMode |= aniScaleFlag;
            si.activeMode |= exAction;
        }
    }

    public void SetAniRotation(GameObject _obj, int fCount, float sRot)
    {
        SetupAniRotation(FindObjectIndex(_obj), fCount, sRot);
    }

    public void SetAniRotation(long serial, int fCount, float sRot)
    {
        SetupAniRotation(FindObjectIndex(serial), fCount, sRot);
    }

    void SetupAniRotation(int index, int fCount, float sRot)
    {
        if (index < 0)
            return;
        lock (aniObjs)
        {
            stAniTickInfo si = aniObjs[index];
            // Rotation ignores exAction and the turn counter; it always applies the full angle
            // once and unwinds it.
            si.RotationCount = fCount;
            si.curRot = sRot;
            si.stepRot = sRot / (float)fCount;
            si.stepRot = -si.stepRot;
            si.tm.Rotate(Vector3.forward * si.curRot);
            si.frameTick = 0.0f;
            si.activeMode |= aniRotFlag;
        }
    }

    public void SetAniBlend(GameObject _obj, UISprite spr, int fCount, float sB, float tB)
    {
        SetupAniBlend(FindObjectIndex(_obj), spr, fCount, sB, tB, 0);
    }

    public void SetAniBlend(long serial, UISprite spr, int fCount, float sB, float tB)
    {
        SetupAniBlend(FindObjectIndex(serial), spr, fCount, sB, tB, 0);
    }

    public void SetAniBlend(GameObject _obj, UISprite spr, int fCount, float sB, float tB, uint exAction)
    {
        SetupAniBlend(FindObjectIndex(_obj), spr, fCount, sB, tB, exAction);
    }

    public void SetAniBlend(long serial, UISprite spr, int fCount, float sB, float tB, uint exAction)
    {
        SetupAniBlend(FindObjectIndex(serial), spr, fCount, sB, tB, exAction);
    }

    /// <summary>
    /// Caches spr on the entry; every later blend step reads its color.
    /// </summary>
    void SetupAniBlend(int index, UISprite spr, int fCount, float sB, float tB, uint exAction)
    {
        if (index < 0)
            return;
        lock (aniObjs)
        {
            stAniTickInfo si = aniObjs[index];
            si.loopTransTurnCount = 0;
            si.BlendCount = fCount;
            si.saveAniCount = fCount;
            si.spr = spr;
            si.cR = si.spr.color.r;
            si.cG = si.spr.color.g;
            si.cB = si.spr.color.b;
            UnityEngine.Color c;
            // An exAction of 0 fades from sB to tB and ends exactly at tB.
            if (exAction == 0)									// 기본값일때
            {
                si.curBlend = sB;
                si.tBlend = tB;
                si.stepBlend = (tB - sB) / ((float)si.saveAniCount);

                c = si.spr.color;
                if (si.curBlend > 1.0f)
                    c.a = 1.0f;
                else
                    c.a = si.curBlend;
                si.spr.color = c;
            }
            else if ((exAction & (aniEx_OneTurn + aniEx_Loop)) != 0) // OneTurn or Reverse
            {
                si.x1 = sB;
                si.x2 = tB;
                si.curBlend = si.x1;		// Turn 이므로 반전
                si.tBlend = si.x2;
                si.stepBlend = (si.x2 - si.x1) / ((float)si.saveAniCount);

                c = si.spr.color;
                if (si.curBlend > 1.0f)
                    c.a = 1.0f;
                else
                    c.a = si.curBlend;
                si.spr.color = c;
            }

            si.frameTick = 0.0f;
            si.activeMode |= aniBlendFlag;
            si.activeMode |= exAction;
        }
    }

    public void SetAlarm(GameObject _obj, GameObject target, string evtFunc, object nID)
    {
        SetupAlarm(FindObjectIndex(_obj), target, evtFunc, nID);
    }

    public void SetAlarm(long serial, GameObject target, string evtFunc, object nID)
    {
        SetupAlarm(FindObjectIndex(serial), target, evtFunc, nID);
    }

    /// <summary>
    /// The message goes to target on the first stepped frame after any delay.
    /// </summary>
    void SetupAlarm(int index, GameObject target, string evtFunc, object nID)
    {
        if (index < 0)
            return;
        lock (aniObjs)
        {
            stAniTickInfo si = aniObjs[index];
            si.target = target;
            si.receiveEvent = evtFunc;
            si.nID = nID;
            si.activeMode |= aniAlarmFlag;
        }
    }

    public void SetUISpriteTimerOn(GameObject _obj, UISprite spr)
    {
        SetupUISpriteTimerOn(FindObjectIndex(_obj), spr);
    }
    public void SetUISpriteTimerOn(long serial, UISprite spr)
    {
        SetupUISpriteTimerOn(FindObjectIndex(serial), spr);
    }

    /// <summary>
    /// Combined with a timer, this enables spr the instant the delay finishes.
    /// </summary>
    void SetupUISpriteTimerOn(int index, UISprite spr)
    {
        if (index < 0)
            return;
        lock (aniObjs)
        {
            stAniTickInfo si = aniObjs[index];
            si.spr = spr;
            si.activeMode |= aniAlarmSprON;
        }
    }

    // Active Mode
    public void EnableActiveMode(GameObject _obj, bool onOff, uint flagOR)
    {
        SetActiveMode(FindObjectIndex(_obj), onOff, flagOR);
    }
    public void EnableActiveMode(long serial, bool onOff, uint flagOR)
    {
        SetActiveMode(FindObjectIndex(serial), onOff, flagOR);
    }
    /// <summary>
    /// The cast keeps only the low 32 bits of flagOR.
    /// </summary>
    public void EnableActiveMode(GameObject _obj, bool onOff, ulong flagOR)
    {
        EnableActiveMode(_obj, onOff, (uint)flagOR);
    }

    /// <summary>
    /// onOff only toggles aniRender; flagOR is ORed in either way, so passing false with aniAutoDel
    /// still marks the entry.
    /// </summary>
    void SetActiveMode(int index, bool onOff, uint flagOR)
    {
        if (index < 0)
            return;
        lock (aniObjs)
        {
            stAniTickInfo si = aniObjs[index];
            if (onOff)
                si.activeMode |= aniRender;
            else
                si.activeMode &= ~aniRender;
            si.activeMode |= flagOR;
        }
    }
    public void SetSubFuncFlag(GameObject _obj,  uint flagOR)
    {
        SetSubFuncFlag(FindObjectIndex(_obj), flagOR);
    }
    public void SetSubFuncFlag(long serial, uint flagOR)
    {
        SetSubFuncFlag(FindObjectIndex(serial), flagOR);
    }

    /// <summary>
    /// Bits accumulate and are never cleared here.
    /// </summary>
    void SetSubFuncFlag(int index, uint flagOR)
    {
        if (index < 0)
            return;
        lock (aniObjs)
        {
            stAniTickInfo si = aniObjs[index];
            si.uSubFuncMode |= flagOR;
        }
    }

    public void EnableActiveTimerMode(GameObject _obj, bool onOff, uint flagOR, float delay)
    {
        SetActiveTimerMode(FindObjectIndex(_obj), onOff, flagOR, delay);
    }
    public void EnableActiveTimerMode(long serial, bool onOff, uint flagOR, float delay)
    {
        SetActiveTimerMode(FindObjectIndex(serial), onOff, flagOR, delay);
    }

    /// <summary>
    /// The delay counts down in seconds of Time.deltaTime, so a delay of 0 or less ends on the
    /// first Update.
    /// </summary>
    void SetActiveTimerMode(int index, bool onOff, uint flagOR, float delay)
    {
        if (index < 0)
            return;
        lock (aniObjs)
        {
            stAniTickInfo si = aniObjs[index];
            if (onOff)
            {
                si.activeMode |= aniTimerStart;
                si.activeMode |= aniRender;
                si.timerStartTick = delay;
            }
            else
            {
                si.activeMode &= ~aniRender;
                si.activeMode &= ~aniTimerStart;
            }
            si.activeMode |= flagOR;
        }
    }

    // UTIL
    public void UTIL_Remove(GameObject obj)
    {
        // add and destroy
		// While ->plural
        while (isThereAniList(obj))
        {
            // Each call removes one entry, so the loop repeats until no entry for obj remains.
            DelAniObject(obj);
        }
    }

    public void UTIL_Move(GameObject obj, int frame, float x, float y)
    {
        UTIL_Move(obj, frame, x, y, 0);
    }

    /// <summary>
    /// With exAction 0, (x, y) is the start point and the object moves back to its original
    /// position over frame steps.
    /// </summary>
    public void UTIL_Move(GameObject obj, int frame, float x, float y, uint exAction)
    {
        // The new entry is enabled last, so nothing steps until it is fully configured.
        long ser = AddAniObject(obj);

        SetAniMove(ser, frame, x, y, exAction);        // x, y에 해당만큼 이동
        EnableActiveMode(ser, true, AniTickMgr.aniAutoDel);	        // 자동 제거되는 모드
    }

    public void UTIL_Scale(GameObject obj, int frame, float scale)
    {
        UTIL_Scale(obj, frame, scale, 0);
    }

    /// <summary>
    /// Scales from scale back to the original over frame steps, or pulses out and back when
    /// exAction carries OneTurn.
    /// </summary>
    public void UTIL_Scale(GameObject obj, int frame, float scale, uint exAction)
    {
        long ser = AddAniObject(obj);

        // Frame, 기간동안 Scale 만큼 변경하여 출력
        SetAniScale(ser, frame, scale, exAction);

        // 렌더링 enable, 자동 해제 모드
        EnableActiveMode(ser, true, AniTickMgr.aniAutoDel);
    }

    public void UTIL_Blend(GameObject obj, UISprite spr, int frame, float sB, float tB)
    {
        UTIL_Blend(obj, spr, frame, sB, tB, 0);
    }

    /// <summary>
    /// Fades alpha from sB to tB on spr; it is removed once the blend flag and any turn bit clear.
    /// </summary>
    public void UTIL_Blend(GameObject obj, UISprite spr, int frame, float sB, float tB, uint exAction)
    {
        long ser = AddAniObject(obj);

        // Frame, 기간동안 옅게 했다가 원상복귀
        SetAniBlend(ser, spr, frame, sB, tB, exAction);

        // 렌더링 enable, 자동 해제 모드
        EnableActiveMode(ser, true, aniAutoDel);
    }

    /// <summary>
    /// The entry has no channel, so it is removed in the same Update in which the delay ends and
    /// spr is shown. startReset hides spr first.
    /// </summary>
    public void UTIL_SpriteTimerON(GameObject obj, UISprite spr, float timer, bool startReset)
    {
        long ser = AddAniObject(obj);
        if (startReset == true)
            spr.enabled = false;

        SetUISpriteTimerOn(ser, spr);
        EnableActiveTimerMode(ser, true, aniAutoDel, timer);
    }

    /// <summary>
    /// Waits delay seconds, then pulses the scale out to scale and back once before auto-removal.
    /// </summary>
    public void UTIL_ScaleOneTurnTimer(GameObject obj, int frame, float scale, float delay)
    {
        long ser = AddAniObject(obj);

        // Frame, 기간동안 Scale 만큼 변경하여 출력 OneTurn
        SetAniScale(ser, frame, scale, aniEx_OneTurn);

        // aniEx_DisX 가로세로 따로 출력
        // aniEx_DisY

        // 렌더링 enable, 자동 해제 모드
        EnableActiveTimerMode(ser, true, aniAutoDel, delay);
    }

    /// <summary>
    /// Adds ex to OneTurn so callers can pass DisX or DisY, and swaps in sName at the peak.
    /// </summary>
    public void UTIL_ScaleOneTurnFlipEx(GameObject obj, int frame, float scale, UISprite spr, string sName, uint ex)
    {
        long ser = AddAniObject(obj);

        // Frame, 기간동안 Scale 만큼 변경하여 출력 OneTurn
        SetAniScale(ser, frame, scale, aniEx_OneTurn + ex);
        SetActionTurnFlipSprName(ser, spr, sName);

        // aniEx_DisX 가로세로 따로 출력
        // aniEx_DisY

        // 렌더링 enable, 자동 해제 모드
        EnableActiveMode(ser, true, aniAutoDel);
    }

    /// <summary>
    /// After delay, moves out by (x, y) relative to the origin and back once.
    /// </summary>
    public void UTIL_MoveSeekOneTurnTimer(GameObject obj, int frame, float x, float y, float delay)
    {
        long ser = AddAniObject(obj);

        SetAniMoveSeek(ser, frame, x, y, aniEx_OneTurn);        // x, y에 해당만큼 이동
        // 렌더링 enable, 자동 해제 모드
        EnableActiveTimerMode(ser, true, AniTickMgr.aniAutoDel, delay);
    }

    /// <summary>
    /// The callback targets obj itself. The timer branch returns before frameTick grows, so the
    /// message waits delay plus one framePerCheck, and the entry is removed once it fires.
    /// </summary>
    public void UTIL_TimeCallBack(GameObject obj, string evtFunc, object nID, float delay)
    {
        long ser = AddAniObject(obj);

        SetAlarm(ser, obj, evtFunc, nID);
        // 렌더링 enable, 자동 해제 모드
        EnableActiveTimerMode(ser, true, AniTickMgr.aniAutoDel, delay);
    }
}
