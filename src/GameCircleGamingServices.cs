/*
 * Tracks GameCircle readiness through GameCircleManager events, which are subscribed only while
 * the component is enabled. A not-ready event clears the flag and triggers another init, and
 * Authenticate limits these retries with connectAttempt.
 */
using UnityEngine;

public class GameCircleGamingServices : GamingServicesProvider {
	private const string LeaderboardID = "com_brinerex_explosions_score";
	private const int CONNECT_ATTEMPTS = 5;
	private int connectAttempt = 0;
	private bool serviceReady = false;

	void OnEnable()
	{
		GameCircleManager.serviceReadyEvent += serviceReadyEvent;
		GameCircleManager.serviceNotReadyEvent += serviceNotReadyEvent;
	}
	
	
	void OnDisable()
	{
		GameCircleManager.serviceReadyEvent -= serviceReadyEvent;
		GameCircleManager.serviceNotReadyEvent -= serviceNotReadyEvent;
	}

	void serviceReadyEvent()
	{
		
		serviceReady = true;
	}
	
	void serviceNotReadyEvent( string param )
	{
		serviceReady = false;
		Authenticate();
	}

	public override bool IsAuthenticated {
		get {
			return serviceReady;
		}
	}

	public override void Authenticate() {
		// The counter is checked before it is incremented, so with CONNECT_ATTEMPTS at 5, init
		// runs for counts 0 through 5 (six times), and every later call returns at once.
		if(connectAttempt > CONNECT_ATTEMPTS) {
			return;
		}
		
		connectAttempt++;
		
		GameCircle.init(false, true, false, false);
	}
	
	public override bool CanShowLeaderboards {
		get {
			return true; 
		}
	}
	
	public override void ShowLeaderboards() {
		if(!serviceReady) {
			Authenticate();
		}
		
		// The overlay is requested at once, even if Authenticate has only just started an init.
		GameCircle.showLeaderboardsOverlay();
	}

	public override void ReportLeaderboardScore (int score)
	{
		GameCircle.submitScore(LeaderboardID, score);
	}
}
