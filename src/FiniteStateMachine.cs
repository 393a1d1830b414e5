using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named states with enter, update and exit callbacks; entering a state plays its assigned animation.
/// </summary>
public class FiniteStateMachine : MonoBehaviour
{
	public class State
	{
		public string name;
		public float time;

		private System.Action onEnter;
		private System.Action onUpdate;
		private System.Action onExit;

		private AnimationState animationState;
		private float animationSpeed;
		private float animationBlend;
		private bool animationLoop;

		public State(string name, System.Action onEnter, System.Action onUpdate = null, System.Action onExit = null)
		{
			this.name = name;
			this.onEnter = onEnter;
			this.onUpdate = onUpdate;
			this.onExit = onExit;
		}

		public void AssignAnimationState(AnimationState animationState, float speed, float blend, bool loop = true)
		{
			this.animationState = animationState;
			this.animationSpeed = speed;
			this.animationBlend = blend;
			this.animationLoop = loop;
		}

		public void Enter()
		{
			time = 0;
			if(onEnter != null)
			{
				onEnter();
			}
		}

		public void PlayAnimation(Animation animation)
		{
			if(animationState != null && animation != null)
			{
				animationState.speed = animationSpeed;
				animationState.wrapMode = animationLoop ? WrapMode.Loop : WrapMode.ClampForever;
				animation.CrossFade(animationState.name, animationBlend);
			}
		}

		public void Update()
		{
			time += Time.deltaTime;
			if(onUpdate != null)
			{
				onUpdate();
			}
		}

		public void Exit()
		{
			if(onExit != null)
			{
				onExit();
			}
		}
	}

	public Dictionary<string, State> States = new Dictionary<string, State>();

	[System.NonSerialized]
	public State currentState;

	public void AddState(State state)
	{
		States[state.name] = state;
	}

	/// <summary>
	/// Asking for the current state again does nothing unless restart is set; null leaves every state.
	/// </summary>
	public void SetState(string stateName, bool restart = false)
	{
		if(currentState != null && currentState.name == stateName && !restart)
		{
			return;
		}

		if(currentState != null)
		{
			currentState.Exit();
		}

		currentState = stateName == null ? null : States[stateName];

		if(currentState != null)
		{
			State entered = currentState;
			entered.Enter();
			// The enter callback may assign the clip (Strafe, Die) or move on to another state.
			if(currentState == entered)
			{
				entered.PlayAnimation(GetComponentInChildren<Animation>());
			}
		}
	}

	void Update()
	{
		if(currentState != null)
		{
			currentState.Update();
		}
	}
}
