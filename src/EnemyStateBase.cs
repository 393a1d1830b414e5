/*
 * Abstract enemy state; each subclass constructor stores its enemy.
 */
using UnityEngine;

public abstract class  EnemyStateBase
{
	protected EnemyBase enemy;

	public abstract void OnEnter();
	public abstract void OnUpdate();
	public abstract void OnExit();
}
