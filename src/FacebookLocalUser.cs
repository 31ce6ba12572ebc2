/// <summary>
/// A FacebookUser that also carries an email, built from a parsed user plus email for the signed-in
/// player.
/// </summary>
public class FacebookLocalUser : FacebookUser
{
	private string email;
	
	public FacebookLocalUser(ulong fbId, string fbName, string fbPicURL, string fbEmail) 
		: base(fbId, fbName, fbPicURL)
	{
		email = fbEmail;
	}
	
	public FacebookLocalUser(FacebookUser user, string fbEmail) 
		: this(user.FacebookId, user.FacebookName, user.FacebookProfilePicURL, fbEmail)
	{}
	
	public string Email { get { return email; } } 
}
