/*
 * Keeps the game's progress, held in GameManager's static fields, through ES2 calls. Awake keeps
 * one instance across scenes and calls LoadGame, which reads each key back into GameManager. On
 * first run, the current field value is used as the default and written. SaveAllGame writes the
 * same keys back and runs whenever the app is paused or quits; it is public and static, so other
 * code can call it too. Thirteen ints, thirteen int arrays and one bool are kept, and the key
 * names in SaveAllGame and LoadGame must stay identical.
 */
using UnityEngine;

public class SaveGameController : MonoBehaviour
{
    public static SaveGameController instance;
    void Awake()
    {
        // A second copy, such as one created when the first scene loads again, destroys itself
        // before loading. So LoadGame runs only for the instance that survives.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;                                                          
        }
        instance = this;                                                        
        DontDestroyOnLoad(gameObject);                                             
        // Loading in Awake fills GameManager before any Start method runs, so code that reads
        // saved values in Start sees them.
        LoadGame();                                                                
    }
    static void SaveInt(int value, string key) { ES2.Save(value, key); }
    /// <summary>
    /// Each Get helper first writes the passed-in value when the key is missing, then reads the
    /// key. On first run it returns that value and stores it; after that, the stored value wins.
    /// </summary>
    static int GetInt(int value, string key) { if (!ES2.Exists(key)) SaveInt(value, key); return ES2.Load<int>(key); }
    static void SaveArrayInt(int[] value, string key) { ES2.Save(value, key); }
    /// <summary>
    /// Arrays come back at their stored length. If the GameManager default has 30 entries but an
    /// older save holds 20, LoadGame replaces the 30-entry array with the 20-entry one.
    /// </summary>
    static int[] GetArrayInt(int[] value, string key) { if (!ES2.Exists(key)) SaveArrayInt(value, key); return ES2.LoadArray<int>(key); }
    static void SaveBoolean(bool value, string key) { ES2.Save(value, key); }
    static bool GetBoolean(bool value, string key) { if (!ES2.Exists(key)) SaveBoolean(value, key); return ES2.Load<bool>(key); }

    // Check vai tro app su dung
    void OnApplicationPause(bool statusPause)
    {
        // Only the pause event, with statusPause true, saves. Resuming passes false and does
        // nothing.
        if (statusPause)
        {
            SaveAllGame();
        }
    }

    // Check vai tro app su dung
    void OnApplicationQuit()
    {
        // Writes everything again on quit, even if a pause already saved it.
        SaveAllGame();
    }
    /// <summary>
    /// Writes every tracked GameManager value, including totalGem and isVip changed by purchases. A
    /// key added here needs a matching line in LoadGame to be read back.
    /// </summary>
    public static void SaveAllGame()
    {
        SaveInt(GameManager.rate, "rate");      
        SaveInt(GameManager.key_sound, "key_sound");
        SaveInt(GameManager.key_stage, "key_stage");                                          
        SaveInt(GameManager.idSword, "idSword");                                                
        SaveInt(GameManager.idGun, "idGun");                                                      
        SaveInt(GameManager.idPlayer, "idPlayer");                                         
        SaveInt(GameManager.totalCoin, "totalCoin");                                                
        SaveInt(GameManager.totalGem, "totalGem");                                                  
        SaveInt(GameManager.totalUnitBattle, "totalUnitBattle");                                   
        SaveInt(GameManager.Tutorial, "Tutorial");                                                  
        SaveInt(GameManager._saveDay, "_saveDay");                                                   
        SaveInt(GameManager.countAds, "countAds");                                                 
        SaveInt(GameManager.countEnemy, "countEnemy");                                          

        SaveArrayInt(GameManager.unitListBattle, "unitListBattle");                                   
        SaveArrayInt(GameManager.levelCharacter, "levelCharacter");                                 
        SaveArrayInt(GameManager.levelWeapon, "levelWeapon");                                      
        SaveArrayInt(GameManager.levelUnit, "levelUnit");                                        
        SaveArrayInt(GameManager.levelTower, "levelTower");                                       
        SaveArrayInt(GameManager.numberMaxUnit, "numberMaxUnit");                                   
        SaveArrayInt(GameManager.numberItems, "numberItems");                                       
        SaveArrayInt(GameManager.BonusDailyRewards, "BonusDailyRewards");                          
        SaveArrayInt(GameManager.receiveMision, "receiveMision");                                  
        SaveArrayInt(GameManager.progressMision, "progressMision");                                  
        SaveArrayInt(GameManager.star, "star");                                                    
        SaveArrayInt(GameManager.BonusStage, "BonusStage");                                        
        SaveArrayInt(GameManager.BonusGiftcode, "BonusGiftcode");                                
        SaveBoolean(GameManager.isVip, "isVip");                                                      
    }
    /// <summary>
    /// Reads the same keys, in the same order, that SaveAllGame writes. Each line overwrites the
    /// GameManager field with the stored value, or keeps the current value when the key is new.
    /// </summary>
    public static void LoadGame()
    {
        GameManager.rate = GetInt(GameManager.rate, "rate");                   
        GameManager.key_sound = GetInt(GameManager.key_sound, "key_sound");
        GameManager.key_stage = GetInt(GameManager.key_stage, "key_stage");                                      
        GameManager.idSword = GetInt(GameManager.idSword, "idSword");                                          
        GameManager.idGun = GetInt(GameManager.idGun, "idGun");                                            
        GameManager.idPlayer = GetInt(GameManager.idPlayer, "idPlayer");                                    
        GameManager.totalCoin = GetInt(GameManager.totalCoin, "totalCoin");                                   
        GameManager.totalGem = GetInt(GameManager.totalGem, "totalGem");                                     
        GameManager.totalUnitBattle = GetInt(GameManager.totalUnitBattle, "totalUnitBattle");                
        GameManager.Tutorial = GetInt(GameManager.Tutorial, "Tutorial");                                     
        GameManager._saveDay = GetInt(GameManager._saveDay, "_saveDay");                                   
        GameManager.countAds = GetInt(GameManager.countAds, "countAds");                                  
        GameManager.countEnemy = GetInt(GameManager.countEnemy, "countEnemy");                            

        GameManager.unitListBattle = GetArrayInt(GameManager.unitListBattle, "unitListBattle");    
        GameManager.levelCharacter = GetArrayInt(GameManager.levelCharacter, "levelCharacter");    
        GameManager.levelWeapon = GetArrayInt(GameManager.levelWeapon, "levelWeapon");                 
        GameManager.levelUnit = GetArrayInt(GameManager.levelUnit, "levelUnit");                     
        GameManager.levelTower = GetArrayInt(GameManager.levelTower, "levelTower");                 
        GameManager.numberMaxUnit = GetArrayInt(GameManager.numberMaxUnit, "numberMaxUnit");         
        GameManager.numberItems = GetArrayInt(GameManager.numberItems, "numberItems");             
        GameManager.BonusDailyRewards = GetArrayInt(GameManager.BonusDailyRewards, "BonusDailyRewards");     
        GameManager.receiveMision = GetArrayInt(GameManager.receiveMision, "receiveMision");                 
        GameManager.progressMision = GetArrayInt(GameManager.progressMision, "progressMision");            
        GameManager.star = GetArrayInt(GameManager.star, "star");                                         
        GameManager.BonusStage = GetArrayInt(GameManager.BonusStage, "BonusStage");                      
        GameManager.BonusGiftcode = GetArrayInt(GameManager.BonusGiftcode, "BonusGiftcode");           
        // isVip uses the Boolean helper. Its first-run default is whatever GameManager.isVip holds
        // when LoadGame runs.
        GameManager.isVip = GetBoolean(GameManager.isVip, "isVip");                                       
    }
}
