/*
 * Each time it is enabled, picks one of eight sword or gun icons at random, shows it, and records
 * the matching bonus type and item id in GameManager.
 */
using UnityEngine;

public class QuestionVideoAds : MonoBehaviour {
    public tk2dSprite sprite;
    private int random;
    private string[] namesprite = { "drop_icon_sword3", "drop_icon_sword4", "drop_icon_sword5", "drop_icon_sword6", "drop_icon_gun3", "drop_icon_gun4", "drop_icon_gun5", "drop_icon_gun6" };
    void OnEnable()
    {
        random = Random.Range(0, 8);
        sprite.SetSprite(namesprite[random]);
        // Indexes 0–3 are swords (BonusGift 2), 4–7 guns (BonusGift 3).
        if(random < 4)
        {
            GameManager.BonusGift = 2;
        }
        else
        {
            GameManager.BonusGift = 3;
        }
        // Example: random 5 sets FakeIdGun to 3; only one of the two ids changes per call.
        switch(random)
        {
            case 0: GameManager.FakeIdSword = 2; break;
            case 1: GameManager.FakeIdSword = 3; break;
            case 2: GameManager.FakeIdSword = 4; break;
            case 3: GameManager.FakeIdSword = 5; break;
            case 4: GameManager.FakeIdGun = 2; break;
            case 5: GameManager.FakeIdGun = 3; break;
            case 6: GameManager.FakeIdGun = 4; break;
            case 7: GameManager.FakeIdGun = 5; break;
        }
    }
}
