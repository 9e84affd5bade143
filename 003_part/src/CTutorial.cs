/*
 * Runs an in-game tutorial as a state machine that advances one step per Handle call. Each state
 * animates a hint, then waits for either a game event OR-ed into lastTutorEvent by
 * NotifyTutorEvent or the Next flag set through SetNextClick. The move, spin and top-view lessons
 * follow one pattern: a click hint on the mode button, a practice state that adds up player input
 * until it passes a threshold, and a disable state that waits for the same button again. Reset
 * zeroes the shared counters, and TUTOR_IDLE runs it first. ShowCtrl hides and restores the hints,
 * and RunCtrl pauses processing.
 */
using UnityEngine;

public class CTutorial
{
    /// <summary>
    /// When false, Handle returns at once, which also stops the animations. RunCtrl sets it, and
    /// Reset turns it back on.
    /// </summary>
    private bool run_en = true;
    /// <summary>
    /// Current step. The constructor and Restart set it to TUTOR_IDLE, so the next processed Handle
    /// call runs Reset.
    /// </summary>
    private E_TUTOR_STATE state;

    // Player interaction event to move to the next state
    public int lastTutorEvent; // event continuous or as it happened            

    // Script Game Control
    private ScGameCtrl gameCtrlScript = null;

    // Game logic
    private ScGameLogicPoolGames gameLogic = null;

    // top tuto
    private CTutorCtrl top_view_tutor = null;

    // shot tuto
    private CTutorCtrl shot_tutor = null;

    // spin tuto
    private CTutorCtrl spin_tutor = null;

    // click tuto
    private CTutorCtrl click_tutor = null;

    // move tuto
    private CTutorCtrl move_tutor = null;

    // next panel
    private GameObject panel_next = null;

    // panel title
    private GameObject panel_title = null;

    /**
     * Cue ball position, keep track of cue ball position
     * since it is used in many states.
     */
    private Vector3 cueBallPos = Vector3.zero;

    /**
     * Cue ball total displacement (for x and z), keep track
     * of cue ball total displacement since it is used in
     * many states.
     */
    private Vector3 cueBallTotalDisplacement = Vector3.zero;

    /**
     * Hand click displacement
     */
    private float click_hand_displacement = 0;

    /**
     * State time, keep track of clock for state start
     * since it is used in many states.
     */
    private float prev_state_time = 0;

    /**
     * Tutorial update counter
     */
    private int counter = 0;

    /**
     * Aim points counter
     */
    private float aim_y = 0;
    /// <summary>
    /// Summed with aim_y in TUTOR_SPIN as absolute values, so moving the aim back and forth still
    /// counts. sqrt(aim_x² + aim_y²) must exceed 2 to finish that step.
    /// </summary>
    private float aim_x = 0;

    /**
     * Cue Pitch angle counter
     */
    private float cue_pitch = 0;

    /**
     * Sound for panel next only plays once
     */
    private bool sound_panel_next_once = true;

    /**
     * Click sound only plays once
     */
    private bool click_sound_en = true;

    /**
     * Next button clicked
     */
    private bool next_click = false;

    /**
     * Top view x,y axis counter
     */
    private float top_view_x_axis = 0;
    /// <summary>
    /// Summed alongside the x total in TUTOR_TOP_VIEW and zeroed by Reset. Only the x total is
    /// compared against its threshold.
    /// </summary>
    private float top_view_y_axis = 0;

    // label next button
    UILabel label_next_button = null;

    // save panel next show state
    private bool next_panel_prev_show_state;

    /**
     * Constructor
     * Copy game control script
     */
    public CTutorial(ScGameCtrl ctrlScript)
    {
        gameCtrlScript = ctrlScript;
        // Cached here. Handle fetches it again if it is still null.
        gameLogic = gameCtrlScript.GetGameLogic();

        // Must run after gameCtrlScript is set, because InitTutors ends with ShowPanelNextEx,
        // which localizes the title through gameCtrlScript.
        InitTutors();

        // Starting idle makes the first processed Handle call run Reset before the welcome panel
        // appears.
        state = E_TUTOR_STATE.TUTOR_IDLE;
    }

