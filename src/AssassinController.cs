using UnityEngine;

/// <summary>
/// Sits on the level's Assassin. A step that ends on a teleport tile goes on to its partner tile,
/// and standing on the end tile completes the level.
/// </summary>
public class AssassinController : MonoBehaviour {

	public static AssassinController ac;
	/// <summary>
	/// True while the assassin stands on the end tile; MissionScript reads it.
	/// </summary>
	public static bool playerOnEndTile;

	public Transform endTile;
	/// <summary>
	/// Teleport tiles in pairs: tile 0 with tile 1, tile 2 with tile 3, and so on.
	/// </summary>
	public Transform[] teleportTiles;

	void Awake () {
		ac = this;
		playerOnEndTile = false;
	}

	// Update is called once per frame
	void Update () {
		if(transform.position == endTile.position)
		{
			playerOnEndTile = true;
			// MissionScript starts the level's completion once saved is set.
			MissionScript.saved = true;
		}
		else
		{
			playerOnEndTile = false;
		}
	}

	/// <summary>
	/// Called by ControllerScript with the destination of an accepted step. A destination on a
	/// teleport tile is moved to the partner tile.
	/// </summary>
	public void checkTeleport(Vector3 endPos) {
		for(int i = 0; i < teleportTiles.Length; i++)
		{
			if(endPos == teleportTiles[i].position)
			{
				int partner = (i % 2 == 0) ? i + 1 : i - 1;
				ControllerScript.endPos = teleportTiles[partner].position;
				MusicScript.music.makeTeleportSound();
				return;
			}
		}
	}
}
