/*
 * Reads player input through InControl action sets and turns it into game actions: movement and
 * aiming in FixedUpdate, and buttons for interaction, pause, menus, melee and debug commands in
 * Update. OnEnable builds three PlayerActions sets (keyboard and mouse, keyboard and mouse plus
 * gamepad, and gamepad only), and CheckControllers picks one for this player from the connected
 * device count, coop mode and whether the attached PlayerCotroller is the second player. Update is
 * a priority chain of early returns, so a press handled higher up stops every later check that
 * frame. FixedUpdate stores a quantized move vector in m_Move, which Update later reads to choose
 * between dash, melee and magic, and most shared state lives on the GameManager.Instance and
 * GUIManager.Instance singletons.
 */
using UnityEngine;
using InControl;
using PixelCrushers.DialogueSystem;

public class InputController : MonoBehaviour
{

    private PlayerCotroller m_Character_now; // A reference to the player controller on the object
    private Transform m_Cam;                  // A reference to the main camera in the scenes transform
    private Vector3 m_CamForward;             // The current forward direction of the camera
    /// <summary>
    /// Written by FixedUpdate with each axis snapped to -1, -0.5, 0, 0.5 or 1; Update reads its
    /// magnitude to choose a dash or a directional melee.
    /// </summary>
    private Vector3 m_Move;
    private Vector3 draw_Move;
    /// <summary>
    /// Taken from player_obj of the PlayerCotroller in Start, so the melee calls in Update rely on
    /// Start having run.
    /// </summary>
    private CharacterMelee characterMelee_now;
    private bool ifTriggerPressedL;
    private bool ifTriggerPressedR;
    /// <summary>
    /// Its local position is set each FixedUpdate to a point 2 units from its parent toward the
    /// mouse.
    /// </summary>
    public GameObject mouseTargetObj;
    /// <summary>
    /// The action set chosen by CheckControllers; every action read in Update and FixedUpdate goes
    /// through it.
    /// </summary>
    private PlayerActions playerInput_player_now;
    PlayerActions playerInput_pc;
    PlayerActions playerInput_pcAndPad;
    PlayerActions playerInput_pad1;
    PlayerActions playerInput_pad2;
    /// <summary>
    /// Set false here and not assigned anywhere else in this class; when true it enables the zoom,
    /// fly, god mode, level, teleport and weapon keys.
    /// </summary>
    private bool CHEAT_BUTTONS = false;
    /// <summary>
    /// Text name of the last binding source type, compared each Update to detect a switch between
    /// keyboard/mouse and gamepad; the starting value matches no type name, so the first Update
    /// always counts as a change.
    /// </summary>
    private string lastInputType = "-1";
    private InputDevice inputDevice;
    /// <summary>
    /// Set to 1 in Start for the second player; otherwise it keeps its inspector value, 0 by
    /// default.
    /// </summary>
    public int playerNum = 0;

