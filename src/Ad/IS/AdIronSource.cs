/*
 * Keeps one persistent ad manager object. The first instance survives scene loads and starts the
 * IronSource SDK with rewarded video, interstitial and banner units. Any later duplicate destroys
 * itself before reaching the init call.
 */
using UnityEngine;
using UnityEngine.Events;

namespace UnityGame.Ad.IS
{
/// <summary>
/// AdManager for IronSource
/// </summary>
public class AdIronSource : MonoBehaviour
{
	private static AdIronSource _Instance;


	private void Awake()
	{
		if (_Instance == null) {
			_Instance = this;
			DontDestroyOnLoad(base.gameObject);
		} else {
			Destroy(base.gameObject);
			return;
		}
		IronSource.Agent.init("YOUR_IRONSOURCE_APP_KEY", new[]
		{
			IronSourceAdUnits.REWARDED_VIDEO, 
			IronSourceAdUnits.INTERSTITIAL, 
			IronSourceAdUnits.BANNER
		});
	}

	private void OnApplicationPause(bool isPaused)
	{
		IronSource.Agent.onApplicationPause(isPaused);
	}
}
}
