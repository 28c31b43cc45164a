  /*
   * Drives the rewarded-ad gold panel: Start wires the video, bonus video, rating and close
   * buttons and sets texts from PlayerPrefs and ad state. The bonus Video2 button shows only under
   * GameInformation.switchOpen, either on first use or once 15 minutes have passed since the time
   * stored in WatchTime, and watching it restarts that wait. Rating adds 5 gold under switchOpen
   * and stores PJ as 6, which hides the rating button on later openings. Closing goes through
   * UIManager.ScaleToSmall, so it waits on UIManager's isFree gate.
   */
  using UnityEngine;
  using DG.Tweening;
  using UnityEngine.UI;
  using System;
  
  namespace GameFrame
  {
      public class UnityADPanel : MonoBehaviour
      {
          Text countText;
          public void Start()
          {
              countText = transform.Find("Getting/Count").GetComponent<Text>();
              UpdateCountText();
  
              transform.Find("Video").GetComponent<Button>().onClick.AddListener(delegate
              {
                  ClickWatchVedio(2);
              });
              transform.Find("Video2").GetComponent<Button>().onClick.AddListener(delegate
              {
                  ClickWatchVedio(3);
              });
              // Video2 starts hidden, and the check below re-shows it when the cooldown allows.
              transform.Find("Video2").gameObject.SetActive(false);
              transform.Find("PJ").GetComponent<Button>().onClick.AddListener(delegate
              {
                  if (GameInformation.switchOpen)
                  {
                      PlayerPrefs.SetInt("Counts", PlayerPrefs.GetInt("Counts") + 5);
                  }
                  GameInformation.PJ();
                  PlayerPrefs.SetInt("PJ", 6);
                  UnityEngine.Object.Destroy(transform.Find("PJ").gameObject);
              });
              if (GameInformation.switchOpen && PlayerPrefs.GetInt("PJ") != 6)
              {
                  transform.Find("PJToGetCoinsTxt").GetComponent<Text>().text = Language.PJToGetCoins();
              }
              else
              {
                  transform.Find("PJToGetCoinsTxt").GetComponent<Text>().text = Language.PJToIfYouLike();
              }
              if (!transform.Find("Video2").gameObject.activeInHierarchy)
              {
                  if (string.IsNullOrEmpty(PlayerPrefs.GetString("WatchTime")) && GameInformation.switchOpen)
                  {
                      transform.Find("Video2").gameObject.SetActive(true);
                  }
                  else if (!string.IsNullOrEmpty(PlayerPrefs.GetString("WatchTime")))
                  {
                      // WatchTime is parsed with the current culture, the same way ClickWatchVedio
                      // wrote it with DateTime.Now.ToString. Example: a watch recorded 20 minutes
                      // ago re-enables the button, while one from 10 minutes ago keeps it hidden.
                      if ((DateTime.Now > Convert.ToDateTime(PlayerPrefs.GetString("WatchTime")).AddMinutes(15)) && GameInformation.switchOpen)
                      {
                          transform.Find("Video2").gameObject.SetActive(true);
                      }
                  }
              }
              if (PlayerPrefs.GetInt("PJ") == 6)
              {
                  transform.Find("PJ").gameObject.SetActive(false);
              }
              Button closeBtn = transform.Find("Panel/Close").GetComponent<Button>();
              closeBtn.onClick.AddListener(delegate
              {
                  // Disabled once the close starts so repeated taps cannot start a second close.
                  if (UIManager.instance.isFree)
                  {
                      closeBtn.interactable = false;
                  }
                  CloseGoldPanel();
              });
              UpdateExplainText();
          }
  
          /// <summary>
          /// Ignored while no Unity ad is ready. counts 3 plays the doubled reward, hides Video2
          /// and stores the current time to start the 15-minute wait. The count text refreshes
          /// after ShowRewardedAd may have raised WatchTimes.
          /// </summary>
          void ClickWatchVedio(int counts)
          {
              SoundsManager.PLaySound_Bubble();
              if (!UnityAD.adReady)
              {
                  return;
              }
              UnityAD.instance.ShowRewardedAd(counts);
              if (counts == 3)
              {
                  transform.Find("Video2").gameObject.SetActive(false);
                  PlayerPrefs.SetString("WatchTime", DateTime.Now.ToString());
              }
              UpdateCountText();
          }
  
          void CloseGoldPanel()
          {
              // Closing waits for isFree, so a tap during another tween does nothing.
              if (UIManager.instance.isFree)
              {
                  UIManager.ScaleToSmall(transform);
              }
          }
  
          void UpdateExplainText()
          {
              // The text reflects adReady only as it was at Start and does not refresh while the
              // panel stays open.
              if (UnityAD.adReady)
              {
                  transform.Find("ExplainText").GetComponent<Text>().text = Language.GetEachTipsText();
              }
              else
              {
                  transform.Find("ExplainText").GetComponent<Text>().text = Language.ADNotReady();
              }
          }
  
          public void UpdateCountText()
          {
              // Shows 3 below two recorded watches and ? from two watches on.
              if (PlayerPrefs.GetInt("WatchTimes") >= 2)
              {
                  countText.text = "?";
              }
              else
              {
                  countText.text = "3";
              }
          }
      }
  }
