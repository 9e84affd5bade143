/*
 * Implements a second eight-ball rule set on CGameRule with the same rack, break placement area
 * and two-pass shot evaluation. A legal-time black wins in any pocket, and getNominatedHoleEn
 * never asks for a pocket. onShootStart stores the group counts that the black-ball tests and
 * checkEndGame read, so it must run before evalShootResult. evalShootResult tallies the collision
 * history, judges the first hit, the first pot and any black pot unless the cue ball was potted,
 * then calls the base class and adds the no-hit and break fouls. handleFirstValidShoot assigns
 * groups from any shot's pot tallies.
 */
using System;
using UnityEngine;

[Serializable]
public class CGameRule8BallUK : CGameRule
{
    /// <summary>
    /// Solids still on the table when the shot began; zero makes the black a legal target for a
    /// solids player.
    /// </summary>
    private int solidBallCountBeforeShoot;

    private int stripBallCountBeforeShoot;

    /// <summary>
    /// Break placement area in table x and z, filled by setTableParams and tested by isMoveAllowed.
    /// </summary>
    private Rect firstShootRect;

    /// <summary>
    /// Starts as an all-zero Rect, whose Contains is false for every point, until setTableParams
    /// runs.
    /// </summary>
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

    /// <summary>
    /// With isSolidBall this leaves 0 and 8 outside both groups, so the group tallies ignore them.
    /// </summary>
    public virtual bool isStripBall(int ballNo)
    {
        return ballNo >= 9 && ballNo <= 15;
    }

    /// <summary>
    /// Racks balls 1 to 15 in a triangle whose apex is a quarter of the rect's width right of its
    /// centre. Each slot packs a rowDir step count in bits 0 to 3 and a z step count in bits 8 to
    /// 11. For example, rackSlots[5] = 4 | (3 &lt;&lt; 8) = 772 unpacks to 4 and 3, placing ball 6
    /// four steps along rowDir and three along z from the apex.
    /// </summary>
    public override void setupRack(Rect rect)
    {
        int[] rackSlots = new int[15];
        int rowSteps;
        rowSteps = default(int);
        int zSteps;
        zSteps = default(int);
        // Normalized below, so each diagonal step keeps the full spacing of 2 × (radius + gap).
        Vector3 rowDir = new Vector3(1f, 0f, -Mathf.Tan(0.5235988f));
        Vector3 zDir = new Vector3(0f, 0f, 1f);
        Vector3 apex;
        apex = default(Vector3);
        int i;
        i = default(int);
        float cueBallRadius = gameLogic.getCueBallRadius();
        // The gap makes each step 2.002 radii, so neighbours sit just apart instead of touching.
        float gap = cueBallRadius * 0.001f;
        rowDir.Normalize();
        zDir.Normalize();
        rackSlots[0] = 0;
        rackSlots[1] = 3 | (3 << 8);
        rackSlots[2] = 1 | (1 << 8);
        rackSlots[3] = 4;
        rackSlots[4] = 2;
        rackSlots[5] = 4 | (3 << 8);
        rackSlots[6] = 3 | (1 << 8);
        rackSlots[7] = 2 | (1 << 8);
        rackSlots[8] = 4 | (1 << 8);
        rackSlots[9] = 1;
        rackSlots[10] = 3 | (2 << 8);
        rackSlots[11] = 4 | (2 << 8);
        rackSlots[12] = 4 | (4 << 8);
        rackSlots[13] = 2 | (2 << 8);
        rackSlots[14] = 3;
        apex = rect.center;
        // Example: a rect from x 0 to 200 has its centre at 100, so the apex is at x 150.
        apex.x += rect.width / 4f;
        // The rack takes its height from ball 0.
        float y = gameLogic.getBalls().getBallPosition(0).y + 0f;
        // Bodies are made kinematic with colliders off so physics does not react while balls are
        // moved through each other's spots.
        for (i = 0; i < 15; i++)
        {
            gameLogic.getBalls().getRigidBody(i + 1).collider.enabled = false;
            gameLogic.getBalls().getRigidBody(i + 1).isKinematic = true;
        }
        for (i = 0; i < 15; i++)
        {
            // Masking with 0xF reads each count as 0 to 15; the table uses 0 to 4.
            rowSteps = rackSlots[i] & 0xF;
            zSteps = (rackSlots[i] >> 8) & 0xF;
            Vector3 pos = apex + (float)rowSteps * rowDir * 2f * (cueBallRadius + gap) + (float)zSteps * zDir * 2f * (cueBallRadius + gap);
            pos.y = y;
            gameLogic.getBalls().setBallPosition(i + 1, pos);
        }
        // Physics is restored with zero velocity and spin, so the rack starts at rest and visible.
        for (i = 0; i < 15; i++)
        {
            gameLogic.getBalls().getRigidBody(i + 1).collider.enabled = true;
            gameLogic.getBalls().getRigidBody(i + 1).isKinematic = false;
            gameLogic.getBalls().getRigidBody(i + 1).velocity = Vector3.zero;
            gameLogic.getBalls().getRigidBody(i + 1).angularVelocity = Vector3.zero;
            gameLogic.getBalls().getRigidBody(i + 1).renderer.enabled = true;
        }
    }

