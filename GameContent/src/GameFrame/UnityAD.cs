  /*
   * Keeps a persistent Unity Ads controller and grants gold for finished rewarded videos. The
   * first instance to start claims the static instance, survives scene loads, initializes
   * Advertisement and refreshes adReady every 5 seconds after a 1-second delay; later instances
   * skip this setup. When ADS reports its advertisement loaded, that one is shown instead and no
   * reward callback is attached here. Rewards add to PlayerPrefs Counts, scaled by the WatchTimes
   * count, and then refresh UIManager's gold display.
   */
  using UnityEngine;
  using UnityEngine.Advertisements;
  using System;
  using Random = System.Random;
  
  namespace GameFrame
  {
      public class UnityAD : MonoBehaviour
      {
          /// <summary>
          /// CheckIsReady writes this every 5 seconds. UIManager and UnityADPanel read it to show
          /// the ad button and the explain text.
          /// </summary>
          public static bool adReady = false;
          public static UnityAD instance = null;
          void Start()
          {
              if (instance == null)
              {
                  instance = this;
              }
              else
              {
                  return;
              }
              DontDestroyOnLoad(gameObject);
              Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
              // The method is invoked by its name string, so renaming CheckIsReady stops the
              // polling.
              InvokeRepeating("CheckIsReady", 1, 5);
          }
  
          void CheckIsReady()
          {
              adReady = Advertisement.IsReady();
          }
  
          /// <summary>
          /// Runs ac only when a Unity rewardedVideo finishes. A skipped or failed video, the ADS
          /// path or an unready video gives no callback.
          /// </summary>
          public static void WatchUnityAD(Action ac)
          {
              if (ADS.advertisementLoad())
              {
                  ADS.instance.advertisement.Show();
              }
              else if (Advertisement.IsReady("rewardedVideo"))
              {
                  var options = new ShowOptions
                  {
                      resultCallback = result =>
                      {
                          if (result == ShowResult.Finished)
                          {
                              ac();
                          }
                      }
                  };
                  if (ADS.advertisementLoad())
                  {
                      ADS.instance.advertisement.Show();
                  }
                  else
                  {
                      Advertisement.Show("rewardedVideo", options);
                  }
              }
          }
  
          /// <summary>
          /// counts 2 uses HandleShowResult and any other value uses HandleShowResult3. WatchTimes
          /// grows by one on each Unity video request, whether or not the video finishes, and an
          /// unset key reads 0 and becomes 1.
          /// </summary>
          public void ShowRewardedAd(int counts)
          {
              if (ADS.advertisementLoad())
              {
                  ADS.instance.advertisement.Show();
              }
              else if (Advertisement.IsReady("rewardedVideo"))
              {
                  if(counts==2)
                  {
                      var options = new ShowOptions { resultCallback = HandleShowResult };
                      if (ADS.advertisementLoad())
                      {
                          ADS.instance.advertisement.Show();
                      }
                      else
                      {
                          Advertisement.Show("rewardedVideo", options);
                      }
                  }else
                  {
                      var options = new ShowOptions { resultCallback = HandleShowResult3 };
                      if (ADS.advertisementLoad())
                      {
                          ADS.instance.advertisement.Show();
                      }
                      else
                      {
                          Advertisement.Show("rewardedVideo", options);
                      }
                  }
                  if (PlayerPrefs.GetInt("WatchTimes") != 0)
                  {
                      PlayerPrefs.SetInt("WatchTimes", PlayerPrefs.GetInt("WatchTimes") + 1);
                  }
                  else
                  {
                      PlayerPrefs.SetInt("WatchTimes", 1);
                  }
                  Debug.Log(PlayerPrefs.GetInt("WatchTimes"));
              }
          }
  
          /// <summary>
          /// On a finished video, gold grows by GetRandomInt after more than 2 recorded watches,
          /// otherwise by 3. Example: WatchTimes 3 with roll 7 adds 3. It also stamps ADS.timePass
          /// with whole seconds of Time.time, sets WatchAD to 6 and saves it through SaveBuy.
          /// </summary>
          void HandleShowResult(ShowResult result)
          {
              if (result == ShowResult.Finished)
              {
                  Debug.Log("The ad was successfully shown.");
                  if (PlayerPrefs.GetInt("WatchTimes") > 2)
                  {
                      PlayerPrefs.SetInt("Counts", PlayerPrefs.GetInt("Counts") + GetRandomInt());
                  }
                  else
                  {
                      PlayerPrefs.SetInt("Counts", PlayerPrefs.GetInt("Counts") + 3);
                  }
                  if (ADS.instance != null)
                  {
                      ADS.instance.timePass = (int)(Time.time);
                  }
                  UIManager.UpdateGoldCount();
                  PlayerPrefs.SetInt("WatchAD", 6);
                  SaveBuy.instance.Save("WatchAD");
              }
          }
  
          /// <summary>
          /// This is the doubled variant: from 2 watches the random amount is doubled, and below
          /// that 6 is added. Example: WatchTimes 2 with roll 9 adds 8. Unlike HandleShowResult, it
          /// does not call SaveBuy.
          /// </summary>
          void HandleShowResult3(ShowResult result)
          {
              if (result == ShowResult.Finished)
              {
                  Debug.Log("The ad was successfully shown.");
                  if (PlayerPrefs.GetInt("WatchTimes") >= 2)
                  {
                      PlayerPrefs.SetInt("Counts", PlayerPrefs.GetInt("Counts") + GetRandomInt() * 2);
                  }
                  else
                  {
                      PlayerPrefs.SetInt("Counts", PlayerPrefs.GetInt("Counts") + 6);
                  }
                  if (ADS.instance != null)
                  {
                      ADS.instance.timePass = (int)(Time.time);
                  }
                  UIManager.UpdateGoldCount();
                  PlayerPrefs.SetInt("WatchAD", 6);
              }
          }
  
          /// <summary>
          /// Rolls 1 to 10, since Next excludes its upper bound. Rolls 1-5 give 2, 6-7 give 3 and
          /// 8-10 give 4, so the average is 2.8.
          /// </summary>
          int GetRandomInt()//根据随机数 获取增加的金币数
          {
              Random random = new Random();
              int roll = random.Next(1, 11);
              int credit = 2;
              if (roll <= 5)
              {
                  credit = 2;
              }
              else if (roll > 5 && roll < 8)
              {
                  credit = 3;
              }
              else
              {
                  credit = 4;
              }
              return credit;
          }
  
      }
  }
