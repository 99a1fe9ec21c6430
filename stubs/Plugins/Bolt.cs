// Stand-in for the Bolt networking plug-in and the types it generates from the game's CarAvatar asset (no network here): no session runs unless a test starts one with BoltNetwork.StartSession and attaches behaviours; a running session simulates them each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Bolt
{
	public interface INetworkCommandData { }
	public abstract class Command : INetworkCommandData { }

	public class NetworkTransform
	{
		public Transform simulate;
		public void SetTransforms(Transform simulate) => this.simulate = simulate;
	}

	public abstract class EntityBehaviour : MonoBehaviour
	{
		public BoltEntity entity { get; internal set; }
		internal virtual void CreateState() { }
		public virtual void Attached() { }
		public virtual void SimulateOwner() { }
		public virtual void SimulateController() { }
		public virtual void ExecuteCommand(Command command, bool resetState) { }
	}

	public abstract class EntityBehaviour<TState> : EntityBehaviour
	{
		public TState state { get; private set; }
		internal override void CreateState() => state = (TState)BoltNetwork.states[typeof(TState)]();
	}
}

public class BoltEntity
{
	public bool isOwner, hasControl;
	internal readonly List<Bolt.Command> commands = new List<Bolt.Command>();
	public void QueueInput(Bolt.INetworkCommandData data) => commands.Add((Bolt.Command)data);
}

public static class BoltNetwork
{
	internal static readonly Dictionary<Type, Func<object>> states = new Dictionary<Type, Func<object>> { [typeof(ICarAvatarState)] = () => new CarAvatarState() };
	static readonly List<Bolt.EntityBehaviour> entities = new List<Bolt.EntityBehaviour>();
	static GameObject runner;
	public static bool isRunning { get; private set; }
	public static bool isServer { get; private set; }
	public static bool isClient { get; private set; }

	public static void StartSession(bool server)
	{
		isRunning = true; isServer = server; isClient = !server;
		runner = new GameObject("BoltRunner");
		UnityEngine.Object.DontDestroyOnLoad(runner);
		runner.AddComponent<Runner>();
	}

	public static void Shutdown()
	{
		isRunning = isServer = isClient = false;
		entities.Clear();
		if (runner != null) UnityEngine.Object.Destroy(runner);
	}

	public static BoltEntity Attach(Bolt.EntityBehaviour behaviour, bool owner = true, bool control = true)
	{
		behaviour.entity = new BoltEntity { isOwner = owner, hasControl = control };
		behaviour.CreateState();
		entities.Add(behaviour);
		behaviour.Attached();
		return behaviour.entity;
	}

	class Runner : MonoBehaviour
	{
		void FixedUpdate()
		{
			entities.RemoveAll(e => e == null);
			foreach (Bolt.EntityBehaviour e in entities.ToArray()) {
				if (e.entity.isOwner) e.SimulateOwner();
				if (e.entity.hasControl) e.SimulateController();
				// Each queued command runs once per tick and always with resetState false here;
				// Bolt passes true when a correction from the owner resets the controller's state,
				// and it simulates commands on both owner and controller.
				foreach (Bolt.Command c in e.entity.commands.ToArray()) e.ExecuteCommand(c, false);
				e.entity.commands.Clear();
			}
		}
	}
}

public interface ICarAvatarState { Bolt.NetworkTransform CarAvatarTransform { get; } }
class CarAvatarState : ICarAvatarState { public Bolt.NetworkTransform CarAvatarTransform { get; } = new Bolt.NetworkTransform(); }

public interface ICarAvatarCommandInput : Bolt.INetworkCommandData { float steering { get; set; } float gas { get; set; } float brake { get; set; } float drift { get; set; } int nitro { get; set; } }
public interface ICarAvatarCommandResult { Vector3 position { get; set; } Vector3 rotation { get; set; } float steeringAngle { get; set; } }

public class CarAvatarCommand : Bolt.Command, ICarAvatarCommandInput, ICarAvatarCommandResult
{
	public static ICarAvatarCommandInput Create() => new CarAvatarCommand();
	public ICarAvatarCommandInput Input => this;
	public ICarAvatarCommandResult Result => this;
	public float steering { get; set; }
	public float gas { get; set; }
	public float brake { get; set; }
	public float drift { get; set; }
	public int nitro { get; set; }
	public Vector3 position { get; set; }
	public Vector3 rotation { get; set; }
	public float steeringAngle { get; set; }
}
