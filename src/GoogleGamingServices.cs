/// <summary>
/// Gaming services provider with no working features: it reports no login and no leaderboards, and
/// its methods do nothing.
/// </summary>
public class GoogleGamingServices : GamingServicesProvider {
	public override bool IsAuthenticated {
		get {
			return false; 
		}
	}
	
	public override void Authenticate() {
			
	}
	
	public override bool CanShowLeaderboards {
		get {
			return false; 
		}
	}
	
	public override void ShowLeaderboards() {
	} 
	
	public override void ReportLeaderboardScore (int score)
	{

	}
}
