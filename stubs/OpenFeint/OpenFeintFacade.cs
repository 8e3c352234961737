// Stand-in for OpenFeint, a sign-in and leaderboard service that cannot be reached: nobody is ever
// logged in, Init marks it initialised, and every call is printed with its values.
using UnityEngine;

public class OpenFeintFacade
{
    bool initialized;

    static void Call(string call) => Host.Print("OpenFeint: " + call);

    public void Init(string appName, string key, string secret, string id, int flags)
    {
        Call("Init(" + appName + ", " + id + ")");
        initialized = true;
    }

    public bool isUserLoggedIn()
    {
        Call("isUserLoggedIn() = false");
        return false;
    }

    public bool isInitialized() => initialized;

    public void OpenDashboard() => Call("OpenDashboard()");

    public void LaunchDashboardWithLeaderboardID(string id) => Call("LaunchDashboardWithLeaderboardID(" + id + ")");

    public void UnlockAchievement(int id) => Call("UnlockAchievement(" + id + ")");

    public void UpdateAchievement(int id, float progress, bool notify) =>
        Call("UpdateAchievement(" + id + ", " + progress + ", " + notify + ")");

    public void InGameNotification(string text, string image) => Call("InGameNotification(" + text + ")");

    public void SubmitScore(string leaderboard, int score) => Call("SubmitScore(" + leaderboard + ", " + score + ")");
}