    /**
     * Init tutorial objects
     * @return void
     */
    private void InitTutors()
    {
        // top
        top_view_tutor = new CTutorCtrl(GameObject.Find("TopViewTutorial"), null);
        // Slot 0 holds the hand that the Handle*Tutorial methods move relative to its stored start
        // position.
        top_view_tutor.SetObj(0, GameObject.Find("TopViewTutorial/hand"));
        top_view_tutor.Ctrl(false);
        
        // shot
        shot_tutor = new CTutorCtrl(GameObject.Find("ShotTutorial"), null);
        shot_tutor.SetObj(0, GameObject.Find("ShotTutorial/hand"));
        shot_tutor.Ctrl(false);

        // spin
        spin_tutor = new CTutorCtrl(GameObject.Find("SpinTutorial"), null);
        spin_tutor.SetObj(0, GameObject.Find("SpinTutorial/handRaise")); // hand
        spin_tutor.SetObj(1, GameObject.Find("SpinTutorial/handStroke")); // hand
        spin_tutor.Ctrl(false);

        // move/click tuto
        click_tutor = new CTutorCtrl(GameObject.Find("MoveClickTutorial"), ResetClick);
        // Slot order matters: 0 is the hand, 1 and 2 are the title and description labels written
        // by SetClickText, and 3 is the circle shown by HandleClickTutorial. ResetClick goes to
        // the constructor as a callback.
        click_tutor.SetObj(0, GameObject.Find("MoveClickTutorial/hand"));
        click_tutor.SetObj(1, GameObject.Find("MoveClickTutorial/title"));
        click_tutor.SetObj(2, GameObject.Find("MoveClickTutorial/description"));
        click_tutor.SetObj(3, GameObject.Find("MoveClickTutorial/circle"));
        // The circle starts hidden and appears only during the touch phase of the click animation.
        NGUITools.SetActive(click_tutor.objects[3], false);
        click_tutor.Ctrl(false);

        // move
        move_tutor = new CTutorCtrl(GameObject.Find("MoveTutorial"), null);
        move_tutor.SetObj(0, GameObject.Find("MoveTutorial/hand"));
        move_tutor.Ctrl(false);

        // next panel
        panel_next = GameObject.Find("PanelNext");
        panel_title = GameObject.Find("PanelNext/title");
        // This label becomes the play-now text at the end of the tutorial, and Reset sets it back
        // to "Next >>".
        label_next_button = GameObject.Find("PanelNext/btnTutorialNext/Label").GetComponent<UILabel>();
        // Starting hidden also clears next_click and re-arms the panel sound.
        ShowPanelNextEx(false, "");
    }

    /// <summary>
    /// Hides the touch circle (slot 3). It is the callback given to click_tutor's constructor.
    /// </summary>
    public void ResetClick()
    {
        NGUITools.SetActive(click_tutor.objects[3], false); // circle
    }

    public bool IsPanelNextShowing()
    {
        // True while the Next panel is active, which is the time when Handle polls the Next flag.
        return NGUITools.GetActive(panel_next);
    }

    /**
    * Shows and hides the "Next" panel
    */
    private void ShowPanelNextEx(bool en, string title)
    {
        // panel title
        UILabel l = panel_title.GetComponent<UILabel>();
        // The title is rewritten on every call, including the per-call shows Handle makes while it
        // waits, so the key given last is the one displayed.
        l.text = gameCtrlScript.ParseLocalizedString(title);

        // next panel show/hide
        NGUITools.SetActive(panel_next, en);
        
        // Hiding drops any recorded Next click, so a click made before the hide can't advance a
        // later step.
        if (en == false)
        {
            next_click = false;
        }

        /**
         * Play sound
         */
        if (en)
        {
            // Handle calls this with true on every call while it waits. The flag limits the sound
            // to the first of those calls, and only hiding the panel re-arms it.
            if (sound_panel_next_once)
            {
                gameCtrlScript.GetGameMusic().playClip(E_CLIP_ID.TUTOR_NEXT);
                sound_panel_next_once = false;
            }
        }
        else
        {            
            sound_panel_next_once = true;            
        }
    }

    /**
     * Get next click
     */
    private bool GetNextClick()
    {
        return next_click;
    }

    /// <summary>
    /// Handle reads this flag through GetNextClick and clears it with SetNextClick(false) whenever
    /// it moves to another state.
    /// </summary>
    public void SetNextClick(bool en)
    {
        next_click = en;
    }

