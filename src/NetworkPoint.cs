/*
 * Keeps a two-player race in sync by exchanging the local car's state and inputs with the other
 * device as text commands, and smoothing the remote car toward each received pose. Start resolves
 * both CarControl references and starts a coroutine that assigns roles once, then sends position,
 * rotation and velocities every frequency seconds. Receipt stores a target pose and resets timer,
 * which Update spends interpolating toward it, while input commands go straight into the remote
 * car's CarControl.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Class for sending car data to the other player and applying the data received from them
/// </summary>
public class NetworkPoint : MonoBehaviour
{
    /// <summary>
    /// Singltone for this class
    /// </summary>
    public static NetworkPoint Instance { get; private set; }

    public CarControl myCarControl;
    public CarControl networkCarControl;

    /// <summary>
    /// This point need for differentiation car client if host turn on multiple devices
    /// </summary>
    public Transform clientSpawnPoint;

    /// <summary>
    /// Stays UNKNOWN when both participant IDs compare equal; dispathRoles then handles it like
    /// HOST.
    /// </summary>
    private NetworkRole role = NetworkRole.UNKNOWN;

    /// <summary>
    /// Timer for wait executing lerping
    /// This because data net work get 10 times per sec
    /// </summary>
    private float timer;

    /// <summary>
    /// Send interval in seconds, must be the same on both sides
    /// </summary>
    private float frequency = 0.1f;

    /// <summary>
    /// Target and start of the current position interpolation; both are set together on each
    /// receipt.
    /// </summary>
    private Vector3 newPosition = Vector3.zero;
    private Vector3 oldPosition = Vector3.zero;


    /// <summary>
    /// Same pair for rotation, held as quaternions so Slerp can blend them.
    /// </summary>
    private Quaternion newRotation = Quaternion.identity;
    private Quaternion oldRotation = Quaternion.identity;

    #region our methods

    private void Awake()
    {
        Instance = this;
    }



    private void Start()
    {
        if (networkCarControl == null)
        {
            // Falls back to the scene's managers only when the inspector left the field empty.
            networkCarControl = GamePlayManager.instance.networkCarLod.GetComponent<CarControl>();
        }

        if (myCarControl == null)
        {
            myCarControl = LocalPlayer.instance.motor.control;
        }

        // Sending starts only after both car references are resolved, since the loop reads
        // myCarControl right away.
        StartCoroutine(mainSendingLoop());
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }
    #endregion

    public void sendInputSteer(float val)
    {
        DataModel.Multiplayer.SendCommandToOtherone("InputSteer", val.ToString(CultureInfo.InvariantCulture), false);
    }

    public void InputSteer(string param)
    {
        // Both ends write and parse numbers in the invariant culture, whatever the device's locale.
        float steer = float.Parse(param, CultureInfo.InvariantCulture);
        networkCarControl.steerInput = steer;
        Debug.Log("steer: " + param + " val: " + steer + " ava.steerInput: " + networkCarControl.steerInput);
    }

    public void sendInputGas(float gas, int gear)
    {
        // Format is gas then gear, e.g. "0.75,3"; InputGas ignores anything that doesn't split
        // into exactly two parts.
        string text = gas.ToString(CultureInfo.InvariantCulture) + "," + gear;
        DataModel.Multiplayer.SendCommandToOtherone("InputGas", text, false);
    }

    public void InputGas(string param)
    {
        string[] values = param.Split(new char[]
        {
            ','
        });
        if (values.Length == 2)
        {
            networkCarControl.motorInput = float.Parse(values[0], CultureInfo.InvariantCulture);
            networkCarControl.gearInput = int.Parse(values[1]);
        }
    }

    public void sendInputBrakes(float val)
    {
        DataModel.Multiplayer.SendCommandToOtherone("InputBrakes", val.ToString(CultureInfo.InvariantCulture), false);
    }


    public void InputBrakes(string param)
    {
        networkCarControl.handbrakeInput = float.Parse(param, CultureInfo.InvariantCulture);
    }

    public void sendMyData(Vector3 pos, Vector3 dir, Vector3 vel, Vector3 angvel)
    {
        // The message is four ';'-separated groups of three ','-separated numbers with five
        // decimals: position, Euler angles, velocity, angular velocity, e.g.
        // "1.00000,0.50000,-2.00000;0.00000,90.00000,0.00000;...".
        string text = pos.x.ToString("0.00000", CultureInfo.InvariantCulture) + "," + pos.y.ToString("0.00000", CultureInfo.InvariantCulture) + "," + pos.z.ToString("0.00000", CultureInfo.InvariantCulture) + ";";
        text += dir.x.ToString("0.00000", CultureInfo.InvariantCulture) + "," + dir.y.ToString("0.00000", CultureInfo.InvariantCulture) + "," + dir.z.ToString("0.00000", CultureInfo.InvariantCulture) + ";";
        text += vel.x.ToString("0.00000", CultureInfo.InvariantCulture) + "," + vel.y.ToString("0.00000", CultureInfo.InvariantCulture) + "," + vel.z.ToString("0.00000", CultureInfo.InvariantCulture) + ";";
        text += angvel.x.ToString("0.00000", CultureInfo.InvariantCulture) + "," + angvel.y.ToString("0.00000", CultureInfo.InvariantCulture) + "," + angvel.z.ToString("0.00000", CultureInfo.InvariantCulture);
        DataModel.Multiplayer.SendCommandToOtherone("receiveOtherData", text, false);
    }

    public void receiveOtherData(string param)
    {
        // Restarting timer at frequency makes Update spend one send interval reaching this pose,
        // about when the next message is due.
        timer = frequency;
        string[] groups = param.Split(new char[]
        {
            ';'
        });
        // Malformed input is dropped by group: a wrong group count skips everything, a wrong value
        // count skips only that group.
        if (groups.Length == 4)
        {
            string[] positionValues = groups[0].Split(new char[]
            {
                ','
            });
            if (positionValues.Length == 3)
            {
                Vector3 pos;
                pos.x = float.Parse(positionValues[0], CultureInfo.InvariantCulture);
                pos.y = float.Parse(positionValues[1], CultureInfo.InvariantCulture);
                pos.z = float.Parse(positionValues[2], CultureInfo.InvariantCulture);
                newPosition = pos;
                // Interpolation starts from where the remote car is now, not from the previous
                // target, so a late message doesn't make it jump back.
                oldPosition = networkCarControl.transform.position;
            }
            string[] eulerValues = groups[1].Split(new char[]
            {
                ','
            });
            if (eulerValues.Length == 3)
            {
                Vector3 euler;
                euler.x = float.Parse(eulerValues[0], CultureInfo.InvariantCulture);
                euler.y = float.Parse(eulerValues[1], CultureInfo.InvariantCulture);
                euler.z = float.Parse(eulerValues[2], CultureInfo.InvariantCulture);
                // Euler angles become a quaternion by assigning them to the transform and reading
                // rotation back; the original is restored so the car doesn't snap before Update
                // blends.
                Quaternion rotation = networkCarControl.transform.rotation;
                networkCarControl.transform.eulerAngles = euler;
                newRotation = networkCarControl.transform.rotation;
                networkCarControl.transform.rotation = rotation;
                oldRotation = rotation;
            }
            string[] velocityValues = groups[2].Split(new char[]
            {
                ','
            });
            if (velocityValues.Length == 3)
            {
                Vector3 velocity;
                velocity.x = float.Parse(velocityValues[0], CultureInfo.InvariantCulture);
                velocity.y = float.Parse(velocityValues[1], CultureInfo.InvariantCulture);
                velocity.z = float.Parse(velocityValues[2], CultureInfo.InvariantCulture);
                // Velocities are applied at once rather than blended.
                networkCarControl.GetComponent<Rigidbody>().velocity = velocity;
            }
            string[] angularVelocityValues = groups[3].Split(new char[]
            {
                ','
            });
            if (angularVelocityValues.Length == 3)
            {
                Vector3 angularVelocity;
                angularVelocity.x = float.Parse(angularVelocityValues[0], CultureInfo.InvariantCulture);
                angularVelocity.y = float.Parse(angularVelocityValues[1], CultureInfo.InvariantCulture);
                angularVelocity.z = float.Parse(angularVelocityValues[2], CultureInfo.InvariantCulture);
                networkCarControl.GetComponent<Rigidbody>().angularVelocity = angularVelocity;
            }
        }
    }

    private void Update()
    {
        if (timer > 0f)
        {
            timer -= Time.deltaTime;
            // t rises from 0 toward 1 over one interval; e.g. with frequency 0.1 and a 0.02 s
            // frame, timer drops to 0.08 and t = 0.2. Once timer passes zero t exceeds 1, which
            // Lerp and Slerp clamp, so the last frame lands on the target.
            float t = (frequency - timer) / frequency;
            networkCarControl.transform.position = Vector3.Lerp(oldPosition, newPosition, t);
            networkCarControl.transform.rotation = Quaternion.Slerp(oldRotation, newRotation, t);
        }

    }

    public IEnumerator mainSendingLoop()
    {
        dispathRoles();
        while (true)
        {
            sendActualCarData();
            yield return new WaitForSeconds(frequency);
        }
    }

    public void sendActualCarData()
    {
        sendMyData(myCarControl.transform.position, myCarControl.transform.eulerAngles, myCarControl.GetComponent<Rigidbody>().velocity, myCarControl.GetComponent<Rigidbody>().angularVelocity);
    }

    public void dispathRoles()
    {
        // Both devices compare the same two IDs in swapped order, so one side becomes HOST and the
        // other CLIENT, e.g. "b" against "a" makes the "b" side HOST.
        int order = string.Compare(DataModel.Multiplayer.Me.ParticipantId, DataModel.Multiplayer.Other.ParticipantId);
        if (order > 0)
        {
            role = NetworkRole.HOST;
        }
        else if (order < 0)
        {
            role = NetworkRole.CLIENT;
        }
        // Both sides put the client's car at clientSpawnPoint: the client moves its own car, the
        // host moves its copy of the remote car.
        if (role == NetworkRole.CLIENT)
        {
            setCarOnClientsPosition(myCarControl.transform);
        }
        else
        {
            setCarOnClientsPosition(networkCarControl.transform);
        }
    }

    public void setCarOnClientsPosition(Transform car)
    {
        car.transform.position = clientSpawnPoint.position;
    }


    public enum NetworkRole
    {
        UNKNOWN,
        PEER,
        HOST,
        CLIENT
    }
}
