using UnityEngine;

/**
<summary> Used to randomize the spawn points for the players and generates
random spawn points if the map does not have any.</summary>
**/
public static class SpawnPointManager {

	/**
	<summary> Gets a spawnpoint for a player/tome in the game. In case there
	are spawnpoints placed on the map, it iterates through a randomly
	shuffled list of spawnpoints and returns the first of them that is free of
	any objects inside a certain radius. If all the spawnpoints on the map
	have objects in ranges of them, writes a warning to the console and runs
	GetGeneratedSpawnPoint.</summary>
	<param name="isTome">Instructs whether a tome or a player is
	being spawned.</param>
	**/
	public static Vector2 GetRandomSpawnpoint(bool isTome = false)
	{
		// Finds a list of spawnpoint objects by tag
		GameObject[] spawnPoints;
		if (isTome) {
			spawnPoints = GameObject.FindGameObjectsWithTag("TomeSpawnPoint");
		} else {
			spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");
		}
		
		if (spawnPoints.Length <= 0) {
			// Generates a random spawnpoint if the map does not have
			// existing ones.
			return GetGeneratedSpawnPoint(isTome);
		}
		
		//Fisher-Yates algorithm
	    System.Random rng = new System.Random();
	    int n = spawnPoints.Length;
    	while (n > 1) {
        	// Next uses n before the decrement, so k can equal the slot being filled and an
        	// element may stay put.
        	int k = rng.Next(n--);
        	GameObject temp = spawnPoints[n];
        	spawnPoints[n] = spawnPoints[k];
        	spawnPoints[k] = temp;
    	}
	
	
		// Goes through the list of spawnpoints
		for (int i = 0; i < spawnPoints.Length; i++) {
			// Ignores spawnpoints that have objects in range
			float radius;
			// Both branches use 3.5, so tomes and players currently need the same clearance.
			if (isTome) {
				radius = 3.5f;
			} else {
				radius = 3.5f;
			}
			if (!isPlayerInRadiusAtPoint((Vector2) spawnPoints[i].transform.position, radius)) {
				return (Vector2) spawnPoints[i].transform.position;
			}
		}
		
		// If no spawnpoint is free, writes a warning and returns a
		// generated point.
		Debug.LogWarning("No empty spawnpoints found");
		return GetGeneratedSpawnPoint(isTome);
		
	}
	
	/**
	<summary> Generates a random spawnpoint at any location on the map considering
	the radius defined inside the method.</summary>
	<param name="isTome">Instructs whether a tome or a player is
	being spawned.</param>
	**/
	public static Vector2 GetGeneratedSpawnPoint(bool isTome)
	{
		float radius;
		if (isTome) {
			radius = 3.5f;
		} else {
			radius = 3.5f;
		}
		
		Vector2 point;
		
		do {
		do {		
		// The int overload excludes the maximum, giving whole-unit points with x from -48 to 47
		// and y from -25 to 24.
		point = new Vector2(Random.Range(-48,48), Random.Range(-25,25));
		} while (Mathf.Abs(point.x) < 11 && point.y > 16);
		} while (isPlayerInRadiusAtPoint(point, radius));
		return point;
	}
	
	/**
	<summary> Checks whether there are any objects of interest inside a given 
	radius at a given location.</summary>
	<param name="point">Point to be checked for intruding objects.</param>
	<param name="radius">Distance to check from the point.</param>
	**/
	private static bool isPlayerInRadiusAtPoint(Vector2 point, float radius)
	{
		Collider2D[] colliders = Physics2D.OverlapCircleAll(point, radius);
		
		foreach (Collider2D c in colliders)
		{	//Any of these is true => not a spawnpoint
			// "Player" plus one character matches tags like "Player1"; tags of any other length
			// are not treated as players.
			if (c.CompareTag("Spawn Cloud") ||	//Spawn Cloud
				c.tag.Length == 7 && c.tag.Substring(0, 6) == "Player" ||	//Player 1-4
				c.CompareTag("Tome") ||			//Tome
				c.CompareTag("Collision") ||	//Collider (walls)
				c.CompareTag("Power Up") ||		//Power Up
				c.CompareTag("Projectile"))		//Projectile
			{
				return true; //if yes, then it's an invalid spawn point
			}
		}
		
		return false; //if no, then it's a valid spawn point
	}
}
