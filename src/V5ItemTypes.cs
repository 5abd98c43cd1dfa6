	/// <summary>
	/// Eight item kinds numbered zero to seven, from Begin through Freighter.
	/// </summary>
	public enum V5ItemTypes{
		Begin, End, Drone, Wraith, Snake, OrbBall, Turret, Freighter
	}
