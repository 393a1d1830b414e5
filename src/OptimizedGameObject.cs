/*
 * Gives subclasses lazily fetched references to their own Transform, PoolManaged,
 * FiniteStateMachine and CharacterController, and to an Animation on the object or its children.
 * Each getter looks its component up on the first read and returns the stored reference after
 * that. A missing component compares equal to null, so its lookup repeats on every read.
 */
using UnityEngine;

/// <summary>
/// Caches the components that the game's behaviours read every frame.
/// </summary>
public class OptimizedGameObject : MonoBehaviour
{
	private Transform _cachedTransform;
	private PoolManaged _cachedPoolManaged;
	private FiniteStateMachine _cachedFSM;
	private Animation _cachedAnimation;
	private CharacterController _characterController;

	public Transform cachedTransform
	{
		get
		{
			if(_cachedTransform == null)
			{
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}

	public PoolManaged cachedPoolManaged
	{
		get
		{
			if(_cachedPoolManaged == null)
			{
				_cachedPoolManaged = GetComponent<PoolManaged>();
			}
			return _cachedPoolManaged;
		}
	}

	public FiniteStateMachine cachedFSM
	{
		get
		{
			if(_cachedFSM == null)
			{
				_cachedFSM = GetComponent<FiniteStateMachine>();
			}
			return _cachedFSM;
		}
	}

	public Animation cachedAnimation
	{
		get
		{
			if(_cachedAnimation == null)
			{
				_cachedAnimation = GetComponentInChildren<Animation>();
			}
			return _cachedAnimation;
		}
	}

	public CharacterController characterController
	{
		get
		{
			if(_characterController == null)
			{
				_characterController = GetComponent<CharacterController>();
			}
			return _characterController;
		}
	}
}
