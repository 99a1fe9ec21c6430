/*
 * Runs the local car in offline play: FixedUpdate feeds the shared user input to CarControl.Move,
 * and Update reports speed to GamePlayManager, casts side rays for the borders and the opposing
 * lane, and checks for a fall. Under Bolt as client or server all of it stops; PlayerControl then
 * drives the car and calls SetState to restore snapshots.
 */
using UnityEngine;
using Holoville.HOTween;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class PlayerCarMotor : MonoBehaviourExt
{
    [HideInInspector]
    public float rigidbodySpeed;


    [HideInInspector]
    public GameObject opposingLaneGui;

    [HideInInspector]
    public UILabel opposingLaneTime;

    [HideInInspector]
    public float carDistance;

    public ME.MECollider mecollider;

    public CarControl control;

    public float steerAngle;
    public CarVisuals visuals;
 
    public Transform lookAtPoint;


    int borderLayer;

    float opposingTimer;

    /// <summary>
    /// Restores a snapshot: position, velocity and steer input are overwritten together so the next
    /// Move resumes from them.
    /// </summary>
    public void SetState(Vector3 position,Vector3 velocity,float steering)
    {
        transform.localPosition = position;
        rigidbody.velocity = velocity;
        Debug.Log(".SteerInput =/");
        LocalPlayer.instance.userInput.SteerInput = steering;
    }

    void Awake()
    {
        borderLayer = LayerMask.NameToLayer("MobLayer");

        control.point = lookAtPoint;
    }

    void SetPoints(float delta)
    {
        GamePlayManager.instance.SetDistance(delta);
    }

    RaycastHit hitLeft;
    RaycastHit hitRight;

    void Update()
    {
        if (LocalPlayer.instance.motor != this)
            return;

        if (GamePlayManager.instance.IsGameOver())
        {
            return;
        }

        if (!isNetworkGame())
        {
            DoGameCalculations();
            CheckBorders();
            CheckCarIsUnderFloor();
        }
    }


    void FixedUpdate()
    {
        // Unlike Update, this has no LocalPlayer or game-over check.
        if (!isNetworkGame())
        {
            control.Move(LocalPlayer.instance.userInput.SteerInput, LocalPlayer.instance.userInput.GasInput, LocalPlayer.instance.userInput.BrakesInput, LocalPlayer.instance.userInput.DriftBrakesInput, LocalPlayer.instance.userInput.NitroInput, true);
            
        }
    }

    /// <summary>
    /// Hysteresis: with opposingLaneDistance 5 the counter appears below 5 at speed over 0.9 and
    /// hides only past 7 or under 0.9, so weaving at the line does not flicker it.
    /// </summary>
    void CheckOpposingLane(float distance)
    {
        if (!opposingLaneGui.activeSelf)
        {
            if (distance < GamePlayManager.instance.opposingLaneDistance && control.currentSpeed > 0.9f)
            {
                opposingLaneGui.SetActive(true);
                // Each new entry restarts the shown time from zero.
                opposingTimer = 0;
            }
        }
        else
        {
            if (distance > GamePlayManager.instance.opposingLaneDistance + 2 || control.currentSpeed < 0.9f)
            {
                opposingLaneGui.SetActive(false);
            }
            else
            {
                opposingTimer += Time.deltaTime;
                opposingLaneTime.text = opposingTimer.ToString("# ### ### ##0.00").Trim();

                DataModel.RaceManager.CurrentRace.AddTimeOnLane(Time.deltaTime);
            }
        }
    }

    void CheckBorders()
    {
        // Crossing the spline direction with up gives the left side, so -left is the right side.
        Vector3 left = Vector3.Cross(control.splineDirection, Vector3.up);

        int layerMask = -1;
        // Every layer but the one from Awake; an unknown name gives -1, and -1 & 31 drops layer
        // 31.
        layerMask &= ~(1 << (borderLayer & 31));


        Vector3 fromPlayer = control.transform.position;
        // A fixed origin height keeps both rays level whatever the car's height.
        fromPlayer.y = 0.5f;

        bool hitR = Physics.Raycast(fromPlayer, -left, out hitRight, 1000, layerMask);
        bool hitL = Physics.Raycast(fromPlayer, left, out hitLeft, 1000, layerMask);

        // Left is tested first, so if both sides are 22.5 or more away only the -7 revive runs.
        if ( hitLeft.distance >= 22.5f)
        {
            GamePlayManager.instance.ExtremeRevive(-7,true);
        }
        else if (hitRight.distance >= 22.5f)
        {
            GamePlayManager.instance.ExtremeRevive(7, true);
        }

        

        CheckOpposingLane(hitLeft.distance);
    }

    bool doesCarMovesForward()
    {
        return true;
    }
    

    void DoGameCalculations()
    {
        SetPoints(control.currentSpeed);
    }

    void CheckCarIsUnderFloor()
    {
        float carY = control.transform.position.y;

        // Any height below -3 triggers a revive with 0 and false.
        if ( carY < -3 )
        {
            GamePlayManager.instance.ExtremeRevive(0,false);
        }

    }

    bool isNetworkGame()
    {
        return (BoltNetwork.isClient || BoltNetwork.isServer);
    }



}
