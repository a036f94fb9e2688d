/*
 * Exercises the in-app store, the ad video gift, the startup services and the connection check,
 * mostly by reading the messages they write to the captured log. The store controller's static
 * fields are cleared for each test, so the first Buy finds the store uninitialized and a single
 * engine step runs initialization. A purchase that reaches payment is still refused by the receipt
 * check. Crediting is therefore reached by calling the private BuySuccess through reflection.
 */
using System.Reflection;
using Heyzap;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests : ShopHost
{
    const string Pack80 = InappController.item_80diamond;

    public ServiceTests()
    {
        // Clearing the static store fields makes each test begin with an uninitialized store, as
        // the first Buy below expects.
        InappController.m_StoreController = null;
        InappController.m_StoreExtensionProvider = null;
    }

    [Fact]
    public void StoreRegistersProductsAndAnUnpaidPurchaseCreditsNothing()
    {
        InappController.Buy(Pack80);
        Assert.Contains("BuyProductID FAIL. Not initialized.", log.ToString());
        // One step runs initialization, after which the products are registered, with the VIP item
        // as non-consumable.
        Engine.Step(0.02f);
        Assert.Equal(ProductType.NonConsumable, InappController.m_StoreController.products.WithID(InappController.item_Vip).definition.type);
        Assert.NotNull(InappController.m_StoreController.products.WithID(InappController.item_5000diamond));
        // An id the store does not know is refused with its own message.
        InappController.Buy("com.example.unknown");
        Assert.Contains("either is not found", log.ToString());

        // Store button 0 and item 3 start purchases of the 80-gem pack and of VIP. Both fail
        // unpaid, so gems stay at 10 and VIP stays off.
        var store = Open<DiamonAndGoldShopController>(Shop(), 3);
        Click(store, "OnclickBuyDiamon", 0);
        Click(store, "OnclickBuyItem", 3);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: '" + Pack80 + "'", log.ToString());
        Assert.Contains("OnPurchaseFailed: FAIL. Product: '" + InappController.item_Vip + "'", log.ToString());
        Assert.Equal(10, GameManager.totalGem);
        Assert.False(GameManager.isVip);
        InappController.RestorePurchases();
        Assert.Contains("Not supported on this platform", log.ToString());
    }

    [Fact]
    public void PaidPurchaseIsRefusedByTheReceiptCheck()
    {
        Engine.Step(0.02f);
        // PayNextPurchase lets the store pay once. The receipt check still rejects the purchase,
        // so the log shows both the completion and the failure, and gems stay at 10.
        UnityPurchasing.PayNextPurchase();
        InappController.Buy(Pack80);
        Assert.Contains("Error: Payment failed!", log.ToString());
        Assert.Contains("purchase of " + Pack80 + " Complete", log.ToString());
        Assert.Equal(10, GameManager.totalGem);
        // With the language set to Vietnamese, the failure message is written in that language.
        Application.systemLanguage = SystemLanguage.Vietnamese;
        UnityPurchasing.PayNextPurchase();
        InappController.Buy(InappController.item_Vip);
        Assert.Contains("Không thành công!", log.ToString());
        Assert.False(GameManager.isVip);
    }

    [Fact]
    public void BehindTheReceiptCheckPacksPayGemsAndASecondVipShowsTheNotice()
    {
        // BuySuccess is private, so reflection reaches crediting without passing the receipt
        // check.
        var buySuccess = typeof(InappController).GetMethod("BuySuccess", BindingFlags.Static | BindingFlags.NonPublic);
        // The 450 pack adds to the first 10 gems: 10 + 450 = 460.
        buySuccess.Invoke(null, new object[] { InappController.item_450diamond });
        Assert.Equal(460, GameManager.totalGem);
        buySuccess.Invoke(null, new object[] { InappController.item_Vip });
        Assert.True(GameManager.isVip);
        Assert.Null(Live<Notifice>());
        // A second VIP purchase changes no state; after a step it shows a notice of type 3, and OK
        // removes the notice.
        buySuccess.Invoke(null, new object[] { InappController.item_Vip });
        Engine.Step(0.02f);
        var notice = Live<Notifice>();
        Assert.Equal(3, notice.type);
        Assert.Equal("VIP is already active", notice.textMesh.text);
        Click(notice, "OnclickOK");
        Engine.Step(0.02f);
        Assert.Null(Live<Notifice>());
    }

    [Fact]
    public void GiftVideoPaysOnlyWhenWatched()
    {
        // These lines are logged while the host is built, before the test body runs.
        Assert.Contains("Heyzap: started for", log.ToString());
        Assert.True(Facebook.Unity.FB.IsInitialized);
        Assert.Contains("FB: app activated", log.ToString());
        Assert.Contains("Play Games: platform activated", log.ToString());

        var gift = Open<Gift>(Shop(), 6);
        int coins = GameManager.totalCoin, gems = GameManager.totalGem;
        // BonusGift picks the reward: 0 means 5000 coins, any other value 15 gems, and only the
        // matching icon shows.
        bool coin = GameManager.BonusGift == 0;
        Assert.Equal(coin, gift.Coin.activeSelf);
        Assert.Equal(!coin, gift.Gem.activeSelf);
        Click(gift, "OnclickWatch");
        Assert.Equal(coin ? coins + 5000 : coins, GameManager.totalCoin);
        Assert.Equal(coin ? gems : gems + 15, GameManager.totalGem);
        Assert.Contains("Congratulations: The Gift has been received successfully!", log.ToString());

        // LeaveNextUnwatched makes the next ad end unwatched, which logs a message and pays
        // nothing.
        HZIncentivizedAd.LeaveNextUnwatched();
        AdsVideoController.ShowAds();
        Assert.Contains("Opps: Not completed Ads!", log.ToString());
        Assert.Equal(coin ? coins + 5000 : coins, GameManager.totalCoin);
    }

    [Fact]
    public void NoAdFetchedShowsTheFailureMessage()
    {
        // With the engine reset, no ad is loaded, so ShowAds logs the load failure and coins stay
        // at 6800.
        Engine.Reset();
        AdsVideoController.ShowAds();
        Assert.Contains("Opps: Faild to load ads!", log.ToString());
        Assert.Equal(6800, GameManager.totalCoin);
    }

    [Fact]
    public void ConnectionCheckReadsTheFirst80CharactersOfA2xxBody()
    {
        var listener = new System.Net.HttpListener();
        // A random port between 20000 and 40000 is used, and the server answers exactly two
        // requests before its task ends.
        int port = new System.Random().Next(20000, 40000);
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        var server = System.Threading.Tasks.Task.Run(() =>
        {
            for (int i = 0; i < 2; i++)
            {
                var c = listener.GetContext();
                // /ok answers 200 and any other path 404, both with a body of 100 characters.
                c.Response.StatusCode = c.Request.Url.AbsolutePath == "/ok" ? 200 : 404;
                var body = System.Text.Encoding.UTF8.GetBytes(new string('x', 100));
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }
        });
        // A 2xx body is cut to its first 80 characters; a 404 gives an empty string.
        Assert.Equal(new string('x', 80), CheckMyConnection.GetHtmlFromUri("http://127.0.0.1:" + port + "/ok"));
        Assert.Equal("", CheckMyConnection.GetHtmlFromUri("http://127.0.0.1:" + port + "/missing"));
        server.Wait(5000);
        listener.Stop();
        // After the listener stops, the failed request also gives an empty string.
        Assert.Equal("", CheckMyConnection.GetHtmlFromUri("http://127.0.0.1:" + port + "/ok"));
    }
}
