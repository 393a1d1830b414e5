/*
 * Enemy state that sidesteps around the player: on entry it picks a destination 10 degrees either
 * way around the player and the matching left or right strafe animation, then moves toward it for
 * 0.75 seconds before returning to Shoot.
 */
using UnityEngine;

public class StateEnemyStrafe : EnemyStateBase
{ 
	const float DURATION = 0.75f;
	const float RELOCATION_ANGLE = 10;
	/// <summary>
	/// Speed factor rising to 0.5 at half a second, flat until 1.5 s and back to 0 at 2 s; since
	/// the state ends at 0.75 s only the rise and part of the flat stretch are used.
	/// </summary>
	static AnimationCurve speedCurve = new AnimationCurve(new Keyframe(0,0), new Keyframe(0.5f,0.5f), new Keyframe(1.5f,0.5f), new Keyframe(2,0));
	
	float speed;
	Vector3 endPosition;
	
	public StateEnemyStrafe(EnemyBase enemy)
    {
        this.enemy = enemy;
    }
		
	public override void OnEnter ()
	{
		float distance = Vector3.Distance(enemy.cachedTransform.position, GameManager.player.cachedTransform.position);
		float angle = DorveroTools.GetAngleXZ(GameManager.player.cachedTransform.position, enemy.cachedTransform.position);
		// As in Shoot, Range gives -1 or 0 and Sign maps them to -10 or +10 degrees.
		float randomOffset = Mathf.Sign(Random.Range(-1, 1)) * RELOCATION_ANGLE;
		// Built from the enemy's current distance to the player and its angle around the player
		// shifted by the random offset.
		SphereVector sphereVector = new SphereVector(distance, 0, angle + 180 + randomOffset);
		endPosition = GameManager.player.cachedTransform.position + sphereVector;
		string weaponStrafeAnimName = enemy.currentWeapon.handlingType.ToString()+"Strafe";
		// A positive offset picks the clip named by the weapon handling type plus "StrafeLeft",
		// otherwise "StrafeRight".
		if(randomOffset > 0)
			enemy.cachedFSM.States["Strafe"].AssignAnimationState(enemy.cachedAnimation[weaponStrafeAnimName + "Left"], 1, 0.3f);
		else
			enemy.cachedFSM.States["Strafe"].AssignAnimationState(enemy.cachedAnimation[weaponStrafeAnimName + "Right"], 1, 0.3f);
	}
	
	public override void OnUpdate ()
	{
		
		speed = enemy.skills.speed * speedCurve.Evaluate(enemy.cachedFSM.currentState.time);
		Vector3 movementVector = endPosition - enemy.cachedTransform.position;
		// Normalized, so the curve alone sets speed however far endPosition still is.
		movementVector = movementVector.normalized;
		movementVector *= speed;
		enemy.characterController.SimpleMove(movementVector);
		
		if(enemy.cachedFSM.currentState.time >= DURATION)
		{
			enemy.cachedFSM.SetState("Shoot");
		}
	}
	
	public override void OnExit ()
	{
		
	}
}
