using System;
using UnityEngine;

[Serializable]
public class CGameRule8BallUK : CGameRule
{
    private int solidBallCountBeforeShoot;

    private int stripBallCountBeforeShoot;

    private Rect firstShootRect;

    public CGameRule8BallUK()
    {
        CGameRule8BallUK cGameRule8BallUK = this;
        Rect rect;
        rect = default(Rect);
        cGameRule8BallUK.firstShootRect = rect;
    }

    public override Rect getFirstShootRect()
    {
        return firstShootRect;
    }

    public override void onShootStart()
    {
        // Group counts are snapshotted as the shot starts, so the rules judge the black against
        // the table as it stood when the shot began.
        solidBallCountBeforeShoot = gameLogic.getBalls().getSolidBallsCountOnTable8();
        stripBallCountBeforeShoot = gameLogic.getBalls().getStripBallsCountOnTable8();
    }

    public override void onNewGame()
    {
        base.onNewGame();
    }

    public virtual bool isBlackBall(int ballNo)
    {
        return ballNo == ballBlack;
    }

    public virtual bool isSolidBall(int ballNo)
    {
        return ballNo >= 1 && ballNo <= 7;
    }

    public virtual bool isStripBall(int ballNo)
    {
        return ballNo >= 9 && ballNo <= 15;
    }

    public override void setupRack(Rect rect)
    {
        int[] array = new int[15];
        int num2;
        num2 = default(int);
        int num3;
        num3 = default(int);
        // The low four bits step along this slanted row direction, and bits 8 to 11 step along z.
        Vector3 vector = new Vector3(1f, 0f, -Mathf.Tan(0.5235988f));
        Vector3 vector2 = new Vector3(0f, 0f, 1f);
        Vector3 vector3;
        vector3 = default(Vector3);
        int num4;
        num4 = default(int);
        float cueBallRadius = gameLogic.getCueBallRadius();
        // This adds a gap of one thousandth of a radius per ball. With radius 1 each step is
        // 2.002.
        float num5 = cueBallRadius * 0.001f;
        vector.Normalize();
        vector2.Normalize();
        array[0] = 0;
        array[1] = 3 | (3 << 8);
        array[2] = 1 | (1 << 8);
        array[3] = 4;
        array[4] = 2;
        array[5] = 4 | (3 << 8);
        array[6] = 3 | (1 << 8);
        array[7] = 2 | (1 << 8);
        array[8] = 4 | (1 << 8);
        array[9] = 1;
        array[10] = 3 | (2 << 8);
        array[11] = 4 | (2 << 8);
        array[12] = 4 | (4 << 8);
        array[13] = 2 | (2 << 8);
        array[14] = 3;
        vector3 = rect.center;
        // The apex sits a quarter of the table width right of centre, away from the break area.
        vector3.x += rect.width / 4f;
        float y = gameLogic.getBalls().getBallPosition(0).y + 0f;
        // Physics is disabled while balls are moved so they do not collide mid-placement. It is
        // restored with zero velocity once all fifteen are placed.
        for (num4 = 0; num4 < 15; num4++)
        {
            gameLogic.getBalls().getRigidBody(num4 + 1).collider.enabled = false;
            gameLogic.getBalls().getRigidBody(num4 + 1).isKinematic = true;
        }
        for (num4 = 0; num4 < 15; num4++)
        {
            // For example, 4 | (3 << 8) gives 4 row steps and 3 z steps.
            num2 = array[num4] & 0xF;
            num3 = (array[num4] >> 8) & 0xF;
            Vector3 vector4 = vector3 + (float)num2 * vector * 2f * (cueBallRadius + num5) + (float)num3 * vector2 * 2f * (cueBallRadius + num5);
            vector4.y = y;
            gameLogic.getBalls().setBallPosition(num4 + 1, vector4);
        }
        for (num4 = 0; num4 < 15; num4++)
        {
            gameLogic.getBalls().getRigidBody(num4 + 1).collider.enabled = true;
            gameLogic.getBalls().getRigidBody(num4 + 1).isKinematic = false;
            gameLogic.getBalls().getRigidBody(num4 + 1).velocity = Vector3.zero;
            gameLogic.getBalls().getRigidBody(num4 + 1).angularVelocity = Vector3.zero;
            gameLogic.getBalls().getRigidBody(num4 + 1).renderer.enabled = true;
        }
    }