    void OnEnable()
    {
        if (this.playerInput_pc != null) { return; } // Built on the first enable only, so re-enabling adds no action sets.
        this.playerInput_pc = new PlayerActions();

        // Keyboard and mouse set: butY and butA each get two alternative bindings.
        this.playerInput_pc.butX.AddDefaultBinding(Mouse.LeftButton);
        this.playerInput_pc.butY.AddDefaultBinding(new[] { Key.Shift });
        this.playerInput_pc.butY.AddDefaultBinding(Mouse.MiddleButton);
        this.playerInput_pc.butB.AddDefaultBinding(Mouse.RightButton);
        this.playerInput_pc.butA.AddDefaultBinding(new[] { Key.Space });
        this.playerInput_pc.butA.AddDefaultBinding(new[] { Key.Pad0 });

        this.playerInput_pc.Pause.AddDefaultBinding(new[] { Key.Escape });
        this.playerInput_pc.Menu.AddDefaultBinding(new[] { Key.Tab });

        this.playerInput_pc.Up.AddDefaultBinding(new[] { Key.W });
        this.playerInput_pc.Up.AddDefaultBinding(new[] { Key.UpArrow });
        this.playerInput_pc.Down.AddDefaultBinding(new[] { Key.S });
        this.playerInput_pc.Down.AddDefaultBinding(new[] { Key.DownArrow });
        this.playerInput_pc.Left.AddDefaultBinding(new[] { Key.A });
        this.playerInput_pc.Left.AddDefaultBinding(new[] { Key.LeftArrow });
        this.playerInput_pc.Right.AddDefaultBinding(new[] { Key.D });
        this.playerInput_pc.Right.AddDefaultBinding(new[] { Key.RightArrow });

        // The four MW actions are bound to the four mouse axis directions.
        this.playerInput_pc.UpMW.AddDefaultBinding(Mouse.PositiveY);
        this.playerInput_pc.DownMW.AddDefaultBinding(Mouse.NegativeY);
        this.playerInput_pc.LeftMW.AddDefaultBinding(Mouse.NegativeX);
        this.playerInput_pc.RightMW.AddDefaultBinding(Mouse.PositiveX);


        // A and D also drive the bumpers, so while the upgrade screen is open these keys both move
        // and send bumper commands in Update.
        this.playerInput_pc.RightBumper.AddDefaultBinding(new[] { Key.D });
        this.playerInput_pc.LeftBumper.AddDefaultBinding(new[] { Key.A });

        // Debug bindings, acted on only when CHEAT_BUTTONS is true; ManyExpa_P is bound to L.
        this.playerInput_pc.FlyMode_O.AddDefaultBinding(new[] { Key.O });
        this.playerInput_pc.ManyExpa_P.AddDefaultBinding(new[] { Key.L });
        this.playerInput_pc.GodMode_G.AddDefaultBinding(new[] { Key.G });
        this.playerInput_pc.GodMode_H.AddDefaultBinding(new[] { Key.H });
        this.playerInput_pc.butZoomZ.AddDefaultBinding(new[] { Key.Z });
        this.playerInput_pc.butZoomX.AddDefaultBinding(new[] { Key.X });
        this.playerInput_pc.butZoomC.AddDefaultBinding(new[] { Key.C });
        this.playerInput_pc.butZoomV.AddDefaultBinding(new[] { Key.V });
        this.playerInput_pc.butZoomB.AddDefaultBinding(new[] { Key.B });

        // Caps at four the bindings a rebind listen may give one action.
        this.playerInput_pc.ListenOptions.MaxAllowedBindings = 4;

        // Combined set: the same keyboard and mouse bindings as above plus gamepad bindings, so
        // either device drives one player.
        this.playerInput_pcAndPad = new PlayerActions();

        this.playerInput_pcAndPad.butX.AddDefaultBinding(Mouse.LeftButton);
        this.playerInput_pcAndPad.butY.AddDefaultBinding(new[] { Key.Shift });
        this.playerInput_pcAndPad.butY.AddDefaultBinding(Mouse.MiddleButton);
        this.playerInput_pcAndPad.butB.AddDefaultBinding(Mouse.RightButton);
        this.playerInput_pcAndPad.butA.AddDefaultBinding(new[] { Key.Space });
        this.playerInput_pcAndPad.butA.AddDefaultBinding(new[] { Key.Pad0 });

        this.playerInput_pcAndPad.Pause.AddDefaultBinding(new[] { Key.Escape });
        this.playerInput_pcAndPad.Menu.AddDefaultBinding(new[] { Key.Tab });

        this.playerInput_pcAndPad.Up.AddDefaultBinding(new[] { Key.W });
        this.playerInput_pcAndPad.Down.AddDefaultBinding(new[] { Key.S });
        this.playerInput_pcAndPad.Left.AddDefaultBinding(new[] { Key.A });
        this.playerInput_pcAndPad.Right.AddDefaultBinding(new[] { Key.D });
        this.playerInput_pcAndPad.Up.AddDefaultBinding(new[] { Key.UpArrow });
        this.playerInput_pcAndPad.Down.AddDefaultBinding(new[] { Key.DownArrow });
        this.playerInput_pcAndPad.Left.AddDefaultBinding(new[] { Key.LeftArrow });
        this.playerInput_pcAndPad.Right.AddDefaultBinding(new[] { Key.RightArrow });

        this.playerInput_pcAndPad.UpMW.AddDefaultBinding(Mouse.PositiveY);
        this.playerInput_pcAndPad.DownMW.AddDefaultBinding(Mouse.NegativeY);
        this.playerInput_pcAndPad.LeftMW.AddDefaultBinding(Mouse.NegativeX);
        this.playerInput_pcAndPad.RightMW.AddDefaultBinding(Mouse.PositiveX);

        this.playerInput_pcAndPad.RightBumper.AddDefaultBinding(new[] { Key.D });
        this.playerInput_pcAndPad.LeftBumper.AddDefaultBinding(new[] { Key.A });
        this.playerInput_pcAndPad.FlyMode_O.AddDefaultBinding(new[] { Key.O });
        this.playerInput_pcAndPad.ManyExpa_P.AddDefaultBinding(new[] { Key.L });
        this.playerInput_pcAndPad.GodMode_G.AddDefaultBinding(new[] { Key.G });
        this.playerInput_pcAndPad.GodMode_H.AddDefaultBinding(new[] { Key.H });
        this.playerInput_pcAndPad.butZoomZ.AddDefaultBinding(new[] { Key.Z });
        this.playerInput_pcAndPad.butZoomX.AddDefaultBinding(new[] { Key.X });
        this.playerInput_pcAndPad.butZoomC.AddDefaultBinding(new[] { Key.C });
        this.playerInput_pcAndPad.butZoomV.AddDefaultBinding(new[] { Key.V });
        this.playerInput_pcAndPad.butZoomB.AddDefaultBinding(new[] { Key.B });

        this.playerInput_pcAndPad.ListenOptions.MaxAllowedBindings = 4;

        // Gamepad face buttons Action1 to Action4 go to butA, butB, butX and butY.
        this.playerInput_pcAndPad.butX.AddDefaultBinding(InputControlType.Action3);
        this.playerInput_pcAndPad.butY.AddDefaultBinding(InputControlType.Action4);
        this.playerInput_pcAndPad.butB.AddDefaultBinding(InputControlType.Action2);
        this.playerInput_pcAndPad.butA.AddDefaultBinding(InputControlType.Action1);

        this.playerInput_pcAndPad.Pause.AddDefaultBinding(InputControlType.Start);
        this.playerInput_pcAndPad.Menu.AddDefaultBinding(InputControlType.Back);
        this.playerInput_pcAndPad.Menu.AddDefaultBinding(InputControlType.Select);

        this.playerInput_pcAndPad.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
        this.playerInput_pcAndPad.Right.AddDefaultBinding(InputControlType.LeftStickRight);
        this.playerInput_pcAndPad.Up.AddDefaultBinding(InputControlType.LeftStickUp);
        this.playerInput_pcAndPad.Down.AddDefaultBinding(InputControlType.LeftStickDown);

        this.playerInput_pcAndPad.RightBumper.AddDefaultBinding(InputControlType.RightBumper);
        this.playerInput_pcAndPad.LeftBumper.AddDefaultBinding(InputControlType.LeftBumper);

        // Gamepad-only set, given to the second player in coop; it has no keyboard, mouse or debug
        // bindings.
        this.playerInput_pad1 = new PlayerActions();

        this.playerInput_pad1.butX.AddDefaultBinding(InputControlType.Action3);
        this.playerInput_pad1.butY.AddDefaultBinding(InputControlType.Action4);
        this.playerInput_pad1.butB.AddDefaultBinding(InputControlType.Action2);
        this.playerInput_pad1.butA.AddDefaultBinding(InputControlType.Action1);

        this.playerInput_pad1.Pause.AddDefaultBinding(InputControlType.Start);
        this.playerInput_pad1.Menu.AddDefaultBinding(InputControlType.Back);
        this.playerInput_pad1.Menu.AddDefaultBinding(InputControlType.Select);

        this.playerInput_pad1.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
        this.playerInput_pad1.Right.AddDefaultBinding(InputControlType.LeftStickRight);
        this.playerInput_pad1.Up.AddDefaultBinding(InputControlType.LeftStickUp);
        this.playerInput_pad1.Down.AddDefaultBinding(InputControlType.LeftStickDown);

        this.playerInput_pad1.RightBumper.AddDefaultBinding(InputControlType.RightBumper);
        this.playerInput_pad1.LeftBumper.AddDefaultBinding(InputControlType.LeftBumper);
    }

