/*
 * Drives the player's car by setting motor torque, brake torque and steer angle on the two front
 * wheel colliders, taking input from tilt, joystick, screen-half touch or keyboard axes, and
 * picking gears from wheel RPM. NavigateTowardsWaypoint advances waypoint counters along the
 * CountDown waypoints, a trigger named "valod" turns them into counted laps and lap times, and
 * GetPlayerPosition ranks the player against three OponentScript cars. Awake must copy the parts
 * from CarProps before Start finds the HUD objects. In game mode 3, weapon ammo, shield, hit and
 * explosion coroutines share the isShield, isExplosion and isSpeedToZero flags.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PlayerScript : MonoBehaviour
{
    private WheelCollider FrontLeftWheel;
    private WheelCollider FrontRightWheel;
    private WheelCollider BackLeftWheel;
    private WheelCollider BackRightWheel;
    /// <summary>
    /// Indexed by CurrentGear; EngineRPM and motor torque both use the ratio of the current gear.
    /// </summary>
    private float[] GearRatio;
    private int CurrentGear;
    private float EngineTorque = 600f;
    private float MaxEngineRPM = 3000f;
    private float MinEngineRPM = 1000f;
    private int maxSpeed;
    private GameObject gun;
    private int shieldN;
    private int rocketN;
    private int grenadeN;
    /// <summary>
    /// The projectile weapon starts with one shot, while shields, rockets and grenades start at
    /// zero until AddBullet adds to them.
    /// </summary>
    private int projectileN = 1;
    private AudioClip startEngine;
    private AudioClip engine;
    private AudioClip carCrash;
    private AudioClip carHit;
    private GameObject korpus;
    private Transform centerOfMass;
    private int fSpeed;
    [NonSerialized]
    public static float startTime;
    private float EngineRPM;
    private object inicio;
    private int laps;
    private GameObject carText;
    private float gas;
    private GameObject waypointContainer;
    private Transform[] waypoints;
    private int waypointsLength;
    /// <summary>
    /// Index into waypoints that wraps to 0 after the last one; localCurrentWaypoint below never
    /// wraps and counts every waypoint passed, which is what GetPlayerPosition compares within a
    /// lap.
    /// </summary>
    private int currentWaypoint;
    private int localCurrentWaypoint;
    private int currentLap = 1;
    /// <summary>
    /// Raised by NavigateTowardsWaypoint each time currentWaypoint wraps; currentLap only catches
    /// up to it when the car enters the "valod" trigger, so a lap counts only after the whole
    /// waypoint loop has been driven.
    /// </summary>
    private int currentWaypointLap = 1;
    private int lastLap = 1;
    private GUIText currentLap_GUI;
    private GameObject computerCar1;
    private GameObject computerCar2;
    private GameObject computerCar3;
    private OponentScript s_computerCar1;
    private OponentScript s_computerCar2;
    private OponentScript s_computerCar3;
    /// <summary>
    /// Last published ranks (1 to 4), kept so the next ranking can tell each ShowPositions entry
    /// how far it moved.
    /// </summary>
    private int playerPosition = 4;
    private int computer1Position = 1;
    private int computer2Position = 2;
    private int computer3Position = 3;
    private bool hasWheelContact = true;
    /// <summary>
    /// Multiplier on motor torque: 1 drives forward, -1 drives backward or brakes, depending on
    /// speed (see Update).
    /// </summary>
    private int reverse = 1;
    private GUIText log;
    private GUIText timeTxt;
    private GUIText lastLapTimeTxt;
    private GUITexture reverseButton;
    private GUITexture pauseButton;
    private float savedTimeScale;
    private ShowPositions oponent1Position;
    private ShowPositions oponent2Position;
    private ShowPositions oponent3Position;
    private ShowPositions oponent4Position;
    private bool isSlowDown;
    private bt shield;
    private bool isShield;
    private float lastLapTime;
    private int index;
    private Color initialColor;
    /// <summary>
    /// Hit counter for GetHitted; it resets when more than 3 seconds pass between hits, and five
    /// counted hits trigger an explosion.
    /// </summary>
    private int hitsToExplosion;
    private float hitTime;
    private GUIText bullets;
    /// <summary>
    /// Time of the last BrakeToZero that took effect; it limits that call to once every 10 seconds.
    /// </summary>
    private float stTime = Time.time;
    /// <summary>
    /// Time of the last full reranking of the computer cars in GetPlayerPosition; it spaces those
    /// updates more than 4 seconds apart.
    /// </summary>
    private float psTime;
    private float clTime;
    private bool isSpeedToZero;
    private bool isiPhone = true;
    /// <summary>
    /// 0 means the front-left wheel touched ground on the last check; otherwise it holds the time
    /// the car was first seen in the air.
    /// </summary>
    private float wheelLastHitTime;
    private GUITexture joyGrenade;
    private GUITexture joyShield;
    private GUITexture joyMisil;
    private GUITexture joyMetra;
    private GameObject character;
    private GUITexture V_grenade;
    private GUITexture V_misil;
    private GUITexture V_metra;
    private GUITexture V_shield;
    private GUIText currentPos;
    /// <summary>
    /// Stays 0 until the first Update after CountDown.finish; input handlers wait 5 seconds past
    /// this time before leaving the scene.
    /// </summary>
    private float finishTime;
    /// <summary>
    /// Steering value from CarTouchControl, clamped to -1..1 and used as the raw steer angle in
    /// touch mode.
    /// </summary>
    private float touchSteer;
    private GameObject shadow;
    private Transform _transform;
    private GameObject hud;
    private string carName;
    private GameObject pulimot;
    private GameObject cratesContainer;
    private bool isExplosion;
    private GameObject colider;
    private GameObject[] _colliders;
    private bool isNitro;
    /// <summary>
    /// Every steer angle set in Update is multiplied by this after the input is read, so a raw
    /// input of 1 becomes 10 degrees.
    /// </summary>
    private float steerFactor = 10f;
    /// <summary>
    /// Shared by the finish animations and the reverse animation, so each clip is started once
    /// rather than every frame.
    /// </summary>
    private bool animPlayed;
    
    /// <summary>
    /// Copies wheels, gearing, sounds and body parts from the CarProps component on the same
    /// object, so one script serves every car model; Unity runs Awake before Start, which needs
    /// centerOfMass, gun and the wheels set here.
    /// </summary>
    public virtual void Awake()
    {
        CarProps carProps = (CarProps)GetComponent(typeof(CarProps));
        FrontLeftWheel = carProps.FrontLeftWheel;
        FrontRightWheel = carProps.FrontRightWheel;
        BackLeftWheel = carProps.BackLeftWheel;
        BackRightWheel = carProps.BackRightWheel;
        GearRatio = carProps.GearRatio;
        EngineTorque = carProps.EngineTorque;
        MaxEngineRPM = carProps.MaxEngineRPM;
        MinEngineRPM = carProps.MinEngineRPM;
        maxSpeed = carProps.maxSpeed;
        gun = carProps.gun;
        startEngine = carProps.startEngine;
        engine = carProps.engine;
        carCrash = carProps.carCrash;
        carHit = carProps.carHit;
        korpus = carProps.korpus;
        centerOfMass = carProps.centerOfMass;
        character = carProps.character;
        shadow = carProps.shadow;
        colider = carProps.colider;
        carName = carProps.carName;
        useGUILayout = false;
        _transform = transform;
    }

    /// <summary>
    /// Looks up the waypoints, HUD texts and buttons, and the three computer cars by name and tag.
    /// In game mode 3 it spawns the "Pulimot" weapon object at the gun, hands it this car's
    /// colliders, and loads the crates prefab named after the current level. Then it schedules
    /// GetPlayerPosition every second after a 5-second delay, starts the engine sound and locks the
    /// front wheels.
    /// </summary>
    public virtual void Start()
    {
        GetWaypoints();
        hud = GameObject.FindWithTag("HUD");
        if (GlobalVars.gameMode == 3)
        {
            pulimot = (GameObject)Instantiate(Resources.Load("Pulimot"), gun.transform.position, Quaternion.identity);
            pulimot.transform.parent = _transform;
            // The weapon object gets this car's colliders, which GetColliders takes from the
            // colider object's children.
            pulimot.SendMessage("SetColliders", GetColliders());
            cratesContainer = (GameObject)Instantiate(Resources.Load("Crates/" + Application.loadedLevelName + "_Crates"), Vector3.zero, Quaternion.identity);
        }
        rigidbody.centerOfMass = centerOfMass.localPosition;
        inicio = Time.time;
        currentLap_GUI = (GUIText)GameObject.Find("CurrentLap").GetComponent(typeof(GUIText));
        currentLap_GUI.text = "1/" + GlobalVars.totalLaps;
        // Only the first three cars with the ComputerCar tag are used; fewer than three makes
        // these index reads throw.
        GameObject[] gameObjectArray = GameObject.FindGameObjectsWithTag("ComputerCar");
        computerCar1 = gameObjectArray[0];
        computerCar2 = gameObjectArray[1];
        computerCar3 = gameObjectArray[2];
        s_computerCar1 = computerCar1.GetComponent("OponentScript") as OponentScript;
        s_computerCar2 = computerCar2.GetComponent("OponentScript") as OponentScript;
        s_computerCar3 = computerCar3.GetComponent("OponentScript") as OponentScript;
        // reverseButton exists only for tilt (0) and touch (2) control; CarTouchControl and
        // PlayerMouseControl rely on that.
        if (GlobalVars.accelerometer == 0 || GlobalVars.accelerometer == 2)
        {
            reverseButton = (GUITexture)GameObject.Find("DownControl").GetComponent(typeof(GUITexture));
        }

        // The weapon buttons are looked up only in game mode 3, and every later HitTest on them is
        // guarded by the same mode check.
        if (GlobalVars.gameMode == 3)
        {
            joyShield = (GUITexture)GameObject.Find("JoyShield").GetComponent(typeof(GUITexture));
            joyMetra = (GUITexture)GameObject.Find("JoyMetra").GetComponent(typeof(GUITexture));
            joyGrenade = (GUITexture)GameObject.Find("JoyGrenade").GetComponent(typeof(GUITexture));
            joyMisil = (GUITexture)GameObject.Find("JoyMisil").GetComponent(typeof(GUITexture));
        }
        pauseButton = (GUITexture)GameObject.Find("PauseButton").GetComponent(typeof(GUITexture));
        timeTxt = (GUIText)GameObject.Find("TimeCount").GetComponent(typeof(GUIText));
        lastLapTimeTxt = (GUIText)GameObject.Find("LastLapTimeCount").GetComponent(typeof(GUIText));
        currentPos = (GUIText)GameObject.Find("CurrentPos").GetComponent(typeof(GUIText));
        oponent1Position = (ShowPositions)GameObject.Find("Oponent1").GetComponent(typeof(ShowPositions));
        oponent2Position = (ShowPositions)GameObject.Find("Oponent2").GetComponent(typeof(ShowPositions));
        oponent3Position = (ShowPositions)GameObject.Find("Oponent3").GetComponent(typeof(ShowPositions));
        oponent4Position = (ShowPositions)GameObject.Find("Oponent4").GetComponent(typeof(ShowPositions));
        bullets = (GUIText)GameObject.Find("Bullets").GetComponent(typeof(GUIText));
        // Positions are first ranked 5 seconds in and then every second; the CancelInvoke in
        // Update stops this once the race finishes.
        InvokeRepeating("GetPlayerPosition", 5f, 1f);
        audio.enabled = true;
        audio.loop = true;
        audio.PlayOneShot(startEngine);
        // The car is held until the countdown starts; before then Update replaces this with a
        // brake torque of 200 every frame.
        FrontLeftWheel.brakeTorque = System.Single.PositiveInfinity;
        FrontRightWheel.brakeTorque = System.Single.PositiveInfinity;
        if (korpus != null)
        {
            initialColor = korpus.renderer.materials[0].color;
        }
        hitTime = Time.time;
    }

    /// <summary>
    /// Runs input first, then one of three states. After the finish it brakes, stops the engine
    /// sound and plays the end animation once. During the race it updates drag, gear, sound and
    /// wheel forces from the chosen input. Before the start it holds the front brakes.
    /// </summary>
    public virtual void Update()
    {
        PlayerMouseControl();
        if (GlobalVars.gameMode == 3 && GlobalVars.accelerometer == 1 && isiPhone)
        {
            PlayerTouchControl();
        }
        // Touch steering only feeds touchSteer, and only while the race is not over.
        if (GlobalVars.accelerometer == 2 && !CountDown.finish)
        {
            CarTouchControl();
        }
        if (CountDown.finish)
        {
            FrontLeftWheel.brakeTorque = 200;
            FrontRightWheel.brakeTorque = 200;
            FrontLeftWheel.motorTorque = 0;
            FrontRightWheel.motorTorque = 0;
            audio.Stop();
            // Finishing first or second plays "happy", third or fourth plays "sad"; animPlayed
            // keeps the crossfade from restarting every frame.
            if (GlobalVars.playerPosition < 3 && character != null && !animPlayed)
            {
                character.animation["happy"].speed = 1f;
                character.animation.CrossFade("happy");
                animPlayed = true;

            }
            else if (GlobalVars.playerPosition >= 3 && character != null && !animPlayed)
            {
                character.animation["sad"].speed = 1f;
                character.animation.CrossFade("sad");
                animPlayed = true;
            }
            if (finishTime == 0)
            {
                finishTime = Time.time;
            }
        }
        else if (CountDown.start)
        {
            // The reverse clip plays forward once when reverse becomes -1; while reverse is 1 it
            // is played backward each frame and animPlayed is cleared, so the next reverse plays
            // it forward again.
            if (!animPlayed && reverse == -1 && character != null)
            {
                character.animation["reverse"].speed = 1f;
                character.animation.CrossFade("reverse");
                animPlayed = true;
            }
            if (reverse == 1 && character != null)
            {
                character.animation["reverse"].speed = -1;
                character.animation.CrossFade("reverse");
                animPlayed = false;
            }
            if (timeTxt != null)
            {
                timeTxt.text = FormatTime(Time.time - GlobalVars.startTime);
            }
            // Drag grows with speed relative to maxSpeed, e.g. speed 20 with maxSpeed 100 gives
            // drag 0.2, so top speed is reached gradually.
            rigidbody.drag = rigidbody.velocity.magnitude / maxSpeed;
            // Engine RPM is the mean front wheel RPM times the current gear ratio; ShiftGears
            // reads it straight away.
            EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2 * GearRatio[CurrentGear];
            ShiftGears();
            // Speed scaled by 3.6 and rounded; this is the value compared with maxSpeed to cut
            // motor torque and shown through GlobalVars.
            fSpeed = (int)Mathf.Round(rigidbody.velocity.magnitude * 3.600f);
            GlobalVars.fSpeed = fSpeed;
            // Volume rises with speed from a base of 0.2 and is scaled by the effects setting;
            // pitch is 1 plus the RPM share of MaxEngineRPM, capped at 2, e.g. 1500 of 3000 gives
            // 1.5.
            audio.volume = (0.2f + rigidbody.velocity.magnitude * 3.600f / 150) * GlobalVars.effectsVolume;
            audio.pitch = Mathf.Abs(EngineRPM / MaxEngineRPM) + 1f;
            if (audio.pitch > 2f)
            {
                audio.pitch = 2f;
            }
            // While a hit or explosion is active, the front wheels get a fixed small brake and a
            // fixed steer angle of 20, and motor torque is left as it was. Invoke is queued again
            // every frame while the flag stays set, so the earliest call clears it about two
            // seconds after it was set.
            if (isSpeedToZero)
            {
                WheelFrictionCurve fLfriction = FrontLeftWheel.sidewaysFriction;
                fLfriction.stiffness = 1f;
                FrontLeftWheel.sidewaysFriction = fLfriction;
                FrontLeftWheel.brakeTorque = 5;
                FrontRightWheel.brakeTorque = 5;
                FrontLeftWheel.steerAngle = 20;
                FrontRightWheel.steerAngle = 20;
                Invoke("SetSpeedToNormal", 2f);
            }
            else
            {
                WheelFrictionCurve fLfriction = FrontLeftWheel.sidewaysFriction;
                fLfriction.stiffness = 0.022f;
                FrontLeftWheel.sidewaysFriction = fLfriction;
                WheelFrictionCurve fRfriction = FrontRightWheel.sidewaysFriction;
                fRfriction.stiffness = 0.022f;
                FrontRightWheel.sidewaysFriction = fRfriction;
                // With reverse held, the car first brakes fully while it moves faster than 5;
                // below that the brake is released, so the negative torque below drives it
                // backward.
                if (rigidbody.velocity.magnitude > 5 && reverse == -1)
                {
                    FrontLeftWheel.brakeTorque = System.Single.PositiveInfinity;
                    FrontRightWheel.brakeTorque = System.Single.PositiveInfinity;
                }
                else
                {
                    FrontLeftWheel.brakeTorque = 0;
                    FrontRightWheel.brakeTorque = 0;
                }
                if (isiPhone == true)
                {
                    if (GlobalVars.accelerometer == 0)
                    {
                        // Motor torque is only written below maxSpeed; above it the wheels keep
                        // the last value set.
                        if (fSpeed < maxSpeed)
                        {
                            FrontLeftWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * reverse;
                            FrontRightWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * reverse;
                        }
                        // Tilt mode steers with the device's sideways acceleration, later scaled
                        // by steerFactor.
                        FrontLeftWheel.steerAngle = Input.acceleration.x;
                        FrontRightWheel.steerAngle = Input.acceleration.x;
                    }
                    else if (GlobalVars.accelerometer == 1)
                    {
                        JoystickBase joy = JoystickBase.GetInstance("joystick");
                        if (joy != null)
                        {
                            // Joystick X is damped to 0.4 and Y amplified to 1.2, so full sideways
                            // deflection gives a raw steer of 0.4, which becomes 4 degrees after
                            // steerFactor.
                            Vector2 dir = new Vector2(joy.AxisX * 0.4f, joy.AxisY * 1.2f);
                            if (fSpeed < maxSpeed)
                            {
                                FrontLeftWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * dir.y;
                                FrontRightWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * dir.y;
                            }
                            // A joystick pulled down past -0.1 sets reverse and lights the second
                            // body material; anything else restores forward and a dim emission.
                            if (dir.y < -0.1f)
                            {
                                korpus.renderer.materials[1].SetColor("_Emission", Color.white);
                                reverse = -1;
                            }
                            else
                            {
                                korpus.renderer.materials[1].SetColor("_Emission", new Color(0.2f, 0.2f, 0.2f));
                                reverse = 1;
                            }
                            FrontLeftWheel.steerAngle = dir.x;
                            FrontRightWheel.steerAngle = dir.x;
                        }
                    }
                    else
                    {
                        // Touch mode: torque always follows reverse, and steering comes from the
                        // touchSteer value that CarTouchControl builds up.
                        if (fSpeed < maxSpeed)
                        {
                            FrontLeftWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * reverse;
                            FrontRightWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * reverse;
                        }
                        FrontLeftWheel.steerAngle = touchSteer;
                        FrontRightWheel.steerAngle = touchSteer;
                    }
                }
                else
                {
                    // Keyboard axes drive the car directly, and torque is not updated while a
                    // SlowDown coroutine runs.
                    if (fSpeed < maxSpeed && !isSlowDown)
                    {
                        FrontLeftWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * Input.GetAxis("Vertical");
                        FrontRightWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * Input.GetAxis("Vertical");
                    }
                    FrontLeftWheel.steerAngle = Input.GetAxis("Horizontal");
                    FrontRightWheel.steerAngle = Input.GetAxis("Horizontal");
                }
            }
            // Checked before the steerFactor scaling below, so it compares the raw steer value; a
            // hard turn under speed 50 bleeds torque and brakes by the current speed.
            if (Mathf.Abs(FrontLeftWheel.steerAngle) > 20 && fSpeed < 50)
            {
                FrontLeftWheel.motorTorque = FrontLeftWheel.motorTorque - (Time.deltaTime * 5);
                FrontRightWheel.motorTorque = FrontRightWheel.motorTorque - (Time.deltaTime * 5);
                FrontLeftWheel.brakeTorque = fSpeed;
                FrontRightWheel.brakeTorque = fSpeed;
            }
            FrontLeftWheel.steerAngle = FrontLeftWheel.steerAngle * steerFactor;
            FrontRightWheel.steerAngle = FrontRightWheel.steerAngle * steerFactor;
            // Per-frame race bookkeeping: advance waypoints, handle airtime and the shadow, and
            // respawn after a fall.
            NavigateTowardsWaypoint();
            GetWheelGroundHit();
            PlayerReset();
        }
        else
        {
            FrontLeftWheel.brakeTorque = 200;
            FrontRightWheel.brakeTorque = 200;
        }
        if (CountDown.finish)
        {
            // Stops the repeated GetPlayerPosition and any pending SetSpeedToNormal once the race
            // is over.
            CancelInvoke();
        }
        if (Input.GetKey("x"))
        {
            // Keyboard nitro; StartNitro ignores repeats while a boost is running and when no
            // forward torque is applied.
            StartCoroutine_Auto(StartNitro());
        }
    }

    /// <summary>
    /// Changes gear only at the RPM limits. Past MaxEngineRPM it picks the lowest gear whose ratio
    /// keeps front-left wheel RPM below the maximum; at or under MinEngineRPM it picks the highest
    /// gear that keeps it above the minimum. For example, ratios {4, 2, 1}, maximum 3000, wheel RPM
    /// 1000 in gear 0 gives EngineRPM 4000: gear 0 fails (4000) and gear 1 passes (2000). If no
    /// gear fits, CurrentGear stays the same.
    /// </summary>
    public virtual void ShiftGears()
    {
        int AppropriateGear;
        if (EngineRPM >= MaxEngineRPM)
        {
            AppropriateGear = CurrentGear;
            for (int i = 0; i < GearRatio.Length; i++)
            {
                if (FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM)
                {
                    AppropriateGear = i;
                    break;
                }
            }
            CurrentGear = AppropriateGear;
        }
        if (EngineRPM <= MinEngineRPM)
        {
            AppropriateGear = CurrentGear;
            for (int j = GearRatio.Length - 1; j >= 0; j--)
            {
                if (FrontLeftWheel.rpm * GearRatio[j] > MinEngineRPM)
                {
                    AppropriateGear = j;
                    break;
                }
            }
            CurrentGear = AppropriateGear;
        }
    }

    /// <summary>
    /// Shares the waypoint array that CountDown built, so the player and the rankings use the same
    /// indices.
    /// </summary>
    public virtual void GetWaypoints()
    {
        waypoints = CountDown.waypointsBuiltin;
        waypointsLength = CountDown.waypointsLength;
    }

    /// <summary>
    /// Aims at a point halfway in X between the car and the current waypoint, at the car's height
    /// and the waypoint's Z, in the car's local space. Within 20 units (squared distance under 400)
    /// the waypoint counts as reached: both counters advance, passing the last index wraps to 0 and
    /// raises currentWaypointLap, and the weapon object is told the new index in mode 3.
    /// </summary>
    public virtual void NavigateTowardsWaypoint()
    {
        Vector3 relativeWaypointPosition = _transform.InverseTransformPoint(new Vector3((waypoints[currentWaypoint].position.x + _transform.position.x) / 2, _transform.position.y, waypoints[currentWaypoint].position.z));
        if (relativeWaypointPosition.sqrMagnitude < 20 * 20)
        {
            currentWaypoint++;
            localCurrentWaypoint++;
            if (currentWaypoint >= waypointsLength)
            {
                currentWaypoint = 0;
                currentWaypointLap++;
            }
            if (GlobalVars.gameMode == 3 && pulimot != null)
            {
                pulimot.SendMessage("SetWaypoint", currentWaypoint);
            }
        }
        // Wrong way means the car's forward direction points away from the current waypoint
        // (negative dot product); the result goes to GlobalVars for display.
        Vector3 forw = _transform.TransformDirection(Vector3.forward);
        Vector3 targetDelta = waypoints[currentWaypoint].position - _transform.position;
        if (Vector3.Dot(forw, targetDelta) < 0)//wrong way
        {
            GlobalVars.wrongWay = true;
        }
        else
        {
            GlobalVars.wrongWay = false;
        }
    }

    /// <summary>
    /// Ranks the four cars by starting the computers at 1, 2 and 3 and the player at 4, then
    /// swapping one step for each computer the player is ahead of. For example, ahead of cars 1 and
    /// 2 only, the player ends at 2, car 1 at 2 and car 2 at 3. Every call publishes the player's
    /// rank, and more than 4 seconds apart it also ranks the computers against each other and
    /// reports movement to the ShowPositions entries.
    /// </summary>
    public virtual void GetPlayerPosition()
    {
        float distToSelf = default(float);
        float distToOther = default(float);
        float distToBest = default(float);
        int currentComputer1Position = 1;
        int currentComputer2Position = 2;
        int currentComputer3Position = 3;
        int currentPlayerPosition = 4;
        if (CountDown.finish) return;

        // The player is ahead on a higher lap; on the same lap, with more waypoints passed while
        // the opponent has not completed its laps; otherwise, at an equal or later waypoint index,
        // when no farther than the opponent from the player's current waypoint.
        if (currentLap > s_computerCar1.currentLap)
        {
            currentPlayerPosition--;
            currentComputer1Position++;
        }
        else
        {
            if (currentLap == s_computerCar1.currentLap)
            {
                if (localCurrentWaypoint > s_computerCar1.localCurrentWaypoint && !s_computerCar1.opCompleteLaps)
                {
                    currentPlayerPosition--;
                    currentComputer1Position++;
                }
                else
                {
                    if (currentWaypoint >= s_computerCar1.currentWaypoint)
                    {
                        distToSelf = Vector3.Distance(_transform.position, waypoints[currentWaypoint].position);
                        distToOther = Vector3.Distance(computerCar1.transform.position, waypoints[currentWaypoint].position);
                        if (distToSelf - distToOther <= 0)
                        {
                            currentPlayerPosition--;
                            currentComputer1Position++;
                        }
                    }
                }
            }
        }
        if (currentLap > s_computerCar2.currentLap)
        {
            currentPlayerPosition--;
            currentComputer2Position++;
        }
        else
        {
            if (currentLap == s_computerCar2.currentLap)
            {
                if (localCurrentWaypoint > s_computerCar2.localCurrentWaypoint && !s_computerCar2.opCompleteLaps)
                {
                    currentPlayerPosition--;
                    currentComputer2Position++;
                }
                else
                {
                    if (currentWaypoint >= s_computerCar2.currentWaypoint)
                    {
                        distToSelf = Vector3.Distance(_transform.position, waypoints[currentWaypoint].position);
                        distToOther = Vector3.Distance(computerCar2.transform.position, waypoints[currentWaypoint].position);
                        if (distToSelf - distToOther <= 0)
                        {
                            currentPlayerPosition--;
                            currentComputer2Position++;
                        }
                    }
                }
            }
        }
        if (currentLap > s_computerCar3.currentLap)
        {
            currentPlayerPosition--;
            currentComputer3Position++;
        }
        else
        {
            if (currentLap == s_computerCar3.currentLap)
            {
                if (localCurrentWaypoint > s_computerCar3.localCurrentWaypoint && !s_computerCar3.opCompleteLaps)
                {
                    currentPlayerPosition--;
                    currentComputer3Position++;
                }
                else
                {
                    if (currentWaypoint >= s_computerCar3.currentWaypoint)
                    {
                        distToSelf = Vector3.Distance(_transform.position, waypoints[currentWaypoint].position);
                        distToOther = Vector3.Distance(computerCar3.transform.position, waypoints[currentWaypoint].position);
                        if (distToSelf - distToOther <= 0)
                        {
                            currentPlayerPosition--;
                            currentComputer3Position++;
                        }
                    }
                }
            }
        }
        // Computer pairs compare lap, then waypoint index, then the distance of each car to the
        // player's current waypoint, with the later car in the list moving up when it wins.
        if (psTime + 4 < Time.time)
        {
            if (s_computerCar3.currentLap > s_computerCar1.currentLap)
            {
                currentComputer3Position--;
                currentComputer1Position++;
            }
            else
            {
                if (s_computerCar3.currentLap == s_computerCar1.currentLap)
                {
                    if (s_computerCar3.currentWaypoint > s_computerCar1.currentWaypoint)
                    {
                        currentComputer3Position--;
                        currentComputer1Position++;
                    }
                    else
                    {
                        if (s_computerCar3.currentWaypoint >= s_computerCar1.currentWaypoint)
                        {
                            distToBest = Vector3.Distance(computerCar3.transform.position, waypoints[currentWaypoint].position);
                            distToOther = Vector3.Distance(computerCar1.transform.position, waypoints[currentWaypoint].position);
                            if (distToBest - distToOther <= 0)
                            {
                                currentComputer3Position--;
                                currentComputer1Position++;
                            }
                        }
                    }
                }
            }
            if (s_computerCar3.currentLap > s_computerCar2.currentLap)
            {
                currentComputer3Position--;
                currentComputer2Position++;
            }
            else
            {
                if (s_computerCar3.currentLap == s_computerCar2.currentLap)
                {
                    if (s_computerCar3.currentWaypoint > s_computerCar2.currentWaypoint)
                    {
                        currentComputer3Position--;
                        currentComputer2Position++;
                    }
                    else
                    {
                        if (s_computerCar3.currentWaypoint >= s_computerCar2.currentWaypoint)
                        {
                            distToBest = Vector3.Distance(computerCar3.transform.position, waypoints[currentWaypoint].position);
                            distToOther = Vector3.Distance(computerCar2.transform.position, waypoints[currentWaypoint].position);
                            if (distToBest - distToOther <= 0)
                            {
                                currentComputer3Position--;
                                currentComputer2Position++;
                            }
                        }
                    }
                }
            }
            if (s_computerCar2.currentLap > s_computerCar1.currentLap)
            {
                currentComputer2Position--;
                currentComputer1Position++;
            }
            else
            {
                if (s_computerCar2.currentLap == s_computerCar1.currentLap)
                {
                    if (s_computerCar2.currentWaypoint > s_computerCar1.currentWaypoint)
                    {
                        currentComputer2Position--;
                        currentComputer1Position++;
                    }
                    else
                    {
                        if (s_computerCar2.currentWaypoint >= s_computerCar1.currentWaypoint)
                        {
                            distToBest = Vector3.Distance(computerCar2.transform.position, waypoints[currentWaypoint].position);
                            distToOther = Vector3.Distance(computerCar1.transform.position, waypoints[currentWaypoint].position);
                            if (distToBest - distToOther <= 0)
                            {
                                currentComputer2Position--;
                                currentComputer1Position++;
                            }
                        }
                    }
                }
            }
            // moveDirection is old rank minus new rank, so a move from 3rd to 2nd gives +1 and a
            // drop gives a negative value.
            oponent1Position.moveDirection = computer1Position - currentComputer1Position;
            computer1Position = currentComputer1Position;
            s_computerCar1.finalPosition = computer1Position;
            oponent2Position.moveDirection = computer2Position - currentComputer2Position;
            computer2Position = currentComputer2Position;
            s_computerCar2.finalPosition = computer2Position;
            oponent3Position.moveDirection = computer3Position - currentComputer3Position;
            computer3Position = currentComputer3Position;
            s_computerCar3.finalPosition = computer3Position;
            oponent4Position.moveDirection = playerPosition - currentPlayerPosition;
            playerPosition = currentPlayerPosition;
            psTime = Time.time;
        }
        GlobalVars.playerPosition = currentPlayerPosition;
        currentPos.text = currentPlayerPosition + "/4";
    }

    /// <summary>
    /// Returns false when the car faces against the stretch from the current waypoint to the next
    /// one.
    /// </summary>
    public virtual bool GetTrackDir()
    {
        Vector3 deltaToNext = waypoints[(currentWaypoint + 1) % waypointsLength].position - waypoints[currentWaypoint].position;
        bool isTrueDir;
        if (Vector3.Dot(_transform.forward, deltaToNext) < 0)
        {//wrong dir
            isTrueDir = false;
        }
        else { isTrueDir = true; }
        return isTrueDir;
    }


    /// <summary>
    /// A 2-second boost that pulls velocity toward double its value with a weight that shrinks as t
    /// runs down. At t=2 and a 0.02 s frame the weight is 0.04, so velocity grows by 4% that frame.
    /// No push is applied above speed 50, and the car-specific nitro effect is removed at the end.
    /// </summary>
    public virtual IEnumerator StartNitro()
    {
        if (FrontLeftWheel.motorTorque > 0 && !isNitro)
        {
            isNitro = true;
            GameObject nitro = (GameObject)Instantiate(Resources.Load("Nitros/" + carName), _transform.position, _transform.rotation);
            nitro.transform.parent = _transform;
            float t = 2f;
            while (t >= 0)
            {
                if (rigidbody.velocity.magnitude <= 50)
                {
                    rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, rigidbody.velocity * 2, Time.deltaTime * t);
                }
                t -= Time.deltaTime;
                yield return null;
            }
            Destroy(nitro);
            isNitro = false;
        }
    }

    /// <summary>
    /// Over one second, pulls velocity toward 1% of itself; at t=1 and a 0.02 s frame the weight is
    /// 0.1, leaving about 90% of the speed. isSlowDown also stops keyboard torque meanwhile.
    /// </summary>
    public virtual IEnumerator SlowDown()
    {
        if (!isSlowDown)
        {
            isSlowDown = true;
            float t = 1f;
            while (t >= 0)
            {
                rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, rigidbody.velocity * 0.01f, Time.deltaTime * t * 5);
                t -= Time.deltaTime;
                yield return null;
            }
            isSlowDown = false;
        }
    }

    /// <summary>
    /// Selects the shield icon and shows the count even when none are left. With a shield available
    /// and none active it uses one, attaches the shield effect and sets GlobalVars.playerShield for
    /// 4 seconds; isShield blocks GetHitted and LiftTheCar over that time.
    /// </summary>
    public virtual IEnumerator StartShield()
    {
        hud.SendMessage("SetWeaponIcon", 1);
        bullets.text = "x" + shieldN;
        if (shieldN > 0 && !isShield)
        {
            shieldN--;
            isShield = true;
            GameObject shield = (GameObject)Instantiate(Resources.Load("Shield"), _transform.position, Quaternion.identity);
            shield.transform.parent = _transform;
            shield = null;
            GlobalVars.playerShield = true;
            bullets.text = "x" + shieldN;
            yield return new WaitForSeconds(4);
            isShield = false;
            GlobalVars.playerShield = false;
        }
    }

    /// <summary>
    /// Puts a car that fell below -20 on Y back on its current waypoint, facing along the
    /// waypoint's rotation.
    /// </summary>
    public virtual void PlayerReset()
    {
        if (_transform.position.y < -20)
        {
            _transform.position = waypoints[currentWaypoint].position;
            _transform.rotation = waypoints[currentWaypoint].rotation;
        }
    }

    /// <summary>
    /// Shows the rocket icon and count, and if any are left, takes one off and fires through the
    /// weapon object after the delay.
    /// </summary>
    public virtual IEnumerator ShootRocket(float delay)
    {
        hud.SendMessage("SetWeaponIcon", 4);
        bullets.text = "x" + rocketN;
        if (rocketN > 0)
        {
            rocketN--;
            yield return new WaitForSeconds(delay);
            pulimot.SendMessage("ShootRocket");
            bullets.text = "x" + rocketN;
        }
    }

    /// <summary>
    /// Same pattern as ShootRocket for grenades, using icon 2.
    /// </summary>
    public virtual IEnumerator ThrowGrenade(float delay)
    {
        hud.SendMessage("SetWeaponIcon", 2);
        bullets.text = "x" + grenadeN;
        if (grenadeN > 0)
        {
            grenadeN--;
            yield return new WaitForSeconds(delay);
            pulimot.SendMessage("ThrowGrenade");
            bullets.text = "x" + grenadeN;
        }
    }

    /// <summary>
    /// Fires the projectile weapon at once with no delay, using icon 3.
    /// </summary>
    public virtual void HitTarget()
    {
        hud.SendMessage("SetWeaponIcon", 3);
        bullets.text = "x" + projectileN;
        if (projectileN > 0)
        {
            pulimot.SendMessage("HitTarget");
            projectileN--;
            bullets.text = "x" + projectileN;
        }
    }

    /// <summary>
    /// Handles mouse or single-touch presses: the reverse button (held only while pressed), the
    /// pause button, the four weapon buttons in mode 3, and the scene change after the finish.
    /// Release always returns to forward driving.
    /// </summary>
    public virtual void PlayerMouseControl()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (GlobalVars.accelerometer == 0 || GlobalVars.accelerometer == 2)
            {
                if (reverseButton != null && reverseButton.HitTest(Input.mousePosition))
                {
                    reverse = -1;
                    korpus.renderer.materials[1].SetColor("_Emission", Color.white);
                }
                else
                {
                    reverse = 1;
                    korpus.renderer.materials[1].SetColor("_Emission", new Color(0.2f, 0.2f, 0.2f));
                }
            }
            if (pauseButton != null && pauseButton.HitTest(Input.mousePosition) && Time.timeScale > 0)
            {
                Time.timeScale = 0;
                // The pause button works only while time is running; the "Pausa" object is spawned
                // at (0.5, 0.5).
                Instantiate(Resources.Load("Pausa"), new Vector3(0.5f, 0.5f, 0), Quaternion.identity);
            }
            if (GlobalVars.gameMode == 3 && !CountDown.finish)
            {
                // Only one weapon fires per press; joyMetra fires rockets and joyMisil fires the
                // projectile.
                if (joyMetra.HitTest(Input.mousePosition))
                {
                    StartCoroutine_Auto(ShootRocket(0.15f));
                }
                else if (joyGrenade.HitTest(Input.mousePosition))
                {
                    StartCoroutine_Auto(ThrowGrenade(1f));
                }
                else if (joyShield.HitTest(Input.mousePosition))
                {
                    StartCoroutine_Auto(StartShield());
                }
                else if (joyMisil.HitTest(Input.mousePosition))
                {
                    HitTarget();
                }
            }
            // Five seconds after the finish, any press leaves the race. In game mode 2, places 1
            // and 2 go to "tracks" and places 3 and 4 to "ruleta"; other modes go to "menu".
            if (CountDown.finish && finishTime > 0 && Time.time - finishTime > 5f)
            {
                if (GlobalVars.playerPosition < 3 && GlobalVars.gameMode == 2)
                {
                    Application.LoadLevel("tracks");
                }
                else if (GlobalVars.playerPosition >= 3 && GlobalVars.gameMode == 2)
                {
                    Application.LoadLevel("ruleta");
                }
                else
                {
                    Application.LoadLevel("menu");
                }
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            reverse = 1;
            korpus.renderer.materials[1].SetColor("_Emission", new Color(0.2f, 0.2f, 0.2f));
        }
    }

    /// <summary>
    /// Multi-touch version of the weapon and end-of-race handling, acting only on touches that just
    /// began; it is only called in mode 3 with joystick control.
    /// </summary>
    public virtual void PlayerTouchControl()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch t = Input.GetTouch(i);
            if (t.phase == TouchPhase.Began)
            {
                if (GlobalVars.gameMode == 3 && !CountDown.finish)
                {
                    if (joyMetra.HitTest(t.position))
                    {
                        StartCoroutine_Auto(ShootRocket(0.15f));
                    }
                    else if (joyGrenade.HitTest(t.position))
                    {
                        StartCoroutine_Auto(ThrowGrenade(1f));
                    }
                    else if (joyShield.HitTest(t.position))
                    {
                        StartCoroutine_Auto(StartShield());
                    }
                    else if (joyMisil.HitTest(t.position))
                    {
                        HitTarget();
                    }
                }
                if (CountDown.finish && finishTime > 0 && Time.time - finishTime > 5f)
                {
                    if (GlobalVars.playerPosition < 3 && GlobalVars.gameMode == 2)
                    {
                        Application.LoadLevel("tracks");
                    }
                    else if (GlobalVars.playerPosition >= 3 && GlobalVars.gameMode == 2)
                    {
                        Application.LoadLevel("ruleta");
                    }
                    else
                    {
                        Application.LoadLevel("menu");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Saves the current time scale so UnPauseGame can restore it; call this before UnPauseGame.
    /// </summary>
    public virtual void PauseGame()
    {
        if (Time.timeScale > 0)
        {
            savedTimeScale = Time.timeScale;
            Time.timeScale = 0;
            pauseButton.enabled = false;
        }
    }

    public virtual void UnPauseGame()
    {
        Time.timeScale = savedTimeScale;
        pauseButton.enabled = true;
    }

    /// <summary>
    /// Checks ground contact through the front wheel colliders. On contact it shows the shadow
    /// and clears the airborne timer. In the air it hides the shadow, and after more than 3 seconds
    /// airborne it turns the car one step toward upright (weight deltaTime*20, about 0.4 at a 0.02
    /// s frame) and restarts the timer.
    /// </summary>
    public virtual void GetWheelGroundHit()
    {
        WheelHit wheelHit = default(WheelHit);
        if (FrontLeftWheel.GetGroundHit(out wheelHit) || FrontRightWheel.GetGroundHit(out wheelHit))
        {
            if (!shadow.activeSelf)
            {
                shadow.SetActive(true);
            }
            if (wheelLastHitTime != 0)
            {
                wheelLastHitTime = 0;
            }
        }
        if (!FrontLeftWheel.GetGroundHit(out wheelHit) && !FrontRightWheel.GetGroundHit(out wheelHit))
        {
            shadow.SetActive(false);
            if (wheelLastHitTime == 0)
            {
                wheelLastHitTime = Time.time;
            }
            else
            {
                if (Time.time - wheelLastHitTime > 3)
                {
                    _transform.rotation = Quaternion.Slerp(_transform.rotation, Quaternion.identity, Time.deltaTime * 20);
                    wheelLastHitTime = 0;
                }
            }
        }
    }

    /// <summary>
    /// Dispatches on the trigger's object name. "Accelerator" starts nitro and "Desaccelerator"
    /// starts SlowDown. "valod" counts a lap only when the waypoint loop has wrapped more times
    /// than laps were counted, so crossing it again before then does nothing.
    /// </summary>
    public virtual void OnTriggerEnter(Collider col)
    {
        if (col.name == "Accelerator")
        {
            StartCoroutine_Auto(StartNitro());
        }
        else
        {
            if (col.name == "Desaccelerator")
            {
                StartCoroutine_Auto(SlowDown());
            }
            else
            {
                if (col.name == "valod" && currentWaypointLap - currentLap > 0)
                {

                    currentLap = currentWaypointLap;
                    GlobalVars.currentLap = currentLap;
                    GlobalVars.playerPosition = playerPosition;
                    // The lap time is measured against total race time from GlobalVars.startTime.
                    StartCoroutine_Auto(LastLapTime(Time.time - GlobalVars.startTime));
                    // The lap label stops changing once the count passes totalLaps.
                    if (currentLap <= GlobalVars.totalLaps)
                    {
                        currentLap_GUI.text = currentLap + "/" + GlobalVars.totalLaps;
                    }
                    if (GlobalVars.gameMode == 3)
                    {
                        ResetCrates();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts the disabled-driving state that Update applies; Update clears it about 2 seconds
    /// later.
    /// </summary>
    public virtual void SetSpeedToZero()
    {
        isSpeedToZero = true;
    }

    /// <summary>
    /// Ends a hit or explosion state and restores the body colour recorded in Start.
    /// </summary>
    public virtual void SetSpeedToNormal()
    {
        isSpeedToZero = false;
        isExplosion = false;
        korpus.renderer.material.color = initialColor;
    }

    /// <summary>
    /// Takes effect at most once every 10 seconds and ignores calls in between.
    /// </summary>
    public virtual void BrakeToZero()
    {
        if (Time.time - stTime > 10)
        {
            SetSpeedToZero();
            stTime = Time.time;
        }
    }

    /// <summary>
    /// Explosion without hit counting: skipped under a shield or during another explosion,
    /// otherwise it turns the body black, nudges velocity upward, disables driving and shows an
    /// explosion for 3 seconds before SetSpeedToNormal.
    /// </summary>
    public virtual IEnumerator LiftTheCar()
    {
        if (!isShield && !isExplosion)
        {
            isExplosion = true;
            korpus.renderer.material.color = Color.black;
            rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, new Vector3(rigidbody.velocity.x, rigidbody.velocity.y + 50, rigidbody.velocity.z), Time.deltaTime * 4);
            isSpeedToZero = true;
            GameObject exp = (GameObject)Instantiate(Resources.Load("Explosion"), _transform.position, Quaternion.identity);
            exp.transform.parent = _transform;
            yield return new WaitForSeconds(3);
            Destroy(exp);
            exp = null;
            SetSpeedToNormal();
        }
    }


    /// <summary>
    /// Formats seconds as minutes:seconds:hundredths, e.g. 75.37 gives 1, 15 and (int)7537 % 100 =
    /// 37, shown as "01:15:37". A fraction below 10 gets a leading zero.
    /// </summary>
    public virtual string FormatTime(float time)
    {
        int minutes = (int)time / 60;
        int seconds = (int)time % 60;
        int fraction = (int)(time * 100);
        fraction %= 100;
        string result = null;
        if (minutes < 10) result = "0" + minutes.ToString() + ":";
        else result = minutes.ToString() + ":";
        if (seconds < 10) result = result + "0" + seconds.ToString();
        else result = result + seconds.ToString();
        if (fraction < 10) result = result + ":0" + fraction.ToString();
        else result = result + ":" + fraction.ToString();
        return result;
    }

    /// <summary>
    /// Stores the lap's length as the race time now minus the time at the previous lap. lastLapTime
    /// and index only move forward after the 3-second display, when the label is cleared.
    /// </summary>
    public virtual IEnumerator LastLapTime(float time)
    {
        GlobalVars.timeXLap[index] = time - lastLapTime;
        lastLapTimeTxt.text = FormatTime(GlobalVars.timeXLap[index]);
        yield return new WaitForSeconds(3);
        lastLapTime = time;
        index++;
        lastLapTimeTxt.text = string.Empty;
    }

    /// <summary>
    /// Only during the race: impacts faster than 2 with the "pista" object or "pat" tag play
    /// carHit; impacts faster than 5 with a computer car play carCrash.
    /// </summary>
    public virtual void OnCollisionEnter(Collision other)
    {
        if (CountDown.start)
        {
            if (other.relativeVelocity.magnitude > 2)
            {
                if (other.collider.name == "pista" || other.collider.tag == "pat")
                {
                    audio.PlayOneShot(carHit);
                }
                else
                {
                    if (other.relativeVelocity.magnitude > 5 && other.collider.tag == "ComputerCar")
                    {
                        audio.PlayOneShot(carCrash);

                    }

                }
            }
            // Any touch with a "pat" object turns the car back toward its waypoint.
            if (other.collider.tag == "pat")
            {
                StartCoroutine_Auto(AlignCar());
            }
        }
    }

    /// <summary>
    /// For one second, freezes physics rotation, turns the car toward the current waypoint (weight
    /// deltaTime*5) and boosts velocity as StartNitro does, but only at speed 30 or below, then
    /// frees the rotation.
    /// </summary>
    public virtual IEnumerator AlignCar()
    {
        float t = 1f;
        Vector3 relativePos = default(Vector3);
        Quaternion rotation = default(Quaternion);
        while (t >= 0)
        {
            rigidbody.freezeRotation = true;
            relativePos = waypoints[currentWaypoint].position - _transform.position;
            rotation = Quaternion.LookRotation(relativePos);
            _transform.rotation = Quaternion.Slerp(_transform.rotation, rotation, Time.deltaTime * 5);
            if (rigidbody.velocity.magnitude <= 30)
            {
                rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, rigidbody.velocity * 2, Time.deltaTime * t);
            }
            t -= Time.deltaTime;
            yield return null;
        }
        rigidbody.freezeRotation = false;
    }

    /// <summary>
    /// Flashes the body red for half a second, then counts the hit. The count restarts when the
    /// last hit was more than 3 seconds ago, so hits at 0, 1, 2, 3 and 4 seconds reach 5. On the
    /// fifth hit it runs an explosion like LiftTheCar with a smaller upward push, raises
    /// GlobalVars.playerCarHitted, plays the "explosion" sound, and resets the count and flag after
    /// 3 seconds. Shields and a running explosion skip it all.
    /// </summary>
    public virtual IEnumerator GetHitted()
    {
        if (!isShield && !isExplosion)
        {
            korpus.renderer.material.color = Color.red;
            yield return new WaitForSeconds(0.5f);
            korpus.renderer.material.color = initialColor;
            if (Time.time - hitTime > 3) hitsToExplosion = 0;
            hitsToExplosion++;
            hitTime = Time.time;
            if (hitsToExplosion >= 5)
            {
                isExplosion = true;
                GlobalVars.playerCarHitted = true;
                korpus.renderer.material.color = Color.black;
                rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, new Vector3(rigidbody.velocity.x, rigidbody.velocity.y + 2, rigidbody.velocity.z), Time.deltaTime * 10);
                // SendMessage reaches any component on this same object that has a PlaySound
                // method.
                gameObject.SendMessage("PlaySound", "explosion");
                isSpeedToZero = true;
                GameObject exp = (GameObject)Instantiate(Resources.Load("Explosion"), _transform.position, Quaternion.identity);
                exp.transform.parent = _transform;
                yield return new WaitForSeconds(3);
                Destroy(exp);
                exp = null;
                SetSpeedToNormal();
                hitsToExplosion = 0;
                GlobalVars.playerCarHitted = false;
            }
        }
    }

    /// <summary>
    /// While held, a press on either screen half steers unless it lands on a button. Each frame
    /// adds 0.05 toward that side, and first resets to 0 if touchSteer pointed the other way, so
    /// holding right for 20 frames reaches 1 (10 degrees after steerFactor). The exact centre
    /// changes nothing, and release recentres. Returns true when no button was under the press.
    /// </summary>
    public virtual bool CarTouchControl()
    {
        bool touchedButton = false;
        if (Input.GetMouseButton(0))
        {
            if (reverseButton.HitTest(Input.mousePosition))
            {
                touchedButton = true;
            }
            else if (pauseButton.HitTest(Input.mousePosition))
            {
                touchedButton = true;
            }
            else if (GlobalVars.gameMode == 3 && (joyMetra.HitTest(Input.mousePosition) || joyGrenade.HitTest(Input.mousePosition) || joyShield.HitTest(Input.mousePosition) || joyMisil.HitTest(Input.mousePosition)))
            {
                touchedButton = true;
            }
            if (!touchedButton)
            {
                float mouseX = Input.mousePosition.x;
                if (mouseX > Screen.width / 2)
                {
                    if (touchSteer < 0)
                    {
                        touchSteer = 0;
                    }
                    touchSteer += 0.05f;
                }
                else if (mouseX < Screen.width / 2)
                {
                    if (touchSteer > 0)
                    {
                        touchSteer = 0;
                    }
                    touchSteer -= 0.05f;
                }
                touchSteer = Mathf.Clamp(touchSteer, -1f, 1f);
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            touchSteer = 0;
        }
        return !touchedButton;
    }

    /// <summary>
    /// Re-enables the crates object and all its children; called at each counted lap in game mode
    /// 3.
    /// </summary>
    public virtual void ResetCrates()
    {
        cratesContainer.SetActiveRecursively(true);
    }

    /// <summary>
    /// These three decrement an ammo count by one without changing the HUD text.
    /// </summary>
    public virtual void RestProjectile()
    {
        projectileN--;
    }

    public virtual void RestRockets()
    {
        rocketN--;
    }
    public virtual void RestGrenades()
    {
        grenadeN--;
    }

    /// <summary>
    /// Pickup handler: "shield" adds 1, "metra" adds 20 rockets, "grenade" adds 3, "misil" adds 1
    /// projectile, and each selects the matching HUD icon and count; any other name is ignored.
    /// </summary>
    public virtual void AddBullet(string weapon)
    {
        if (weapon == "shield")
        {
            shieldN++;
            hud.SendMessage("SetWeaponIcon", 1);
            bullets.text = "x" + shieldN;
        }
        else
        {
            if (weapon == "metra")
            {
                rocketN = rocketN + 20;
                hud.SendMessage("SetWeaponIcon", 4);
                bullets.text = "x" + rocketN;
            }
            else
            {
                if (weapon == "grenade")
                {
                    grenadeN = grenadeN + 3;
                    hud.SendMessage("SetWeaponIcon", 2);
                    bullets.text = "x" + grenadeN;
                }
                else
                {
                    if (weapon == "misil")
                    {
                        projectileN++;
                        hud.SendMessage("SetWeaponIcon", 3);
                        bullets.text = "x" + projectileN;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the colliders on the colider object and its children, passed to the weapon object in
    /// Start.
    /// </summary>
    public virtual Collider[] GetColliders()
    {
        return colider.GetComponentsInChildren<Collider>();
    }

    /// <summary>
    /// Sets isShield, which GetHitted and LiftTheCar check before applying damage.
    /// </summary>
    public virtual void SetShield(bool flag)
    {
        isShield = flag;
    }

    public virtual void Main()
    {
    }
}
