using UnityEngine;

/// <summary>
/// Has no behaviour.
/// </summary>
public class FetchProductPrices : MonoBehaviour
{	

	// Use this for initialization
	void Start ()
	{
	}
}
