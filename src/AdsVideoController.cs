using UnityEngine;
using Facebook.Unity;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Heyzap;
public class AdsVideoController : MonoBehaviour {
	public static Player _Player;
	static HZIncentivizedAd.AdDisplayListener pl;
	void Awake(){
		// The rewarded ad is prefetched on Awake so it has time to load before ShowAds checks
		// IsAvailable.
		HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		HZIncentivizedAd.Fetch();
		if (!FB.IsInitialized) {
			// Initialize the Facebook SDK
			FB.Init(InitCallback, OnHideUnity);
		} else {
			// Already initialized, signal an app activation App Event
			FB.ActivateApp();
		}
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		// Override default settings and use the newly created object:
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.Activate();
	}
	// Use this for initialization
	void Start () {
		RequestInterstitial();
	}
	private void OnHideUnity(bool isGameShown) {
	}

	private void InitCallback ()
	{
		if (FB.IsInitialized) {
			// Signal an app activation App Event
			FB.ActivateApp();
		} else {
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}
	public static void LoadVideoAds(){
		HZIncentivizedAd.Fetch();
	}

	public static void RequestInterstitial(){
		HZInterstitialAd.Fetch();
	}

	/// <summary>
	/// After an interstitial is shown, the next one is fetched right away so a later call has one
	/// ready.
	/// </summary>
	public static void ShowAdFull(){
		HZInterstitialAd.Show();
		HZInterstitialAd.Fetch();
	}
	/// <summary>
	/// Shows a rewarded video if one is loaded, and refetches in both branches so the next request
	/// can succeed.
	/// </summary>
	public static void ShowAds(){
		
		if(HZIncentivizedAd.IsAvailable()){

			HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag)
			{
				if ( adState.Equals("incentivized_result_complete") ) {
					// The user has watched the entire video and should be given a reward.
					if(Application.systemLanguage == SystemLanguage.Vietnamese){
						MobileNativeMessage message = new MobileNativeMessage("Chúc mừng","Chúc mừng bạn đã nhận quà thành công!");
					}else{
						MobileNativeMessage message = new MobileNativeMessage("Congratulations","The Gift has been received successfully!");
					}
					// GameManager.BonusGift must be set before the call: 0 gives 5000 coins, 1
					// gives 15 gems, 2 or 3 continue the run through _Player.
					if(GameManager.BonusGift==0){
						GameManager.totalCoin +=5000;
					}
					else if(GameManager.BonusGift==1){
						GameManager.totalGem +=15;
					}else if(GameManager.BonusGift==2){
						// _Player must be assigned before a continue reward is granted, or this
						// throws.
						_Player.ContinueSuccessAds();
					}
					else if(GameManager.BonusGift==3){
						_Player.ContinueSuccessAds();
					}
				}

				if ( adState.Equals("incentivized_result_incomplete") ) {
					// The user did not watch the entire video and should not be given a reward.
					if(Application.systemLanguage == SystemLanguage.Vietnamese){
						MobileNativeMessage message = new MobileNativeMessage("Lỗi","Không hoàn thành Video! Xin thử lại");
					}else{
						MobileNativeMessage message = new MobileNativeMessage("Opps","Not completed Ads! Please try again!");
					}	
				}
			};

			// The listener is set again on every call, so each show applies the BonusGift value
			// current when the video completes.
			HZIncentivizedAd.SetDisplayListener( listener );
			HZIncentivizedAd.Show();
			LoadVideoAds();

		}else{
			if(Application.systemLanguage == SystemLanguage.Vietnamese){
				MobileNativeMessage message = new MobileNativeMessage("Lỗi","Không thể nhận video. Xin quay lại sau!");
			}else{
				MobileNativeMessage message = new MobileNativeMessage("Opps","Faild to load ads! Please try again later!");
			}
			LoadVideoAds();
		}
	}
}
