/*
 * Implements eight-ball rules on top of CGameRule. It racks balls 1 to 15, limits where the cue
 * ball may be placed, and turns each shot's collision history into fouls, pots, wins and losses.
 * onShootStart must run before a shot is judged, because the black-ball legality tests and
 * checkEndGame read the group counts it stores. evalShootResult scans the history twice: first to
 * tally pots, rail contacts and the first ball hit, then, unless the cue ball was potted, to judge
 * the first hit, the first pot and any black pot. It then calls the base class and adds the no-hit
 * and break-shot fouls, and handleFirstValidShoot picks groups from the per-shot pot tallies.
 */
using System;
using UnityEngine;

[Serializable]
public class CGameRule8Ball : CGameRule
{
    /// <summary>
    /// Solids (numbers 1 to 7) still on the table when the current shot began; zero means the black
    /// is a legal target for a solids player.
    /// </summary>
    private int solidBallCountBeforeShoot;

    private int stripBallCountBeforeShoot;

    /// <summary>
    /// Break placement area in table x and z. setTableParams fills it and isMoveAllowed tests it.
    /// </summary>
    private Rect firstShootRect;

    /// <summary>
    /// Starts as an all-zero Rect, whose Contains is false for every point, so isMoveAllowed
    /// rejects break placements until setTableParams runs.
    /// </summary>
    public CGameRule8Ball()
    {
        CGameRule8Ball cGameRule8Ball = this;
        Rect rect;
        rect = default(Rect);
        cGameRule8Ball.firstShootRect = rect;
    }

    public override Rect getFirstShootRect()
    {
        return firstShootRect;
    }

