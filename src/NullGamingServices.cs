/// <summary>
/// Gaming services provider that is never authenticated, offers no leaderboards and ignores every
/// call.
/// </summary>
public class NullGamingServices : GamingServicesProvider {
	public override bool IsAuthenticated { get { return false; } }
	public override void Authenticate () {}
	
	public override bool CanShowLeaderboards { get { return false; } }
	public override void ShowLeaderboards() {} 
	
	public override void ReportLeaderboardScore (int score) {}
}
