// Stand-in for UniRate (the rate-this-app prompt): the prompt opens and waits for the host's answer.
using UnityEngine;

public class UniRate
{
    public delegate void OnUserAttemptToRateDelegate();
    public event OnUserAttemptToRateDelegate OnUserAttemptToRate;

    static UniRate instance;
    public static UniRate Instance
    {
        get
        {
            if (instance == null) Engine.resets.Add(() => instance = null);
            return instance ?? (instance = new UniRate());
        }
    }

    /// <summary>Whether a prompt is open and waiting for the player.</summary>
    public bool isPromptOpen { get; private set; }

    public void PromptIfNetworkAvailable()
    {
        isPromptOpen = true;
        Debug.Log("UniRate: rate prompt shown");
    }

    /// <summary>The player's answer to the open prompt: rate, or not now.</summary>
    public void AnswerPrompt(bool rate)
    {
        if (!isPromptOpen) return;
        isPromptOpen = false;
        if (rate) OnUserAttemptToRate?.Invoke();
    }
}
