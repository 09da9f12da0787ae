/// <summary>
/// Immutable value that records one kill: the killer's and victim's player numbers and a wasMage
/// string. The constructor sets all three fields, and the getters only read them.
/// </summary>
public struct DeathPackage {
	private readonly int playerWhoKilled;
	private readonly int playerWhoDied;
	private readonly string wasMage;

	public DeathPackage(int playerWhoKilled, int playerWhoDied, string wasMage) {
		this.playerWhoKilled = playerWhoKilled;
		this.playerWhoDied = playerWhoDied;
		this.wasMage = wasMage;
	}

	public int PlayerWhoKilled {
		get { return playerWhoKilled; }
	}

	public int PlayerWhoDied {
		get { return playerWhoDied; }
	}

	public string WasMage {
		get { return wasMage; }
	}
}