    /// <summary>
    /// An open table allows any first hit but the black. Otherwise the ball must be in the player's
    /// group, or the black once that group was empty at shot start.
    /// </summary>
    public virtual bool isValidFirstCueBallHit(CCollisionWrap col)
    {
        bool isSolid = isSolidBall(col.noneCueBall);
        if (targetBallType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE)
        {
            if (col.isBlackBall)
            {
                return false;
            }
            return true;
        }
        if (targetBallType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID && isSolid)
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

    /// <summary>
    /// An open table accepts any first pot, including the black, and a stripes player passes any
    /// number outside 1 to 7. Callers still send a passing pot through checkBlackBallDrop, which
    /// judges the black.
    /// </summary>
    public virtual bool isValidFirstDrop(CCollisionWrap col)
    {
        bool isSolid = isSolidBall(col.ball1);
        if (targetBallType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE)
        {
            return true;
        }
        if (targetBallType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID && isSolid)
        {
            return true;
        }
        if (targetBallType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP && !isSolid)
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
    /// On the break, any missing black ends the game. Later, the player's group must have been
    /// empty at shot start and the black gone. A true result also calls setGameEnded, and false
    /// tells checkBlackBallDrop the black fell too early.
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
    /// Every black pot decides the game: a win when checkEndGame accepts the timing, otherwise a
    /// foul and a loss. No pocket is compared, and AI and multiplayer turns are judged the same
    /// way.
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
    /// Always false, so this rule set never requires a pocket to be nominated for the black.
    /// </summary>
    public override bool getNominatedHoleEn(E_TARGET_BALL_TYPE type)
    {
        return false;
    }

    /// <summary>
    /// firstHitDetected and firstDropDetected are fields set here but never cleared, so if either
    /// is already true on entry, its second-pass check is skipped.
    /// </summary>
    public override void evalShootResult(global::UnityScript.Lang.Array collisionHist, CPlayer curPlayer, E_PLAYER_NO turn)
    {
        CCollisionWrap cCollisionWrap;
        cCollisionWrap = null;
        int i;
        i = default(int);
        bool cueBallScratch = false;
        bool blackBallPotted = false;
        int ballsOnRail = 0;
        int railHitCount = 0;
        int objectBallCount = 15;
        // Per-ball rail contact totals, one slot for each object ball.
        int[] railHits = new int[objectBallCount];
        int potCount = 0;
        // firstHitBall is the first ball hit and firstPottedBall is the first non-black ball potted;
        // both are -1 until seen.
        int firstHitBall = -1;
        int firstPottedBall = -1;
        bool gameDecided = false;
        for (i = 0; i < objectBallCount; i++)
        {
            railHits[i] = 0;
        }
        // Reset per shot; handleFirstValidShoot reads these tallies.
        solidBallPottedCnt = 0;
        stripBallPottedCnt = 0;
        for (i = 0; i < collisionHist.length; i++)
        {
            object obj = collisionHist[i];
            // Untyped history entries are coerced to CCollisionWrap before use.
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
                    cueBallScratch = true;
                }
                if (cCollisionWrap.blackBallDropHole)
                {
                    blackBallPotted = true;
                }
                // The black is left out of potCount and firstPottedBall, so lastBallPotCnt counts
                // only other balls.
                if (!cCollisionWrap.blackBallDropHole)
                {
                    if (firstPottedBall == -1)
                    {
                        firstPottedBall = cCollisionWrap.ball1;
                    }
                    potCount++;
                }
                else if (!cueBallHittedABall)
                {
                    railHitBeforeOtherBallHit++;
                }
            }
            else if (cCollisionWrap.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_RAIL)
            {
                railHitCount++;
                if (!cCollisionWrap.cueBallHitRail)
                {
                    // ball1 must be 1 to 15 here, since the railHits index is ball number minus one.
                    railHits[cCollisionWrap.ball1 - 1] = railHits[cCollisionWrap.ball1 - 1] + 1;
                }
            }
            else if (cCollisionWrap.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_BALL)
            {
                if (cCollisionWrap.cueBallHitOther)
                {
                    // Stored only while the field is negative or NaN, so the first cue-ball
                    // contact sets the angle.
                    if (!(cueBallFirstHitAngle >= 0f))
                    {
                        cueBallFirstHitAngle = cCollisionWrap.collisionAngle;
                    }
                    cueBallHittedABall = true;
                    if (firstHitBall == -1)
                    {
                        firstHitBall = cCollisionWrap.noneCueBall;
                    }
                }
            }
            else if (cCollisionWrap.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_CUE_BALL_JUMP && firstHitBall == -1)
            {
                // A jump counts only before the cue ball has touched a ball.
                jumpDetected = true;
            }
        }
        // ballsOnRail counts distinct object balls that reached a rail.
        for (i = 0; i < objectBallCount; i++)
        {
            if (railHits[i] != 0)
            {
                ballsOnRail++;
            }
        }
        // A potted cue ball is recorded under the table-scratch key. With the black also down it
        // is a loss, and the second pass is skipped either way.
        if (cueBallScratch)
        {
            setFaul(true, "key_table_scratch");
            if (blackBallPotted)
            {
                setFaul(true, "key_black_ball_scratch");
                setGameLoss(true);
                gameDecided = true;
            }
        }
        else
        {
            // Second pass, in history order; it stops at the first collision that decides the
            // game.
            for (i = 0; i < collisionHist.length; i++)
            {
                object obj = collisionHist[i];
                if (!(obj is CCollisionWrap))
                {
                    obj = global::Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(CCollisionWrap));
                }
                cCollisionWrap = (CCollisionWrap)obj;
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
                        // A wrong first pot matters only if it is the black; any other wrong-group
                        // pot sets neither a foul nor the pot flag.
                        if (!isValidFirstDrop(cCollisionWrap))
                        {
                            if (cCollisionWrap.blackBallDropHole)
                            {
                                // On the break, a black failing the first-pot test wins at once
                                // without checkBlackBallDrop.
                                if (firstShoot)
                                {
                                    setGameWon(true);
                                    gameDecided = true;
                                    break;
                                }
                                if (checkBlackBallDrop(cCollisionWrap))
                                {
                                    gameDecided = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            if (checkBlackBallDrop(cCollisionWrap))
                            {
                                gameDecided = true;
                                break;
                            }
                            // Only a legal, non-deciding first pot sets the flag that getPointWon
                            // reads.
                            setBallPotted(true);
                        }
                        // After this, later pots are examined only for the black.
                        firstDropDetected = true;
                    }
                    else if (checkBlackBallDrop(cCollisionWrap))
                    {
                        gameDecided = true;
                        break;
                    }
                }
                else if (cCollisionWrap.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_OUT_OF_TABLE)
                {
                    // Any ball off the table is a foul; the black going off is a loss and ends the
                    // scan.
                    setFaul(true, "key_table_scratch");
                    if (cCollisionWrap.isBlackBall)
                    {
                        setGameLoss(true);
                        gameDecided = true;
                        break;
                    }
                }
            }
        }
        // With no non-black pot, firstPottedBall is -1, so any hit marks a combination.
        if (firstHitBall != firstPottedBall)
        {
            combinationalShotDetected = true;
        }
        else
        {
            combinationalShotDetected = false;
        }
        // Example: three solids and the black potted give lastBallPotCnt 3.
        lastBallPotCnt = potCount;
        // The base class runs even after a decided game, once the combination flag and pot count
        // are set.
        base.evalShootResult(collisionHist, curPlayer, turn);
        if (gameDecided)
        {
            firstShoot = false;
            return;
        }
        // Added only when no foul exists yet, so setFaul is not called over an earlier foul.
        if (!firstHitDetected && !isFaul)
        {
            setFaul(true, "key_no_hit");
        }
        // On a foul-free break with no pot, fewer than four distinct balls on rails is a foul:
        // ballsOnRail 3 fails, 4 passes.
        if (firstShoot && !isFaul && !getBallPotted() && ballsOnRail < 4)
        {
            setFaul(true, "key_invalid_break_shot__not_enough_rail_hit");
        }
        // Cleared on both exit paths, so only the first evaluated shot uses the break rules.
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
        // Valid only with a legal first hit and no recorded foul.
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
    /// Ignores shootCount, so any shot that pots from either group picks groups. For example, 3
    /// stripes and 1 solid gives the mixed selection, 0 solids and 1 stripe gives stripes, and 2
    /// solids alone gives solids.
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
        firstShootRect = rect;
        // Keeps the x origin and quarters the width, so a table from x -100 with width 200 gives a
        // break area of -100 to -50.
        firstShootRect.width *= 0.25f;
    }

    /// <summary>
    /// On a foul-free break placement must fall inside firstShootRect on x and z; after a foul any
    /// spot is allowed, and otherwise none.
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
        // Accepts 0 to 15, covering ball 0 as well as the fifteen racked balls.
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
