/*
 * Polls the shared InAppPurchase instance each frame for the current product's price and writes it
 * to the label once a non-empty string arrives, then disables itself so Update stops. Until then
 * an optional dot animation runs; assigning ProductIdentifier re-arms loading and re-enables the
 * component.
 */
using UnityEngine;

public class InAppPriceDisplay : MonoBehaviour
{
	public UILabel Target;
	public bool showLoadingAnimation = true;
	
	private string productIdentifier;
	private bool loading = true;
	
	private int loadingStage;
	/// <summary>
	/// Frames wrap after the fourth entry; the counter is incremented before use, so from 0 the
	/// label shows "..", "...", "..", ".", then repeats.
	/// </summary>
	private readonly string[] LoadingStages = {
		".",
		"..",
		"...",
		"..",
	};
	
	const float TextUpdateInterval = 0.25f;
	
	float lastTextSwitch = 0;
	
	public string ProductIdentifier
	{
		get
		{
			return productIdentifier;
		}
		set
		{
			productIdentifier = value;
			loading = true;
			enabled = true;
		}
	}
	
	void Start()
	{
		if (showLoadingAnimation)
		{
			Target.text = string.Empty;
		}
		
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!loading || Application.internetReachability == NetworkReachability.NotReachable)
		{
			return;
		}
		
		if (!string.IsNullOrEmpty(productIdentifier))
		{
            string price= InAppPurchase.instance.GetPrice(productIdentifier);
            // An empty string means the price is not known yet, so loading stays true and polling
            // continues.
            if (price.Length > 0)
			{
				loading = false;
				Target.text = price;
				enabled = false;
			}
		}
		
		if (loading && showLoadingAnimation && Time.realtimeSinceStartup - lastTextSwitch > TextUpdateInterval)
		{
			lastTextSwitch = Time.realtimeSinceStartup;
			
			if (string.IsNullOrEmpty(productIdentifier))
			{
				Debug.Log("ProductIdentifier is null");
				Target.text = string.Empty;
			}
			else
			{
				loadingStage++;
				if (loadingStage >= LoadingStages.Length)
				{
					loadingStage = 0;
				}
				
				Target.text = LoadingStages[loadingStage];
			}
		}
	}
}
