using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Lose menu; CrrStage must be set so that Replay reloads the same stage.
/// </summary>
public class SystemLose : MonoBehaviour
{
    public int CrrStage;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnclickBack()
    {
        SceneManager.LoadScene("SelectMap");

    }
    void OnclickReplay()
    {
        GameManager.stage = CrrStage;
        SceneManager.LoadScene("GamePlay");
    }
    void OnclickMenu()
    {
        SceneManager.LoadScene("Shop");
    }
}
