/// <summary>A striker of a head-to-head match on one device; each side drags on its half of the screen.</summary>
public class TableTennisHToHPlayer : TennisPlayers
{
    public PlayerSide playerSide;
}