    public override void onShootStart()
    {
        // Must run before evalShootResult for the same shot; both counts feed
        // isValidFirstCueBallHit, isValidFirstDrop and checkEndGame.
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
    /// Together with isSolidBall this leaves 0 and 8 in neither group, so group tallies skip them.
    /// </summary>
    public virtual bool isStripBall(int ballNo)
    {
        return ballNo >= 9 && ballNo <= 15;
    }

    /// <summary>
    /// Places balls 1 to 15 in a triangle whose apex lies a quarter of the rect's width right of
    /// its centre, at the height of ball 0. Each rackSlots entry packs two step counts: bits 0 to 3
    /// count steps along rowDir and bits 8 to 11 count steps along z. For example, rackSlots[1] = 3
    /// | (3 &lt;&lt; 8) = 771, which unpacks to 3 and 3, so ball 2 sits three steps along rowDir
    /// plus three along z from the apex.
    /// </summary>
    public override void setupRack(Rect rect)
    {
        int[] rackSlots = new int[15];
        int rowSteps;
        rowSteps = default(int);
        int zSteps;
        zSteps = default(int);
        // rowDir leans into negative z by the tangent of the given angle and is normalized below,
        // so one step along it still covers the full spacing distance while moving diagonally.
        Vector3 rowDir = new Vector3(1f, 0f, -Mathf.Tan(0.5235988f));
        Vector3 zDir = new Vector3(0f, 0f, 1f);
        Vector3 apex;
        apex = default(Vector3);
        int i;
        i = default(int);
        float cueBallRadius = gameLogic.getCueBallRadius();
        // Every step is 2 × (radius + gap), which is 2.002 radii, so neighbouring balls are placed
        // just apart rather than exactly touching.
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
        // Example: a rect spanning x 0 to 200 has its centre at 100, so the apex lands at x 150 on
        // the centre line in z.
        apex = rect.center;
        apex.x += rect.width / 4f;
        float y = gameLogic.getBalls().getBallPosition(0).y + 0f;
        // Colliders are switched off and bodies made kinematic before moving, so physics does not
        // react while balls are placed into or across each other's spots.
        for (i = 0; i < 15; i++)
        {
            gameLogic.getBalls().getRigidBody(i + 1).collider.enabled = false;
            gameLogic.getBalls().getRigidBody(i + 1).isKinematic = true;
        }
        for (i = 0; i < 15; i++)
        {
            rowSteps = rackSlots[i] & 0xF;
            zSteps = (rackSlots[i] >> 8) & 0xF;
            // Index i is ball i + 1, so slot 0, with both counts zero, puts ball 1 exactly on the
            // apex.
            Vector3 pos = apex + (float)rowSteps * rowDir * 2f * (cueBallRadius + gap) + (float)zSteps * zDir * 2f * (cueBallRadius + gap);
            pos.y = y;
            gameLogic.getBalls().setBallPosition(i + 1, pos);
        }
        // Physics is restored and leftover motion cleared, so the rack starts at rest with every
        // object ball visible.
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
    /// On an open table any first hit but the black is legal. Otherwise the ball must be in the
    /// player's group, or the black once that group was empty at shot start.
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
        // The counts come from the snapshot taken in onShootStart, not the live table. Potting the
        // last group ball during this shot therefore does not make the black legal yet.
        if (col.isBlackBall && ((targetBallType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID && solidBallCountBeforeShoot == 0) || (targetBallType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP && stripBallCountBeforeShoot == 0)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unlike the hit test, an open table accepts any first pot, including the black, and a stripes
    /// player passes any number outside 1 to 7. Both callers in evalShootResult still send a
    /// passing pot through checkBlackBallDrop, so a black accepted here is judged there.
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
    /// On the break, any black missing from the table counts as a legal end. Later, the player's
    /// group must have been empty at shot start and the black gone. Every true result also calls
    /// setGameEnded. An open table after the break, or an uncleared group, gives false, which
    /// checkBlackBallDrop turns into a loss.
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
    /// Any black pot decides the game, so the result is always true when the black dropped. It is a
    /// win only at the right time and in the nominated pocket. The break, AI turns and multiplayer
    /// skip the pocket check.
    /// </summary>
    public virtual bool checkBlackBallDrop(CCollisionWrap col)
    {
        if (col.blackBallDropHole)
        {
            if (checkEndGame())
            {
                // nominatedHole is compared with the pocket number stored on the black's hole
                // collision.
                if (firstShoot || nominatedHole == col.blackBallHoleNo || gameLogic.getGamePly().isAiTurn() || gameLogic.getGamePly().isMPEnabled())
                {
                    setGameWon(true);
                    return true;
                }
                setFaul(true, "key_black_ball_potted_to_wrong_packet");
                setGameLoss(true);
                return true;
            }
            setFaul(true, "key_black_ball_potted_wrong_time");
            setGameLoss(true);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reads the live counts, not the shot-start snapshot, so it turns true as soon as the given
    /// group has no balls left; an open table always gives false.
    /// </summary>
    public override bool getNominatedHoleEn(E_TARGET_BALL_TYPE type)
    {
        if ((type == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID && gameLogic.getBalls().getSolidBallsCountOnTable8() == 0) || (type == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP && gameLogic.getBalls().getStripBallsCountOnTable8() == 0))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// If firstHitDetected or firstDropDetected is already true on entry, the matching check in the
    /// second pass is skipped, because both are fields that this method sets but never clears.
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
        // One rail counter per object ball, indexed by ball number minus one.
        int[] railHits = new int[objectBallCount];
        int potCount = 0;
        // firstHitBall is the first ball the cue ball touched and firstPottedBall is the first
        // non-black ball potted. Both are -1 until seen.
        int firstHitBall = -1;
        int firstPottedBall = -1;
        bool gameDecided = false;
        for (i = 0; i < objectBallCount; i++)
        {
            railHits[i] = 0;
        }
        // Reset each shot; the tallies from this shot alone drive handleFirstValidShoot.
        solidBallPottedCnt = 0;
        stripBallPottedCnt = 0;
        // First pass: gathers facts from every collision without deciding any outcome.
        for (i = 0; i < collisionHist.length; i++)
        {
            object obj = collisionHist[i];
            // History entries are untyped, so each one is coerced to CCollisionWrap before use.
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
                // potCount and firstPottedBall skip the black, so lastBallPotCnt counts only
                // non-black pots.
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
                    // This holds per-ball totals; a ball touching three rails still adds one to
                    // ballsOnRail below.
                    railHits[cCollisionWrap.ball1 - 1] = railHits[cCollisionWrap.ball1 - 1] + 1;
                }
            }
            else if (cCollisionWrap.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_BALL)
            {
                if (cCollisionWrap.cueBallHitOther)
                {
                    // The angle is stored only while the field is negative or NaN, so the first
                    // cue-ball contact of the shot sets it.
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
                // A jump is recorded only before the cue ball has touched any ball.
                jumpDetected = true;
            }
        }
        // ballsOnRail becomes the number of distinct object balls that reached a rail, which the break
        // check below needs.
        for (i = 0; i < objectBallCount; i++)
        {
            if (railHits[i] != 0)
            {
                ballsOnRail++;
            }
        }
        // A potted cue ball is a foul, and with the black also down it is a loss; either way the
        // second pass is skipped.
        if (cueBallScratch)
        {
            setFaul(true, "key_cue_ball_scratch");
            if (blackBallPotted)
            {
                setFaul(true, "key_black_ball_scratch");
                setGameLoss(true);
                gameDecided = true;
            }
        }
        else
        {
            // Second pass: judges the first hit, the first pot and any black pot in history order,
            // and stops at the first result that decides the game.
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
                        setFaul(true, "key_invalid_hit");
                        cCollisionWrap.print();
                    }
                }
                if (cCollisionWrap.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_HOLE)
                {
                    if (!firstDropDetected)
                    {
                        // An invalid first pot matters only if it is the black; a wrong-group pot
                        // of any other ball sets no foul and no pot flag.
                        if (!isValidFirstDrop(cCollisionWrap))
                        {
                            if (cCollisionWrap.blackBallDropHole)
                            {
                                // On the break, a black that fails the first-pot test wins
                                // outright without going through checkBlackBallDrop.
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
                            // Only a legal first pot that is not a game-deciding black sets the
                            // pot flag that getPointWon reads.
                            setBallPotted(true);
                        }
                        // Set after judging, so every later pot goes to the black-only check
                        // below.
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
                    // A ball leaving the table is a foul; if it is the black, the game is lost and
                    // the scan stops.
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
        // If nothing non-black was potted, firstPottedBall stays -1, so any hit counts as a combination. With
        // no hit and no pot, both are -1 and the result is false.
        if (firstHitBall != firstPottedBall)
        {
            combinationalShotDetected = true;
        }
        else
        {
            combinationalShotDetected = false;
        }
        // Example: two stripes and the black potted give potCount 2.
        lastBallPotCnt = potCount;
        // The base evaluation runs even when the game is already decided, after the combination
        // flag and pot count are stored.
        base.evalShootResult(collisionHist, curPlayer, turn);
        if (gameDecided)
        {
            firstShoot = false;
            return;
        }
        // Added only when no foul is set yet, so setFaul is not called again over an earlier foul
        // such as an invalid hit.
        if (!firstHitDetected && !isFaul)
        {
            setFaul(true, "key_no_hit");
        }
        // Break rule: with no foul and no pot, at least four distinct object balls must reach a
        // rail. Three balls give ballsOnRail 3 and a foul; four pass.
        if (firstShoot && !isFaul && !getBallPotted() && ballsOnRail < 4)
        {
            setFaul(true, "key_invalid_break_shot__not_enough_rail_hit");
        }
        // Cleared on both exit paths, so every later shot is judged as a normal shot.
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
        // A shot is valid only when the first hit was legal and no foul was recorded.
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
    /// Returns NONE when nothing from either group was potted or shootCount is 1. Otherwise the
    /// split decides: 2 solids and 1 stripe gives the mixed selection, 2 solids alone gives solids,
    /// 1 of each gives mixed, and 2 stripes alone gives stripes.
    /// </summary>
    public override E_TARGET_BALL_TYPE handleFirstValidShoot()
    {
        if (solidBallPottedCnt != 0 || stripBallPottedCnt != 0)
        {
            if (shootCount != 1)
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
        // Keeps the rect's x origin and height but quarters its width: a table from x -100 with
        // width 200 gives a break area from -100 to -50.
        firstShootRect.width *= 0.25f;
    }

    /// <summary>
    /// On a foul-free break the cue ball may go only inside firstShootRect, tested on x and z
    /// because the table lies in that plane; after a foul it may go anywhere, and otherwise
    /// nowhere.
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
        // Accepts 0 to 15, one more number than the fifteen balls setupRack racks.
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
