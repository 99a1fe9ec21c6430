/*
 * Bridges Bolt networking and the car: the controller samples local input into a CarAvatarCommand
 * each simulation tick, and the owner executes those commands against CarControl. Executed
 * commands store position, velocity and steer as their result, and when Bolt asks for a reset
 * those results go back through PlayerCarMotor.SetState.
 */
using UnityEngine;

[RequireComponent(typeof(CarControl))]
public class PlayerControl : Bolt.EntityBehaviour<ICarAvatarState> {

   

    public float _steer;
    private float _gas;
    private float _brake;
    private float _drift;
    private PlayerCarMotor motor;

    
    public override void Attached()
    {
        Debug.LogWarning(("Attached"));
        motor = GetComponent<PlayerCarMotor>();

        state.CarAvatarTransform.SetTransforms(transform);
        
    }


    
    public override void SimulateOwner()
    {
        
    }


    void PollKeys()
    {
        _steer = LocalPlayer.instance.userInput.SteerInput;
        _gas = LocalPlayer.instance.userInput.GasInput;
        _brake = LocalPlayer.instance.userInput.BrakesInput;
        _drift = LocalPlayer.instance.userInput.DriftBrakesInput;
    }

    void ClearKeys()
    {
        _steer = 0.0f;
        _gas = 0.0f;
        _brake = 0.0f;
        _drift = 0.0f;
    }


    /// <summary>
    /// Also polls every frame, so the fields hold the latest input between ticks.
    /// </summary>
    void Update()
    {       
        PollKeys();
	}



    public override void SimulateController()
    {
        PollKeys();

        ICarAvatarCommandInput input = CarAvatarCommand.Create();

        input.steering = _steer;
        input.gas = _gas;
        input.brake = _brake;
        input.drift = _drift;
        // Nitro is never sent; the command always carries 0.
        input.nitro = 0;

       
        entity.QueueInput(input);

        ClearKeys();
    }

    public override void ExecuteCommand(Bolt.Command cmd, bool resetState)
    {
        
        // Only the owner simulates; other peers ignore the command.
        if (entity.isOwner)
        {
            CarAvatarCommand stateCmd = (CarAvatarCommand)cmd;
            if (resetState)
            {
                Debug.LogWarning(("resetState"));
                motor.SetState(stateCmd.Result.position, stateCmd.Result.rotation, stateCmd.Result.steeringAngle);
            }
            else
            {
                
                // Replays the command's input with nitro passed as false.
                motor.control.Move(stateCmd.Input.steering, stateCmd.Input.gas, stateCmd.Input.brake, stateCmd.Input.drift, false, true);

                stateCmd.Result.position = transform.position;
                // The rotation field carries the rigidbody velocity, which SetState reads back as
                // velocity.
                stateCmd.Result.rotation = rigidbody.velocity;
                Debug.Log("Set " +LocalPlayer.instance.userInput.SteerInput);
                stateCmd.Result.steeringAngle = LocalPlayer.instance.userInput.SteerInput;
            }
         }
         
    }

	void FixedUpdate () {
       
	}
}