    /**
     * Handle top view tutorial parameters
     */
    private void HandleTopViewTutorial(CTutorCtrl tutor_obj)
    {
        if (top_view_tutor.en)
        {
            // Seconds since the hint's start_time.
            float t = Time.time - tutor_obj.start_time;
            Vector3 pos = tutor_obj.objects[0].transform.localPosition;
            // Sways the hand ±100 units in x around its stored position with a 2-second period: at
            // t = 0.5 it is +100, and at t = 1.5 it is -100.
            pos.x = tutor_obj.objects_local_pos[0].x + 100.0f * Mathf.Sin(2 * Mathf.PI * t / 2);
            tutor_obj.objects[0].transform.localPosition = pos;
        }
    }

    /**
     * Handle shot tutorial parameters
     */
    private void HandleShotTutorial(CTutorCtrl tutor_obj)
    {
        if (shot_tutor.en)
        {
            float t = Time.time - tutor_obj.start_time;
            
            // One cycle lasts 1.25 s. The hand slides down 150 units per second for the first
            // second (t = 0.5 puts it 75 below the start), holds for 0.25 s, then restarts.
            if (t < 1.0f) // hand stroke
            {
                Vector3 pos = tutor_obj.objects[0].transform.localPosition;
                pos.y = tutor_obj.objects_local_pos[0].y - 150.0f * t;
                tutor_obj.objects[0].transform.localPosition = pos;
            }
            else if (t < 1.25f)
            {
                // pause before restarting
            }
            else // restart this tutorial
            {
                // A new start_time makes t begin again at 0 on the next call, and the hand snaps
                // back to its stored position.
                tutor_obj.start_time = Time.time; // restart the tutorial sequence
                tutor_obj.objects[0].transform.localPosition = tutor_obj.objects_local_pos[0];
            }
        }
    }

    /**
     * Handle spin tutorial parameters
     */
    private void HandleSpinTutorial(CTutorCtrl tutor_obj)
    {
        if (tutor_obj.en)
        {
            float t = Time.time - spin_tutor.start_time;
            
            Vector3 pos = tutor_obj.objects[0].transform.localPosition;
            // Hand 0 bobs 50 units in y. Hand 1 traces a 50-unit circle, because its y uses sine
            // and its x uses cosine. Both share the 2-second period.
            pos.y = tutor_obj.objects_local_pos[0].y - 50.0f * Mathf.Sin(2 * Mathf.PI * t / 2);                
            tutor_obj.objects[0].transform.localPosition = pos;

            pos = tutor_obj.objects[1].transform.localPosition;            
            pos.y = tutor_obj.objects_local_pos[1].y - 50.0f * Mathf.Sin(2 * Mathf.PI * t / 2);
            pos.x = tutor_obj.objects_local_pos[1].x - 50.0f * Mathf.Cos(2 * Mathf.PI * t / 2);
            tutor_obj.objects[1].transform.localPosition = pos;
        }
    }

    /**
     * Handle click tutorial parameters
     */
    private void HandleClickTutorial(CTutorCtrl tutor_obj)
    {
        if (tutor_obj.en)
        {
            // One cycle lasts 1.5 s: the hand slides to the button during 0–1 s, the circle grows
            // during 1–1.5 s, and then everything restarts.
            float t = Time.time - tutor_obj.start_time;
            if (t < 1.0f) // horizontal hand displacement
            {
                // Works in world position (objects_pos), unlike the other hints, because
                // AllingClickPanel measures the gap to the button in world space.
                Vector3 pos = tutor_obj.objects[0].transform.position;
                // click_hand_displacement is the whole x gap from the stored point to the button,
                // so the hand reaches the button exactly at t = 1.
                pos.x = tutor_obj.objects_pos[0].x + click_hand_displacement * t;
                tutor_obj.objects[0].transform.position = pos;

            }else if (t < 1.5f) // touch show
            {
                // The click sound plays once per cycle. The restart branch re-arms it.
                if (click_sound_en)
                {
                    click_sound_en = false;
                    gameCtrlScript.GetGameMusic().playClip(E_CLIP_ID.TUTOR_CLICK);
                }

                NGUITools.SetActive(tutor_obj.objects[3], true);
                Vector3 scale;
                scale.x = scale.y = scale.z = 75;
                // The circle scale grows linearly from 75 at t = 1 to 137.5 at t = 1.5 (75 + 0.5 ×
                // 125).
                scale = scale + ((t - 1) * 125f * Vector3.one);
                tutor_obj.objects[3].transform.position = tutor_obj.objects[0].transform.position;
                tutor_obj.objects[3].transform.localScale = scale;
            }
            else // restart click tutorial
            {
                // Re-arms the sound, hides the circle and puts the hand back, so the next cycle
                // starts exactly like the first.
                click_sound_en = true;

                NGUITools.SetActive(tutor_obj.objects[3], false);
                tutor_obj.start_time = Time.time; // restart click tutorial
                tutor_obj.objects[0].transform.position = tutor_obj.objects_pos[0];
            }            
        }
    }

