using UnityEngine;

/// <summary>
/// A blast: it goes off when it appears, telling every listener (weapon crates) who set it off;
/// those within radius of it are hit.
/// </summary>
public class Explosion : MonoBehaviour
{
	public CharacterBase characterOwner;
	public float radius;

	void Start()
	{
		EventManager<Explosion>.Broadcast(GAME_EVENTS.GAMEPLAY_EXPLOSION, this, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
