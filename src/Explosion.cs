using UnityEngine;

/// <summary>
/// A blast: it goes off when it appears, telling every listener (weapon crates) who set it off.
/// </summary>
public class Explosion : MonoBehaviour
{
	public CharacterBase characterOwner;

	void Start()
	{
		EventManager<Explosion>.Broadcast(GAME_EVENTS.GAMEPLAY_EXPLOSION, this, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