    /**
     * Handle move tutorial parameters
     */
    private void HandleMoveTutorial(CTutorCtrl tutor_obj)
    {
        if (tutor_obj.en)
        {
            float t = Time.time - tutor_obj.start_time;

            Vector3 pos = tutor_obj.objects[0].transform.localPosition;
            // Moves the hand on an ellipse 75 units wide in x and 50 tall in y, once every 2
            // seconds.
            pos.y = tutor_obj.objects_local_pos[0].y - 50.0f * Mathf.Sin(2 * Mathf.PI * t / 2);
            pos.x = tutor_obj.objects_local_pos[0].x + 75.0f * Mathf.Cos(2 * Mathf.PI * t / 2);
            tutor_obj.objects[0].transform.localPosition = pos;            
        }
    }

    /**
     * Notify an event from the game
     * @return void
     */
    public void NotifyTutorEvent(E_TUTOR_EVENT ev)
    {
        // OR-ing keeps every event since the last ResetLastNotifyEvent, so a state can test its
        // own bit even when other events also arrived. States clear the mask when they advance.
        lastTutorEvent |= (int)ev;
    }

    /**
     * Allign click panel for buttons
     */
    public void AllingClickPanel(string ctrl)
    {
        GameObject objC = GameObject.Find(ctrl);

        // Move hand to original x coord
        click_tutor.objects[0].transform.position = click_tutor.objects_pos[0];
        // The gap is measured from the restored stored point, and HandleClickTutorial covers
        // exactly this gap during its first second.
        SetClickDisplacement(GetDisplacementX(click_tutor.objects[0], objC));
        Vector3 pos = click_tutor.objects[0].transform.position;
        // Only y moves to the button's height, and the result becomes the new stored start, so the
        // animation slides horizontally at the button's level.
        pos.y = objC.transform.position.y;
        click_tutor.objects[0].transform.position = pos; // move hand to new y
        click_tutor.objects_pos[0] = click_tutor.objects[0].transform.position; // set new hand pos       
    }

    /**
     * Reset parameters
     * @return void
     */
    public void Reset()
    {
        // Zeroes the sums the practice states build up. Without this, a restarted tutorial would
        // pass the thresholds at once.
        cueBallPos = Vector3.zero;
        cueBallTotalDisplacement = Vector3.zero;
        click_hand_displacement = 0;
        prev_state_time = 0;
        aim_y = 0.0f;
        aim_x = 0.0f;
        cue_pitch = 0.0f;
        top_view_x_axis = 0;
        top_view_y_axis = 0;

        // initialize flags
        SetNextClick(false);

        // board
        gameLogic.setAimSelectPointsXUserEntered(0.0f);
        // Also clears the aim and pitch inputs in game logic, because TUTOR_SPIN reads them on
        // every call.
        gameLogic.setAimSelectPointsYUserEntered(0.0f);
        gameLogic.setUserEnteredPitchAngle(0.0f);

        // game
        gameCtrlScript.InitTutorial();

        // move
        gameLogic.guiSetMoveActive(false);
        // Each mode is switched off in game logic first, then its button color is refreshed by the
        // matching ...ColorChange call.
        gameCtrlScript.MoveColorChange();
        // top
        gameLogic.guiSetTopView(false, true);
        gameCtrlScript.TopViewColorChange();
        // spin
        gameLogic.guiSpinDisable();
        gameCtrlScript.SpinColorChange();

        // change next button
        label_next_button.text = "Next >>";

        // enable run mode. Enables heavy computation from tutorial
        // base on need, otherwise it is disabled.
        run_en = true;
    }

