/*
 * Keeps one persistent controller across scene loads and exposes static wrappers over the
 * social-service facade for dashboards, achievements, notifications and scores. Start builds the
 * facade and initialises it. Every wrapper does nothing in the editor. Outside it, the wrappers
 * need Start to have run, since they all call through the shared static facade.
 */
using UnityEngine;

public class OpenFeintController : MonoBehaviour {

  private const string  appName = "Defense zone";
  private const string  key = "YOUR_OPENFEINT_PRODUCT_KEY";
  private const string  secret = "YOUR_OPENFEINT_PRODUCT_SECRET";
  private const string  id = "YOUR_OPENFEINT_APP_ID";

  private static OpenFeintController instance;
  private static OpenFeintFacade openFeint;

  void Awake() {
    // The first instance survives scene loads; any later copy destroys its whole GameObject, so
    // only one facade owner exists.
    if(instance == null) {
      instance = this;
      DontDestroyOnLoad(this);
    }
    else {
      Destroy(this.gameObject);
    }
  }

  void Start() {
      openFeint = new OpenFeintFacade();
      Init();
  }

  public static void OpenDashboard()
  {
      // Open the OpenFeint dashboard.
      if (!Application.isEditor){
        openFeint.OpenDashboard();
      }
  }
  
  public static void LaunchDashboardWithLeaderboardID(int id)
  {
      // Open the OpenFeint dashboard. Jump straight to a particular leaderboard.
      if (!Application.isEditor){
        openFeint.LaunchDashboardWithLeaderboardID("" + id);
      }
  }
  
  public static void UnlockAchievement(int id)
  {
      // Unlock an achievement.
      if (!Application.isEditor){
        openFeint.UnlockAchievement(id);
      }
  }
  
  public static void UpdateAchievement(int id, float pr)
  {
      // Update (which is to say, set) an achievement's progress out of 100%.
      if (!Application.isEditor){
        openFeint.UpdateAchievement(id, pr, true);
      }
  }
  
  public static void InGameNotificationHighScores(int highest){
      if (!Application.isEditor){
        openFeint.InGameNotification("Highest score:" + highest, "");
      }
  }

  public static void Init(){
    if (!Application.isEditor){
      // Init runs only when the user is neither logged in nor already initialised, so repeat calls
      // do not initialise again.
      if (!openFeint.isUserLoggedIn() && !openFeint.isInitialized()){
        openFeint.Init(appName, key, secret, id, 1);
      }
    }
  }

  public static void ReportScore(int score, string leaderboard){
      if (!Application.isEditor){
        // When no user is logged in, the score is neither sent nor kept here.
        if (openFeint.isUserLoggedIn()) { // 如果登入
          openFeint.SubmitScore(leaderboard, score);
        }
      }
  }

	// 显示排行榜，转到首页
  public static void ViewDashboard(){
      if (!Application.isEditor){
        openFeint.OpenDashboard();
      }
  }
}