    /// <summary>
    /// Runs before Start, so m_Character_now is ready when Start reads player_obj and
    /// ifSecondPlayer.
    /// </summary>
    private void Awake()
    {
        m_Character_now = GetComponent<PlayerCotroller>();
    }
    void Start()
    {
        // get the transform of the main camera
        if (Camera.main != null)
        {
            m_Cam = Camera.main.transform;
        }
        else
        {
            Debug.LogWarning(
                "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.");
            // we use world-relative controls in this case
        }
        characterMelee_now = m_Character_now.player_obj.GetComponent<CharacterMelee>();
        if (m_Character_now.ifSecondPlayer)
        {
            playerNum = 1;
        }

        // Called only after playerNum is set, because the chosen set depends on ifSecondPlayer.
        CheckControllers();
    }


    /// <summary>
    /// Later if blocks override earlier ones, giving: no devices, the first player gets the
    /// combined set and the second player's set is left unchanged; any device outside coop, the
    /// combined set; coop with one device, keyboard-only for the first player and gamepad-only for
    /// the second; coop with two or more, the combined set pinned to device 0 for the first and the
    /// gamepad set pinned to device 1 for the second.
    /// </summary>
    public void CheckControllers()
    {
        if (InputManager.Devices.Count == 0)
        {
            if (!m_Character_now.ifSecondPlayer)
            {
                playerInput_player_now = playerInput_pcAndPad;
            }
        }
        else
        {
            playerInput_player_now = playerInput_pcAndPad;
            if (!m_Character_now.ifSecondPlayer && GameManager.Instance.ifCoopMode && InputManager.Devices.Count == 1)
            {
                playerInput_player_now = playerInput_pc;
            }
            if (m_Character_now.ifSecondPlayer && GameManager.Instance.ifCoopMode && InputManager.Devices.Count == 1)
            {
                playerInput_player_now = playerInput_pad1;
            }

            if (!m_Character_now.ifSecondPlayer && GameManager.Instance.ifCoopMode && InputManager.Devices.Count >= 2)
            {
                // Assigning Device limits the set's gamepad bindings to that one controller, so
                // each coop player reads only its own pad.
                playerInput_pcAndPad.Device = InputManager.Devices[0];
                playerInput_player_now = playerInput_pcAndPad;
            }
            if (m_Character_now.ifSecondPlayer && GameManager.Instance.ifCoopMode && InputManager.Devices.Count >= 2)
            {
                playerInput_pad1.Device = InputManager.Devices[1];
                playerInput_player_now = playerInput_pad1;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Outside coop, ifGamepad follows the most recent input source: mouse, keyboard or none
        // means false, anything else true; it is rewritten only when the type changes.
        if (!GameManager.Instance.ifCoopMode)
        { //On coop mode the gamepad always has priority
            if (
                playerInput_player_now.LastInputType.ToString()
                != lastInputType
            )
            {
                lastInputType = playerInput_player_now.LastInputType.ToString();
                
                if (lastInputType == "MouseBindingSource" || lastInputType == "KeyBindingSource" || lastInputType == "None")
                {
                    GameManager.Instance.ifGamepad = false;
                }
                else
                {
                    GameManager.Instance.ifGamepad = true;
                }
            }
        }
        else
        {
            GameManager.Instance.ifGamepad = true;
        }

        // The mouse cursor is shown only outside gamepad mode, so in coop it is always hidden.
        UnityEngine.Cursor.visible = !GameManager.Instance.ifGamepad;

        // These zoom checks sit before the dead and pause returns, so they respond in those states
        // too.
        if (CHEAT_BUTTONS)
        {
            if (playerInput_player_now.butZoomZ.WasPressed)
            {
                GameManager.Instance.Camera.TestResizeCamera(3);
            }
            if (playerInput_player_now.butZoomX.WasPressed)
            {
                GameManager.Instance.Camera.TestResizeCamera(4);
            }
            if (playerInput_player_now.butZoomC.WasPressed)
            {
                GameManager.Instance.Camera.TestResizeCamera(5);
            }
            if (playerInput_player_now.butZoomV.WasPressed)
            {
                GameManager.Instance.Camera.TestResizeCamera(6);
            }
            if (playerInput_player_now.butZoomB.WasPressed)
            {
                GameManager.Instance.Camera.TestResizeCamera(7);
            }
        }

        if (GameManager.Instance.isDead) { return; } // Doing nothing, player is dead
        if (playerInput_player_now == null)
        {
            return;
        }

        // This reads the GameManager's Player state, not this controller's character; A closes
        // screens only while a popup is open, B closes them either way.
        if (GameManager.Instance.Player.BehaviorState.InDialogueZone)
        {
            if (GUIManager.Instance.popUpScr != null && playerInput_player_now.butA.WasPressed)
            {
                GUIManager.Instance.CloseAll();
            }
            else if (playerInput_player_now.butB.WasPressed)
            {
                GUIManager.Instance.CloseAll();
            }
        }
        // Returning here keeps every later handler from acting in the frame Pause is pressed.
        if (playerInput_player_now.Pause.WasPressed)
        {
            GameManager.Instance.Pause();
            return;
        }
        // Releasing A sends ReleaseIt to an active interactive object; a MirrowUpgrade gets it
        // only if CheckInteractedPlayers returns true for this character, and the method returns
        // whenever an active object exists, sent or not.
        if (playerInput_player_now.butA.WasReleased && !GameManager.Instance.Paused)
        {
            MonoBehaviour playerInteractive = GameManager.Instance.GetInteractiveObject();
            if (playerInteractive != null && playerInteractive.isActiveAndEnabled)
            {
                if(playerInteractive is MirrowUpgrade)
                {
                    if (((MirrowUpgrade)playerInteractive).CheckInteractedPlayers(m_Character_now))
                    {
                        playerInteractive.SendMessage("ReleaseIt");
                    }
                }
                else
                {
                    playerInteractive.SendMessage("ReleaseIt");
                }
                return;
            }
        }
        if (playerInput_player_now.Menu.WasPressed)
        {
            // AddRemoveUpgradeScreen is called only inside a dialogue zone with the screen open,
            // or outside one with it closed; any other case falls through.
            if ((m_Character_now.BehaviorState.InDialogueZone && GUIManager.Instance.upgradeScr != null) ||
                (!m_Character_now.BehaviorState.InDialogueZone && GUIManager.Instance.upgradeScr == null))
            {
                GUIManager.Instance.AddRemoveUpgradeScreen();
                return;
            }
        }
        // While the upgrade screen is open, bumper presses are forwarded to it as command strings.
        if (GUIManager.Instance.upgradeScr != null)
        {
            if (playerInput_player_now.RightBumper.WasPressed)
            {
                GUIManager.Instance.SendUpgradeScrCommands("RightBumper");
            }
            if (playerInput_player_now.LeftBumper.WasPressed)
            {
                GUIManager.Instance.SendUpgradeScrCommands("LeftBumper");
            }
        }

        if (m_Character_now.BehaviorState.InDialogueZone)
        {
            return; // Do not read from alpha buttons
        }
        // When IfRealWorld is set, A only sends DoIt to the current interactive object and nothing
        // below runs.
        if (GameManager.Instance.IfRealWorld)
        {
            
            if (playerInput_player_now.butA.WasPressed && !GameManager.Instance.Player.BehaviorState.InDialogueZone)
            {
                MonoBehaviour playerInteractive = GameManager.Instance.GetInteractiveObject();
                if (playerInteractive != null)
                {
                    playerInteractive.SendMessage("DoIt");
                }
            }
            return; // Do nothing respect the inputs the final boss scene
        }
        // Combat input stops here, while the Pause and Menu checks above still run during pause.
        if (GameManager.Instance.Paused)
        {
            return;
        }
        if (CHEAT_BUTTONS)
        {
            if (playerInput_player_now.FlyMode_O.WasPressed)
            {
                GameManager.Instance.DoFlyMode();
                return;
            }
            if (playerInput_player_now.GodMode_G.WasPressed)
            {
                GameManager.Instance.Player._HealthPlayer.AddGodMode();
            }
            if (playerInput_player_now.GodMode_H.WasPressed)
            {
                GameManager.Instance.AddGodWeaponMode();
            }
            if (playerInput_player_now.butZoomZ.WasPressed)
            {
                GameManager.Instance.Camera.TestResizeCamera(3);
            }
            if (playerInput_player_now.butZoomX.WasPressed)
            {
                GameManager.Instance.Camera.TestResizeCamera(4);
            }
            if (playerInput_player_now.butZoomC.WasPressed)
            {
                GameManager.Instance.Camera.TestResizeCamera(5);
            }
            if (playerInput_player_now.butZoomV.WasPressed)
            {
                GameManager.Instance.Camera.TestResizeCamera(6);
            }
            if (playerInput_player_now.butZoomB.WasPressed)
            {
                GameManager.Instance.Camera.TestResizeCamera(7);
            }
            if (playerInput_player_now.ManyExpa_P.WasPressed)
            {
                // All three levels rise by one and are capped at totalLevels - 2, tested on
                // levelOf_Attack1 alone; with totalLevels 6 and levels at 3, one press gives 4,
                // which meets the cap, so all stay 4.
                GameManager.Instance.levelOf_Attack1 += 1;
                GameManager.Instance.levelOf_Attack2 += 1;
                GameManager.Instance.levelOf_Attack3 += 1;
                if (GameManager.Instance.levelOf_Attack1 >= GameManager.Instance.totalLevels - 2)
                { 
                    GameManager.Instance.levelOf_Attack1 = GameManager.Instance.totalLevels - 2;
                    GameManager.Instance.levelOf_Attack2 = GameManager.Instance.totalLevels - 2;
                    GameManager.Instance.levelOf_Attack3 = GameManager.Instance.totalLevels - 2;
                }
                GameManager.Instance.CheckComboLevels();
                return;
            }
            if (GameManager.Instance.ifFlyMode)
            {
                return; // Do nothing more
            }
        }


        // One action per press, in order: interact with the current object; else at comboNum 2 a
        // directional melee if pushed or a magic cast matching combosRuleNow and its GameManager
        // flag; else a dash if pushed. m_Move comes from the latest FixedUpdate.
        if (playerInput_player_now.butA.WasPressed)
        {
            MonoBehaviour playerInteractive = GameManager.Instance.GetInteractiveObject();
            if (playerInteractive != null)
            {
                // A MirrowUpgrade not in use is claimed by this character before DoIt is sent; one
                // already in use keeps its player.
                if (playerInteractive is MirrowUpgrade && !((MirrowUpgrade)playerInteractive).GetInUse())
                {
                    ((MirrowUpgrade)playerInteractive).SetInteractedPlayer(m_Character_now);
                }
                playerInteractive.SendMessage("DoIt");
                return;
            }
            else if (characterMelee_now.comboNum == 2) // Melee
            {
                // Needs more than a half push on one axis: (0.5, 0) has magnitude 0.5 and fails,
                // (0.5, 0.5) has about 0.71 and passes.
                if (m_Move.magnitude > 0.5f)
                {
                    characterMelee_now.Melee(3);
                }
                else if (m_Character_now._melee.combosRuleNow == "XX" && GameManager.Instance.XXA)
                {
                    characterMelee_now.CastMagic(1);
                }
                else if (m_Character_now._melee.combosRuleNow == "BB" && GameManager.Instance.BBA)
                {
                    characterMelee_now.CastMagic(2);
                }
            }
            else if (m_Move.magnitude > 0.5f)
            {
                m_Character_now.Dash(m_Move);
            }
        }
        
        // Melee commands:
        if (m_Character_now.BehaviorState.IsGettingDemage || m_Character_now.BehaviorState.IsShocked)
        {
            if (GUIManager.Instance.popUpScr != null && playerInput_player_now.butA.WasPressed)
            {
                GUIManager.Instance.CloseAll();
            }
            else if (playerInput_player_now.butB.WasPressed)
            {
                GUIManager.Instance.CloseAll();
            }
            m_Character_now.BehaviorState.PreparingHardAttack = false;
            return;
        }
        else
        {
            // X needs weaponsToUse of at least 1 and B at least 2; Y has no weapon check.
            if (playerInput_player_now.butX.WasPressed && GameManager.Instance.weaponsToUse > 0)
            {
                characterMelee_now.Melee(0);
            }
            if (playerInput_player_now.butY.WasPressed)
            {
                characterMelee_now.Melee(1);
            }
            if (playerInput_player_now.butB.WasPressed && GameManager.Instance.weaponsToUse > 1)
            {
                characterMelee_now.Melee(2);
            }
        }
        // Raw Unity key checks bypass the action sets, so they work whichever set is active.
        if (CHEAT_BUTTONS)
        {
            if (Input.GetKeyDown("="))
            {
                GameManager.Instance.ToLevelOne();
            }
            // Keys 1 to 6 map to DebugTeleportTo indices 0 to 5.
            if (Input.GetKeyDown("1")) { GameManager.Instance.DebugTeleportTo(0); }
            if (Input.GetKeyDown("2")) { GameManager.Instance.DebugTeleportTo(1); }
            if (Input.GetKeyDown("3")) { GameManager.Instance.DebugTeleportTo(2); }
            if (Input.GetKeyDown("4")) { GameManager.Instance.DebugTeleportTo(3); }
            if (Input.GetKeyDown("5")) { GameManager.Instance.DebugTeleportTo(4); }
            if (Input.GetKeyDown("6")) { GameManager.Instance.DebugTeleportTo(5); }
            if (Input.GetKeyDown("0"))
            {
                // Sets the Dialogue item count and weaponsToUse to 2 together, then calls
                // CheckOpenWeapons on the health bar; weaponsToUse 2 passes both melee weapon
                // checks above.
                DialogueLua.SetItemField("item_weapon", "count", 2);
                GameManager.Instance.weaponsToUse = 2;
                GUIManager.Instance.giu_HP.GetComponent<HealthBar>().CheckOpenWeapons();
            }
        }
    }

    /// <summary>
    /// Runs on the physics step: reads the axes, sets aim vectors, then snaps movement and hands it
    /// to the character.
    /// </summary>
    private void FixedUpdate()
    {
        // read inputs
        float h = 0f;
        float v = 0f;

        // With no action set chosen, h and v stay 0, so the character gets a zero move.
        if (playerInput_player_now != null) { h = playerInput_player_now.Move.X; v = playerInput_player_now.Move.Y; }

        // MOVE CURSOR

        Vector3 cursorDirection = Camera.main.ScreenToWorldPoint(Input.mousePosition) - m_Character_now.transform.position;
        // The offset is flattened and each axis clamped to ±3 before normalizing, which can bend
        // the direction: (6, 0, 1) becomes (3, 0, 1), about (0.95, 0, 0.32); a zero offset
        // normalizes to zero and puts the marker at its parent.
        cursorDirection.y = 0f;
        cursorDirection.x = Mathf.Clamp(cursorDirection.x, -3f, 3f);
        cursorDirection.z = Mathf.Clamp(cursorDirection.z, -3f, 3f);
        mouseTargetObj.transform.localPosition = cursorDirection.normalized * 2;
     
        Vector3 mouseAim = cursorDirection.normalized;
        if (!m_Character_now.ifSecondPlayer)
        {
            // The first player aims with the mouse when the active device is named "None" or the
            // stick is centered, otherwise with the raw unsnapped axes; the second player always
            // aims with its axes.
            if (InControl.InputManager.ActiveDevice.Name == "None" || (v == 0 && h == 0))
            {
                GameManager.Instance.FreeTargetVector = mouseAim.z * Vector3.forward + mouseAim.x * Vector3.right;
            }
            else
            {
                GameManager.Instance.FreeTargetVector = v * Vector3.forward + h * Vector3.right;
            }
        }
        else
        {
            GameManager.Instance.FreeTargetVector_2 = v * Vector3.forward + h * Vector3.right;
        }
        

        // Each axis snaps to five steps at the ±0.25 and ±0.75 thresholds; 0.6 becomes 0.5 and
        // -0.8 becomes -1.
        if (v > 0.75f) { v = 1; }
        else if (v > 0.25f) { v = 0.5f; }
        else if (v > -0.25f) { v = 0; }
        else if (v > -0.75f) { v = -0.5f; }
        else { v = -1; }

        if (h > 0.75f) { h = 1; }
        else if (h > 0.25f) { h = 0.5f; }
        else if (h > -0.25f) { h = 0; }
        else if (h > -0.75f) { h = -0.5f; }
        else { h = -1; }

        // calculate move direction to pass to character
        m_Move = v * Vector3.forward + h * Vector3.right;
        
        // Fly mode moves PlayerFly directly, 8 units per second on a full axis, and skips the
        // character.
        if (GameManager.Instance.ifFlyMode)
        {
            GameManager.Instance.PlayerFly.transform.position += m_Move * 8 * Time.deltaTime;
            return;
        }
        // The target cursor gets the normalized move unless the character is both waiting for the
        // next attack and mid melee attack.
        if (!m_Character_now.BehaviorState.isWaitingForNextAttack || !m_Character_now.BehaviorState.MeleeAttacking)
        {
            GameManager.Instance.MoveTargetCursor(m_Move.normalized, m_Character_now.ifSecondPlayer);
        }


        // pass all parameters to the character control script
        m_Character_now.Move(m_Move);
    }
}