    /**
     * Main Handler
     * @return void
     */
    public void Handle()
    {
        if (run_en == false)
        {
            return;
        }

        // Fetched again here in case the constructor got null.
        if (gameLogic == null)
        {
            gameLogic = gameCtrlScript.GetGameLogic();
        }

        // The first nine calls do nothing, and the state machine starts on the tenth. counter is
        // never reset, so every later call runs.
        counter++;
        if (counter < 10)
        {
            return;
        }

        switch (state)
        {
            /***
             * ---------------------------------------------------
             * Go through options or landing page
             * ---------------------------------------------------
             */
            case E_TUTOR_STATE.TUTOR_IDLE:
                // Reset runs once per restart, and the welcome step follows on the next call.
                Reset();
                state = E_TUTOR_STATE.TUTOR_WELCOME;
                break;
            case E_TUTOR_STATE.TUTOR_WELCOME:
                // Shown on every call while waiting, but ShowPanelNextEx plays its sound only
                // once.
                ShowPanelNextEx(true, "key_tutorial_intro"); // show next panel
                if (GetNextClick()) // player is ready
                {          
                    // The state change, the panel hide and the flag clear happen in the same call,
                    // so the next step starts without a pending click.
                    state = E_TUTOR_STATE.ASK_FOR_MOVE_CLICK;
                    ShowPanelNextEx(false, ""); // hide panel
                    SetNextClick(false); // reset state
                }                
                break;            
            case E_TUTOR_STATE.ASK_FOR_MOVE_CLICK:
                ShowPanelNextEx(true, "key_learn_how_to_move_cue_ball"); // show panel
                if (GetNextClick()) // player is ready
                {
                    state = E_TUTOR_STATE.TUTOR_MOVE_CLICK;
                    click_tutor.Ctrl(true);
                    gameCtrlScript.GuiMoveEn(true);
                    
                    SetClickText("key_moving_the_cue_ball", "key_touch_move_button");
                    // The text is set first, then AllingClickPanel aims the hand at the Move
                    // button's height.
                    AllingClickPanel("Controls/btnMove");

                    ShowPanelNextEx(false, ""); // hide panel

                    SetNextClick(false); // reset state
                }
                break;

            /***
             * ----------------------------------------------------
             * Move Ball Tutorial 
             * ----------------------------------------------------
             */
            case E_TUTOR_STATE.TUTOR_MOVE_CLICK:
                
                HandleClickTutorial(click_tutor);                
                // Waits for the game to report the Move button click through NotifyTutorEvent.
                if ((lastTutorEvent & (int)E_TUTOR_EVENT.LAST_MOVE_CTRL_CLICK) > 0)
                {
                    state = E_TUTOR_STATE.TUTOR_MOVE;
                    click_tutor.Ctrl(false);

                    move_tutor.Ctrl(true);
                    // The starting cue-ball position, used as the baseline for TUTOR_MOVE's
                    // per-call distance steps.
                    cueBallPos = gameLogic.getBalls().getCueBallPos();
                    // Cleared so this click can't satisfy TUTOR_DISABLE_MOVE, which tests the same
                    // bit.
                    ResetLastNotifyEvent();
                }
                
                break;
            case E_TUTOR_STATE.TUTOR_MOVE:
               
                HandleMoveTutorial(move_tutor);

                Vector3 newPos = gameLogic.getBalls().getCueBallPos();

                /**
                 * Avoid getting negative displacement
                 */
                cueBallTotalDisplacement.x += Mathf.Abs((cueBallPos - newPos).x);
                // Only horizontal travel counts: y is held at 0, so the magnitude check below uses
                // the x and z sums alone.
                cueBallTotalDisplacement.y = 0.0f;
                cueBallTotalDisplacement.z += Mathf.Abs((cueBallPos - newPos).z);                
                cueBallPos = newPos;
                Debug.Log("Total Disp: " + cueBallTotalDisplacement);


                /**
                 * Cue ball total displacement greater than 25 times radius
                 */
                if (cueBallTotalDisplacement.magnitude > 25.0f * gameLogic.getCueBallRadius())
                {
                    // The sums only grow, so once the threshold is passed the panel stays up until
                    // Next. For example, sums of 20 and 16 radii give about 25.6 radii, which is
                    // enough.
                    ShowPanelNextEx(true, "key_move_succeeded"); // show panel

                    move_tutor.Ctrl(false);      
                    
                    if (GetNextClick()) // player is ready
                    {                        
                        state = E_TUTOR_STATE.TUTOR_DISABLE_MOVE;
                        // The hint is not re-aligned here, so it still points at the Move button
                        // from the earlier AllingClickPanel call.
                        click_tutor.Ctrl(true);
                        ResetLastNotifyEvent();
                        SetClickText("key_exit_move_mode", "key_touch_and_exit_move_mode");
                        SetNextClick(false);
                        ShowPanelNextEx(false, "");
                        
                    }
                }

                break;
            case E_TUTOR_STATE.TUTOR_DISABLE_MOVE:

                HandleClickTutorial(click_tutor);                
                // Waits for a second Move click, the one that leaves move mode. The mask was
                // cleared when this state began, so the earlier click does not count.
                if ((lastTutorEvent & (int)E_TUTOR_EVENT.LAST_MOVE_CTRL_CLICK) > 0)
                {
                    click_tutor.Ctrl(false);

                    // The bit stays set until the mask is cleared, so this panel shows on every
                    // later call until Next is pressed.
                    ShowPanelNextEx(true, "key_apply_spin_to_the_cue_ball"); // show panel

                    if (GetNextClick()) // player is ready
                    {
                        state = E_TUTOR_STATE.TUTOR_SPIN_CLICK;

                        click_tutor.Ctrl(true);
                        
                        SetClickText("key_adding_spin_to_cue_ball", "key_touch_spin_button");
                        AllingClickPanel("Controls/btnSpin");

                        gameCtrlScript.GuiSpinEn(true);

                        ResetLastNotifyEvent();

                        prev_state_time = Time.time;

                        ShowPanelNextEx(false, "");

                        SetNextClick(false);
                    }
                }

                break;

            /***
             * ---------------------------------------------------
             * Aim Context Tutorial
             * ---------------------------------------------------
             */
            case E_TUTOR_STATE.TUTOR_AIM:
                
                break;
            
            /***
             * ---------------------------------------------------
             * Cue Spin Context Tutorial
             * ---------------------------------------------------
             */
            case E_TUTOR_STATE.TUTOR_SPIN_CLICK:

                HandleClickTutorial(click_tutor);

                if ((lastTutorEvent & (int)E_TUTOR_EVENT.LAST_SPIN_CTRL_CLICK) > 0)
                {
                    state = E_TUTOR_STATE.TUTOR_SPIN;
                    // Cleared so this spin click can't satisfy TUTOR_DISABLE_SPIN, which tests the
                    // same bit.
                    ResetLastNotifyEvent();

                    click_tutor.Ctrl(false);
                    spin_tutor.Ctrl(true);                    
                }
                
                break;
            case E_TUTOR_STATE.TUTOR_SPIN:

                HandleSpinTutorial(spin_tutor);

                // Adds the size of the current inputs on every call, so holding a value keeps
                // adding to the sum. For example, aim x held at 0.5 for 5 calls adds 2.5.
                aim_x += Mathf.Abs(gameLogic.getAimSelectPointsXUserEntered());
                aim_y += Mathf.Abs(gameLogic.getAimSelectPointsYUserEntered());
                cue_pitch += Mathf.Abs(gameLogic.getUserEnteredPitchAngle());

                float spin_mag = Mathf.Sqrt((aim_x * aim_x) + (aim_y * aim_y));
                // Both conditions must hold. For example, aim_x = 1.5 and aim_y = 1.5 give a
                // magnitude of about 2.12, but the step still waits until the pitch sum passes 60.
                if (cue_pitch > 60.0f && spin_mag > 2.0f)
                {
                    ShowPanelNextEx(true, "key_spin_succeeded"); // show panel
                    spin_tutor.Ctrl(false);

                    if (GetNextClick()) // player is ready
                    {
                        ShowPanelNextEx(false, "");
                        SetNextClick(false);

                        click_tutor.Ctrl(true);
                        SetClickText("key_exit_spin_mode", "key_touch_and_exit_spin_mode");
                        // Re-aligns to the same Spin button. AllingClickPanel keeps the stored x,
                        // so only y is recomputed.
                        AllingClickPanel("Controls/btnSpin");

                        state = E_TUTOR_STATE.TUTOR_DISABLE_SPIN;

                        ResetLastNotifyEvent();
                    }
                }
                                
                break;
            case E_TUTOR_STATE.TUTOR_DISABLE_SPIN:

                HandleClickTutorial(click_tutor);

                if ((lastTutorEvent & (int)E_TUTOR_EVENT.LAST_SPIN_CTRL_CLICK) > 0)
                {
                    // The panel stays up on later calls while the spin bit remains set.
                    ShowPanelNextEx(true, "key_lets_switch_to_top_view"); // show panel

                    click_tutor.Ctrl(false);

                    if (GetNextClick()) // player is ready
                    {                        
                        state = E_TUTOR_STATE.TUTOR_TOP_VIEW_CLICK;

                        ShowPanelNextEx(false, "");    

                        ResetLastNotifyEvent();                                          
                        click_tutor.Ctrl(true);
                        SetClickText("key_switch_top_view", "key_touch_top_view");
                        AllingClickPanel("Controls/btnTopView");
                        gameCtrlScript.GuiTopViewEn(true);

                        SetNextClick(false);
                    }
                }
                
                break;

            /***
             * ---------------------------------------------------
             * Top View Tutorial
             * ---------------------------------------------------
             */
            case E_TUTOR_STATE.TUTOR_TOP_VIEW_CLICK:
                HandleClickTutorial(click_tutor);

                if ((lastTutorEvent & (int)E_TUTOR_EVENT.LAST_TOPVIEW_CTRL_CLICK) > 0)
                {
                    click_tutor.Ctrl(false);
                    top_view_tutor.Ctrl(true);
                    ResetLastNotifyEvent();

                    state = E_TUTOR_STATE.TUTOR_TOP_VIEW;                    
                }

                break;
            case E_TUTOR_STATE.TUTOR_TOP_VIEW:                

                HandleTopViewTutorial(top_view_tutor);

                // Adds the absolute input-axis values on every call. Only the x sum, compared
                // against 50, ends the step.
                top_view_x_axis += Mathf.Abs(gameLogic.getInputManag().getXAxis());
                top_view_y_axis += Mathf.Abs(gameLogic.getInputManag().getYAxis());
                if (top_view_x_axis > 50.0f) 
                {
                    top_view_tutor.Ctrl(false);

                    ShowPanelNextEx(true, "key_good_continue"); // show panel

                    if (GetNextClick()) // player is ready
                    {                        
                        state = E_TUTOR_STATE.TUTOR_DISABLE_TOP_VIEW;
                        click_tutor.Ctrl(true);
                        SetClickText("key_exit_top_view_mode", "key_touch_and_exit_top_view_mode");
                        // The hand is re-aimed at the Top View button so the next click exits that
                        // mode.
                        AllingClickPanel("Controls/btnTopView");
                        ResetLastNotifyEvent();

                        SetNextClick(false);
                        ShowPanelNextEx(false, "");
                    }
                }

                break;
            case E_TUTOR_STATE.TUTOR_DISABLE_TOP_VIEW:

                HandleClickTutorial(click_tutor);
                if ((lastTutorEvent & (int)E_TUTOR_EVENT.LAST_TOPVIEW_CTRL_CLICK) > 0)
                {
                    click_tutor.Ctrl(false);

                    ShowPanelNextEx(true, "key_time_to_make_a_shot"); // show panel

                    if (GetNextClick()) // player is ready
                    {                        
                        state = E_TUTOR_STATE.TUTOR_SHOT;
                        ResetLastNotifyEvent();

                        SetNextClick(false);
                        ShowPanelNextEx(false, "");                        

                        shot_tutor.Ctrl(true);
                        gameCtrlScript.GuiShotEn(true);

                    }
                }
                
                break;

            /***
             * ---------------------------------------------------
             * Shot/Stop
             * ---------------------------------------------------
             */
            case E_TUTOR_STATE.TUTOR_SHOT:

                HandleShotTutorial(shot_tutor);

                // On the shot event the hint is hidden and the Next label changes to the play-now
                // text for the final panel.
                if ((lastTutorEvent & (int)E_TUTOR_EVENT.LAST_SHOT_CTRL) > 0)
                {
                    shot_tutor.Ctrl(false);
                    state = E_TUTOR_STATE.TUTOR_FINALIZE;
                    label_next_button.text = gameCtrlScript.GetKey("key_play_now"); // play now
                }

                break;                 
            case E_TUTOR_STATE.TUTOR_FINALIZE:

                // Waits for LAST_DISABLE_SHOT, and the state then stays here, showing the
                // completion panel until Next is pressed.
                if ((lastTutorEvent & (int)E_TUTOR_EVENT.LAST_DISABLE_SHOT) > 0)
                {
                    ShowPanelNextEx(true, "key_tutorial_completed"); // show panel

                    if (GetNextClick()) // player is ready
                    {
                        // Records the finished tutorial in the player store before returning to
                        // the menu.
                        gameCtrlScript.GameAchv.PlayerStore.getObject().setHasTutorial(true);                        
                        gameLogic.guiMenu(); // back to main menu
                    }
                }

                break;
        }
    }

