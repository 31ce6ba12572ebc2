/// <summary>
/// Contract for a store's sign-in and leaderboard service; a score can be reported whether or not
/// sign-in has succeeded.
/// </summary>
public abstract class GamingServicesProvider {
	public abstract bool IsAuthenticated {get;}
	public abstract void Authenticate();
	
	public abstract bool CanShowLeaderboards {get;}
	public abstract void ShowLeaderboards();
	
	public abstract void ReportLeaderboardScore(int score);
}

public class NullGamingServices : GamingServicesProvider {
	public override bool IsAuthenticated { get { return false; } }
	public override void Authenticate () {}
	
	public override bool CanShowLeaderboards { get { return false; } }
	public override void ShowLeaderboards() {} 
	
	public override void ReportLeaderboardScore (int score) {}
}