    /// <summary>
    /// With no group yet, any ball but the black counts. The black counts only if the group was
    /// empty before the shot.
    /// </summary>
    public virtual bool isValidFirstCueBallHit(CCollisionWrap col)
    {
        bool flag = isSolidBall(col.noneCueBall);
        if (targetBallType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE)
        {
            if (col.isBlackBall)
            {
                return false;
            }
            return true;
        }
        if (targetBallType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID && flag)
        {
            return true;
        }
        if (targetBallType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP && isStripBall(col.noneCueBall))
        {
            return true;
        }
        if (col.isBlackBall && ((targetBallType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID && solidBallCountBeforeShoot == 0) || (targetBallType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP && stripBallCountBeforeShoot == 0)))
        {
            return true;
        }
        return false;
    }

    public virtual bool isValidFirstDrop(CCollisionWrap col)
    {
        bool flag = isSolidBall(col.ball1);
        if (targetBallType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE)
        {
            return true;
        }
        if (targetBallType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID && flag)
        {
            return true;
        }
        if (targetBallType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP && !flag)
        {
            return true;
        }
        if (col.isBlackBall && ((targetBallType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID && solidBallCountBeforeShoot == 0) || (targetBallType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP && stripBallCountBeforeShoot == 0)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The black may be potted on the break, or once the shooter's group was empty at the start of
    /// the shot.
    /// </summary>
    public virtual bool checkEndGame()
    {
        if (firstShoot)
        {
            if (!gameLogic.getBalls().isBallActive(ballBlack))
            {
                Debug.Log("Oleyyyyyyyyyyyyyy Game Ended");
                setGameEnded(true);
                return true;
            }
        }
        else
        {
            if (targetBallType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID && solidBallCountBeforeShoot == 0)
            {
                if (!gameLogic.getBalls().isBallActive(ballBlack))
                {
                    Debug.Log("Oleyyyyyyyyyyyyyy Game Ended");
                    setGameEnded(true);
                    return true;
                }
                Debug.LogError("Intersering Solid Pot");
            }
            if (targetBallType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP && stripBallCountBeforeShoot == 0)
            {
                if (!gameLogic.getBalls().isBallActive(ballBlack))
                {
                    Debug.Log("Oleyyyyyyyyyyyyyy Game Ended");
                    setGameEnded(true);
                    return true;
                }
                Debug.LogError("Intersering Strip Pot");
            }
        }
        return false;
    }

    /// <summary>
    /// This variant has no pocket nomination, so a black pot at the right time always wins.
    /// </summary>
    public virtual bool checkBlackBallDrop(CCollisionWrap col)
    {
        if (col.blackBallDropHole)
        {
            if (checkEndGame())
            {
                setGameWon(true);
                return true;
            }
            setFaul(true, "key_black_ball_potted_wrong_time");
            setGameLoss(true);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Nomination is never offered in this variant.
    /// </summary>
    public override bool getNominatedHoleEn(E_TARGET_BALL_TYPE type)
    {
        return false;
    }

    /// <summary>
    /// Two passes run: the first collects counts, the first hit and the first pot; the second
    /// applies faults in history order and stops at the first decisive event.
    /// </summary>
    public override void evalShootResult(global::UnityScript.Lang.Array collisionHist, CPlayer curPlayer, E_PLAYER_NO turn)
    {
        CCollisionWrap cCollisionWrap;
        cCollisionWrap = null;
        int num;
        num = default(int);
        bool flag = false;
        bool flag2 = false;
        int num2 = 0;
        int num3 = 0;
        int num4 = 15;
        int[] array = new int[num4];
        int num5 = 0;
        // num6 is the first ball hit and num7 is the first non-black ball potted; both are -1
        // until seen.
        int num6 = -1;
        int num7 = -1;
        bool flag3 = false;
        for (num = 0; num < num4; num++)
        {
            array[num] = 0;
        }
        // These are reset per shot because handleFirstValidShoot reads them.
        solidBallPottedCnt = 0;
        stripBallPottedCnt = 0;
        for (num = 0; num < collisionHist.length; num++)
        {
            object obj = collisionHist[num];
            if (!(obj is CCollisionWrap))
            {
                obj = global::Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(CCollisionWrap));
            }
            cCollisionWrap = (CCollisionWrap)obj;
            if (cCollisionWrap.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_HOLE)
            {
                Debug.Log(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("Ball to Hole: ", cCollisionWrap.ball1));
                if (isSolidBall(cCollisionWrap.ball1))
                {
                    solidBallPottedCnt++;
                }
                else if (isStripBall(cCollisionWrap.ball1))
                {
                    stripBallPottedCnt++;
                }
                if (cCollisionWrap.cueBallDropHole)
                {
                    flag = true;
                }
                if (cCollisionWrap.blackBallDropHole)
                {
                    flag2 = true;
                }
                if (!cCollisionWrap.blackBallDropHole)
                {
                    if (num7 == -1)
                    {
                        num7 = cCollisionWrap.ball1;
                    }
                    num5++;
                }
                else if (!cueBallHittedABall)
                {
                    railHitBeforeOtherBallHit++;
                }
            }
            else if (cCollisionWrap.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_RAIL)
            {
                num3++;
                if (!cCollisionWrap.cueBallHitRail)
                {
                    // ball1 must be 1 to 15 here, since the array index is ball number minus one.
                    array[cCollisionWrap.ball1 - 1] = array[cCollisionWrap.ball1 - 1] + 1;
                }
            }
            else if (cCollisionWrap.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_BALL)
            {
                if (cCollisionWrap.cueBallHitOther)
                {
                    if (!(cueBallFirstHitAngle >= 0f))
                    {
                        cueBallFirstHitAngle = cCollisionWrap.collisionAngle;
                    }
                    cueBallHittedABall = true;
                    if (num6 == -1)
                    {
                        num6 = cCollisionWrap.noneCueBall;
                    }
                }
            }
            else if (cCollisionWrap.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_CUE_BALL_JUMP && num6 == -1)
            {
                jumpDetected = true;
            }
        }
        // num2 counts distinct object balls that reached a rail.
        for (num = 0; num < num4; num++)
        {
            if (array[num] != 0)
            {
                num2++;
            }
        }
        // A cue ball pot is reported under the table scratch key here. If the black also dropped,
        // the game is lost.
        if (flag)
        {
            setFaul(true, "key_table_scratch");
            if (flag2)
            {
                setFaul(true, "key_black_ball_scratch");
                setGameLoss(true);
                flag3 = true;
            }
        }
        else
        {
            for (num = 0; num < collisionHist.length; num++)
            {
                object obj2 = collisionHist[num];
                if (!(obj2 is CCollisionWrap))
                {
                    obj2 = global::Boo.Lang.Runtime.RuntimeServices.Coerce(obj2, typeof(CCollisionWrap));
                }
                cCollisionWrap = (CCollisionWrap)obj2;
                if (cCollisionWrap.cueBallHitOther && !firstHitDetected)
                {
                    firstHitDetected = true;
                    if (isValidFirstCueBallHit(cCollisionWrap))
                    {
                        firstHitValid = true;
                    }
                    else
                    {
                        setFaul(true, "key_no_valid_hit");
                        cCollisionWrap.print();
                    }
                }
                if (cCollisionWrap.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_HOLE)
                {
                    if (!firstDropDetected)
                    {
                        if (!isValidFirstDrop(cCollisionWrap))
                        {
                            if (cCollisionWrap.blackBallDropHole)
                            {
                                // Potting the black on the break wins outright.
                                if (firstShoot)
                                {
                                    setGameWon(true);
                                    flag3 = true;
                                    break;
                                }
                                if (checkBlackBallDrop(cCollisionWrap))
                                {
                                    flag3 = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            if (checkBlackBallDrop(cCollisionWrap))
                            {
                                flag3 = true;
                                break;
                            }
                            setBallPotted(true);
                        }
                        firstDropDetected = true;
                    }
                    else if (checkBlackBallDrop(cCollisionWrap))
                    {
                        flag3 = true;
                        break;
                    }
                }
                else if (cCollisionWrap.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_OUT_OF_TABLE)
                {
                    setFaul(true, "key_table_scratch");
                    if (cCollisionWrap.isBlackBall)
                    {
                        setGameLoss(true);
                        flag3 = true;
                        break;
                    }
                }
            }
        }
        // With no non-black pot, num7 is -1, so any hit marks a combination.
        if (num6 != num7)
        {
            combinationalShotDetected = true;
        }
        else
        {
            combinationalShotDetected = false;
        }
        lastBallPotCnt = num5;
        base.evalShootResult(collisionHist, curPlayer, turn);
        if (flag3)
        {
            firstShoot = false;
            return;
        }
        if (!firstHitDetected && !isFaul)
        {
            setFaul(true, "key_no_hit");
        }
        // A break with no pot needs at least four different balls at a rail.
        if (firstShoot && !isFaul && !getBallPotted() && num2 < 4)
        {
            setFaul(true, "key_invalid_break_shot__not_enough_rail_hit");
        }
        firstShoot = false;
    }

    public override bool getPointWon()
    {
        if (isBallPotted)
        {
            return true;
        }
        return false;
    }

    public override bool getValidShoot()
    {
        if (!firstHitValid || isFaul)
        {
            return false;
        }
        return true;
    }

    public override int getLastPoint()
    {
        if (getPointWon())
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Unlike the other variant, pots on the break also assign groups here. If both groups were
    /// potted, makeSolidStipSelection decides.
    /// </summary>
    public override E_TARGET_BALL_TYPE handleFirstValidShoot()
    {
        if (solidBallPottedCnt != 0 || stripBallPottedCnt != 0)
        {
            if (solidBallPottedCnt > stripBallPottedCnt)
            {
                if (stripBallPottedCnt > 0)
                {
                    return makeSolidStipSelection();
                }
                return makeSolidSelection();
            }
            if (solidBallPottedCnt > 0)
            {
                return makeSolidStipSelection();
            }
            return makeStripSelection();
        }
        return E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE;
    }

    public override bool isChangeOnGameEnd()
    {
        return false;
    }

    public override void setTableParams(Rect rect)
    {
        base.setTableParams(rect);
        // The break area is the left quarter of the table, for example 50 of 200 width.
        firstShootRect = rect;
        firstShootRect.width *= 0.25f;
    }

    /// <summary>
    /// The cue ball can only be moved inside the break area before an unfouled break, or anywhere
    /// after a foul.
    /// </summary>
    public override bool isMoveAllowed(Vector3 pos, float radius)
    {
        if (firstShoot && !isFaul)
        {
            return firstShootRect.Contains(new Vector2(pos.x, pos.z));
        }
        if (isFaul)
        {
            return true;
        }
        return false;
    }

    public override void printGameType()
    {
        Debug.Log("----------> 8 Ball");
    }

    public override bool isValidBall(int no)
    {
        return no >= 0 && no <= 15;
    }

    public override int getCurrentBallToShoot()
    {
        return 0;
    }

    public override int getOtherBall()
    {
        return getCurrentBallToShoot();
    }
}