    /**
     * Reset Last Event
     * @return void
     */
    private void ResetLastNotifyEvent()
    {
        lastTutorEvent = 0;
    }

    /**
     * Set Click Text
     */
    private void SetClickText(string title, string desc)
    {
        // Slots 1 and 2 are the title and description labels set up in InitTutors.
        UILabel l = click_tutor.objects[1].GetComponent<UILabel>();
        l.text = gameCtrlScript.ParseLocalizedString(title);
        l = click_tutor.objects[2].GetComponent<UILabel>();
        l.text = gameCtrlScript.ParseLocalizedString(desc);
    }

    /**
     * Set Click Text Offset Y 
     */
    private void SetClickTextOffsetY(float val)
    {
        // Changes only the y part of the anchor offset on the click panel. The x offset and the
        // side are left as they are.
        UIAnchor a = click_tutor.panel.GetComponent<UIAnchor>();
        a.relativeOffset.y = val;
    }

    /**
     * Set Click Text Offset X 
     */
    private void SetClickTextOffsetX(float val)
    {
        UIAnchor a = click_tutor.panel.GetComponent<UIAnchor>();
        a.relativeOffset.x = val;
    }

    /**
     * Set Click Text Allignment
     */
    private void SetClickTextAllignment(UIAnchor.Side val)
    {
        UIAnchor a = click_tutor.panel.GetComponent<UIAnchor>();
        a.side = val;
    }

    /**
     * Get Click Displacement
     */
    private float GetDisplacementX(GameObject obj_from, GameObject to)
    {
        GameObject UI = GameObject.Find("UI Root (2D)");
        UIRoot uiroot = UI.GetComponent<UIRoot>();
        float scaleUnity2Unity = (float)Screen.height / (float)uiroot.manualHeight; // compare virtual view port to screen
        
        // A world-space x difference from the hand to the target. For example, a hand at x 1.0 and
        // a button at 1.4 give 0.4.
        float h = to.transform.position.x - obj_from.transform.position.x;
        return h;
    }

    /**
     * Set Click Displacement to handle the hand effect
     * @return void
     */
    private void SetClickDisplacement(float dist)
    {
        click_hand_displacement = dist;        
    }

    /**
     * Restart
     * @return void
     */
    public void Restart()
    {
        // Only the state is reset. The next Handle call, if run_en is set, runs Reset through
        // TUTOR_IDLE.
        state = E_TUTOR_STATE.TUTOR_IDLE;
    }

    /**
     * Get Current Tutorial State
     * @return E_TUTOR_STATE
     */
    public E_TUTOR_STATE GetState()
    {
        return state;
    }

    /**
     * Run Toggle
     * @return void
     */
    public void RunCtrl(bool en)
    {
        // While false, Handle skips all work, including the animations. Reset sets it back to
        // true.
        run_en = en;
    }

    /**
     * Turn on/off tutor show
     */
    public void ShowCtrl(bool en)
    {
        // Hiding saves each hint's and the Next panel's current visibility first, so showing again
        // restores exactly what was visible rather than everything.
        if (en == false)
        {
            top_view_tutor.SaveShowStateAndCtrl(false);
            shot_tutor.SaveShowStateAndCtrl(false);
            spin_tutor.SaveShowStateAndCtrl(false);
            click_tutor.SaveShowStateAndCtrl(false);
            move_tutor.SaveShowStateAndCtrl(false);
            
            next_panel_prev_show_state = NGUITools.GetActive(panel_next);

            NGUITools.SetActive(panel_next, false);
        }
        else
        {
            top_view_tutor.RestoreShowState();
            shot_tutor.RestoreShowState();
            spin_tutor.RestoreShowState();
            click_tutor.RestoreShowState();
            move_tutor.RestoreShowState();

            NGUITools.SetActive(panel_next, next_panel_prev_show_state);
        }
    }
}
