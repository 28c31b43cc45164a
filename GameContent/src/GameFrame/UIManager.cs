  /*
   * Runs the in-game HUD: the sliding options strip with the gold counter, the tips, shop, ad and
   * tool panels, and the tool slot grid. Awake publishes the component through the static
   * instance, and most static helpers reach fields through it, so Awake must run before any of
   * them. The isFree flag is shared state: a tween clears it when it starts and its OnKill
   * callback sets it back, and several click handlers ignore input while it is false. ScaleToBig
   * opens a panel as the single currentOpenPanel and shrinks away the previous one. The dark
   * background and GameController.deleteList drive the stepwise back-out in BackToMainDo, while
   * gold lives in PlayerPrefs under Counts, shown by UpdateGoldCount and spent by CheckPermission.
   */
  using System;
  using System.Collections.Generic;
  using UnityEngine;
  using DG.Tweening;
  using UnityEngine.UI;
  using UnityEngine.SceneManagement;
  
  namespace GameFrame
  {
      public class UIManager : MonoBehaviour
      {
          /// <summary>
          /// Awake sets this to the UIManager that woke last, and the static helpers below
          /// dereference it without null checks.
          /// </summary>
          public static UIManager instance;
          public Transform totalPanel;
          public Transform usingRoot;
          public Transform shopRoot;
          public Transform tipsRoot;
          public Transform toolRoot;
          public GameObject screenBlack;
          public GameObject bigBlackBG;
          /// <summary>
          /// ShowShopPanel sets this. While it is non-null, the delayed auto-hide in
          /// HideOptionCoroutine leaves the options strip open.
          /// </summary>
          private Transform shopPanel;
          /// <summary>
          /// This is the one panel shown through ScaleToBig or ShowToolPanel. GetCurrentPanelName
          /// reads its name, and opening another panel removes it.
          /// </summary>
          private Transform currentOpenPanel;
          private Transform _choosingTool;
          public Button tipsButton;
          public Button unityADButton;
          public Text toolNameShowText;
          //go back main Scene buttons
          public Transform optionsContent;
          public Transform movePointA;
          public Transform movePointB;
          public Transform goldCountText;
          public Button optionButton;
          public Button goldCreateButton;
          public Button backToMenuButton;
          public Button moreGameButton;
          public Button ADButton;
          public Button backToMain;
          public Sprite choosingToolSprite;
          /// <summary>
          /// This is the input gate. It is false while a panel or options tween runs and is
          /// restored in that tween's OnKill.
          /// </summary>
          private bool _isFree = true;
  
          public bool isFree { get { return _isFree; } private set { _isFree = value; } }
          public Transform choosingTool { get { return _choosingTool; } private set { _choosingTool = value; } }
  
          void Awake()
          {
              instance = this;
          }
          // Use this for initialization
          void Start()
          {
              SetOptionsButtons();
              SetTipsButton();
              SetBlackBGButton();
              UpdateGoldCount();
              SetUnityADButton();
              // Polls ad availability every 3 seconds for the lifetime of this component.
              StartCoroutine(CheckIfShowUnityADBtn());
              // The handle is kept so ShowOption can restart the 3-second auto-hide timer.
              optionsCorourtine = StartCoroutine(HideOptionCoroutine());
          }
          //设置左上角一排按钮
          public void SetOptionsButtons()
          {
              // A loaded interstitial is shown before the isFree gate is checked. After the gate,
              // isFree stays false until the hide or show slide is killed.
              optionButton.onClick.AddListener(delegate
              {
                  if (ADS.interstitialLoad)
                  {
                      ADS.instance.ShowInterstitial();
                  }
                  if (!isFree)
                  {
                      return;
                  }
                  isFree = false;
                  if (optionsContent.gameObject.activeInHierarchy)
                  {
                      HideOption();
                  }
                  else
                  {
                      ShowOption();
                  }
              });
              goldCreateButton.onClick.AddListener(delegate
              {
                  if (!isFree)
                  {
                      return;
                  }
                  // With GameInformation.switchOpen set, the coin button opens the rewarded-ad
                  // panel, otherwise the shop.
                  if (GameInformation.switchOpen)
                  {
                      ShowUnityADPanel();
                  }
                  else
                  {
                      ShowShopPanel();
                  }
              });
              backToMenuButton.onClick.AddListener(delegate
              {
                  SceneManager.LoadScene("MenuScene");
              });
              ADButton.onClick.AddListener(delegate
              {
                  if (!isFree)
                  {
                      return;
                  }
                  ShowShopPanel();
              });
              moreGameButton.onClick.AddListener(delegate
              {
                  GameInformation.MoreGame();
              });
              backToMain.onClick.AddListener(delegate
              {
                  // The back-out step runs only when GameController is idle. Otherwise
                  // GameController.SetFreeDelay is called with 2 seconds and this tap does nothing
                  // else.
                  if (GameController.gameController.isFree)
                  {
                      BackToMainDo();
                  }
                  else
                  {
                      GameController.SetFreeDelay(2f);
                  }
              });
          }
          //返回遮罩时干什么
          public void BackToMainDo()
          {
              // Does nothing unless the back button is showing, so BackTomainDo clicks are ignored
              // while it is hidden.
              if (!backToMain.gameObject.activeInHierarchy)
                  return;
              // Each call handles at most one entry. The last item in deleteList is deactivated
              // and removed, and a null or destroyed entry is only removed. Example: with three
              // items, three calls hide them one by one and the fourth call ends the overlay.
              if (GameController.gameController.deleteList.Count > 0)
              {
                  var g = GameController.gameController.deleteList[GameController.gameController.deleteList.Count - 1];
                  if (g != null)
                  {//一次删除一个遮罩上的道具
                      g.SetActive(false);
                      GameController.gameController.deleteList.Remove(g);
                  }
                  else
                  {
                      GameController.gameController.deleteList.Remove(g);
                  }
              }
              else
              {
                  //二次删除
                  ScreenBlack();
                  GameController.CleanSecondary();
                  backToMain.gameObject.SetActive(false);
              }
          }
          //隐藏钱币框
          void HideOption()
          {
              // The gold counter hides as the slide starts. isFree returns and the strip
              // deactivates only in OnKill, which DOTween also fires on normal completion because
              // tweens are auto-killed by default.
              goldCountText.gameObject.SetActive(false);
              optionsContent.DOMoveX(movePointA.position.x, 0.6f).SetEase(Ease.InBack).OnKill(delegate
              {
                  isFree = true;
                  optionsContent.gameObject.SetActive(false);
              });
          }
          //显示钱币框
          void ShowOption()
          {
              UpdateGoldCount();
              // Restarts the 3-second auto-hide countdown so it measures from this opening. The
              // handle is null only before Start has run.
              if (optionsCorourtine != null)
              {
                  StopCoroutine(optionsCorourtine);
                  optionsCorourtine = StartCoroutine(HideOptionCoroutine());
              }
              // Killing a running slide first fires its OnKill, so a hide in progress deactivates
              // the strip and sets isFree before the next line reactivates the strip.
              optionsContent.DOKill();
              optionsContent.gameObject.SetActive(true);
              optionsContent.DOMoveX(movePointB.position.x, 0.6f).SetEase(Ease.OutBack).OnKill(delegate
              {
                  isFree = true;
                  goldCountText.gameObject.SetActive(true);
              });
          }
  
          Coroutine optionsCorourtine;
          /// <summary>
          /// Waits 3 seconds, then slides the strip out unless a shop panel exists. Unity's ==
          /// reports a destroyed shop panel as null, so after the shop closes, later timers hide
          /// the strip again.
          /// </summary>
          IEnumerator<WaitForSeconds> HideOptionCoroutine()
          {
              yield return new WaitForSeconds(3);
              if (GameFrame.UIManager.instance.shopPanel == null)
              {
                  HideOption();
              }
          }
          /// <summary>
          /// Refreshes the ad button's visibility every 3 seconds for as long as this coroutine
          /// keeps running.
          /// </summary>
          IEnumerator<WaitForSeconds> CheckIfShowUnityADBtn()
          {
              while (true)
              {
                  yield return new WaitForSeconds(3);
                  SetUnityADbtnShow();
              }
          }
          //设置提示按钮
          public void SetTipsButton()
          {
              tipsButton.onClick.AddListener(delegate
              {
                  // The tap is ignored while busy or while the open panel's name contains
                  // TipsPanel. Instantiate appends a (Clone) suffix, and the Contains test still
                  // matches it.
                  if (isFree && !GetCurrentPanelName().Contains("TipsPanel"))
                  {
                      // CheckPermission(0) may spend 5 gold to unlock the tip. If gold is short,
                      // the shop opens instead.
                      if (CheckPermission(0))
                      {
                          ShowTipsPanel();
                      }
                      else
                      {
                          ShowShopPanel();
                      }
                  }
              });
          }
  
          public void SetUnityADButton()
          {
              unityADButton.onClick.AddListener(delegate
              {
                  // The argument 2 selects UnityAD's HandleShowResult reward callback.
                  UnityAD.instance.ShowRewardedAd(2);
              });
          }
          //设置遮罩按钮
          void SetBlackBGButton()
          {
              // The button sits on the dark background's first child. Tapping it destroys the open
              // panel and hides the background, and Unity's == then treats the stale
              // currentOpenPanel as null.
              bigBlackBG.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(delegate
              {
                  if (currentOpenPanel != null)
                  {
                      UnityEngine.Object.Destroy(currentOpenPanel.gameObject);
                  }
                  bigBlackBG.SetActive(false);
              });
          }
          //设置unityAD按钮显示
          void SetUnityADbtnShow()
          {
              // The button shows when a Unity ad is ready under switchOpen, or when the ADS
              // advertisement reports loaded.
              if ((GameInformation.switchOpen && UnityAD.adReady) || ADS.advertisementLoad())
              {
                  unityADButton.gameObject.SetActive(true);
              }
              else
              {
                  unityADButton.gameObject.SetActive(false);
              }
          }
          //获取当前打开面板名称
          public string GetCurrentPanelName()
          {
              if (currentOpenPanel == null)
              {
                  return string.Empty;
              }
              else
              {
                  return currentOpenPanel.name;
              }
          }
          //当前工具名称
          public string GetCurrentToolName()
          {
              if (choosingTool == null)
              {
                  return string.Empty;
              }
              else
              {
                  return choosingTool.name;
              }
          }
          //新添加的显示工具名称，（打开工具面板时显示工具名称
          public void ShowToolName(string toolName)
          {
              // Killing earlier tweens fires the fade's OnKill, which hides the label, so it is
              // reactivated right after and restarted from clear and empty.
              toolNameShowText.DOKill();
              toolNameShowText.gameObject.SetActive(true);
              toolNameShowText.color = Color.clear;
              toolNameShowText.text = string.Empty;
              if (ReadXml.tipsAll == null)
              {
                  return;
              }
              // The text comes from TipsInfo's total key, built from the current level, the tool
              // name and GetArea. It fades in over 0.6 seconds, and a 2-second fade to 0.8 alpha
              // hides the label when killed.
              toolNameShowText.text = ReadXml.tipsAll[new TipsInfo(GameController.level.ToString(), toolName, GetArea()).total];
              toolNameShowText.DOColor(Color.white,0.6f).OnComplete(delegate {
                  toolNameShowText.DOFade(0.8f,2f).OnKill(delegate { toolNameShowText.gameObject.SetActive(false); });
              });
          }
          //系统语言对应的地区
          public static string GetArea()
          {
              // Returns one of three region strings: one for any of the three Chinese system
              // languages, one for Japanese and a third for every other language.
              string Area = string.Empty;
              if(Application.systemLanguage ==SystemLanguage.Chinese || Application.systemLanguage ==  SystemLanguage.ChineseSimplified|| Application.systemLanguage ==  SystemLanguage.ChineseTraditional)
              {
                  Area = "中国";
              }
              else if(Application.systemLanguage ==  SystemLanguage.Japanese)
              {
                  Area = "日本";
              }
              else
              {
                  Area = "美国";
              }
              return Area;
          }
          //显示unityAD界面
          public static void ShowUnityADPanel()
          {
              // Passing false for worldPositionStays lets the panel take its layout from shopRoot.
              UnityEngine.GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIRes/UnityADPanel"), instance.shopRoot, false);
              ScaleToBig(go.transform);
          }
          //显示提示界面
          public static void ShowTipsPanel()
          {
              if (ADS.interstitialLoad)
              {
                  ADS.instance.ShowInterstitial();
              }
              UnityEngine.GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIRes/TipsPanel"), instance.tipsRoot, false);
              ScaleToBig(go.transform);
          }
          //显示商店
          public static void ShowShopPanel()
          {
              // The shop is placed under tipsRoot. Opening it slides the options strip in so the
              // gold count shows, and shopPanel then blocks the auto-hide.
              UnityEngine.GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIRes/ShopPanel"), instance.tipsRoot, false);
              instance.shopPanel = go.transform;
              instance.ShowOption();
              ScaleToBig(go.transform);
          }
          //显示工具界面,打开工具动画面板
          public static void ShowToolPanel(string toolName)
          {
              // The open panel is destroyed at once here, so ScaleToBig finds no earlier panel to
              // shrink.
              if (instance.currentOpenPanel != null)
              {
                  UnityEngine.Object.Destroy(instance.currentOpenPanel.gameObject);
              }
              // A tool without its own prefab under UsingThings falls back to the Paper prefab,
              // showing the Tools sprite of the same name. Example: toolName Key with no
              // UsingThings/Key prefab gives a Paper copy showing Tools/Key.
              UnityEngine.GameObject target = Resources.Load<GameObject>("UsingThings/" + toolName);
              GameObject Picture = null;
              if (target == null)
              {
                  Picture = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<GameObject>("UsingThings/Paper"), instance.usingRoot, false);
                  Picture.GetComponent<Image>().sprite = Resources.Load<Sprite>("Tools/" + toolName);
              }
              else
              {
                  Picture = UnityEngine.Object.Instantiate(target, instance.usingRoot, false);
              }
              // Naming the instance after the tool drops Unity's (Clone) suffix, so
              // GetCurrentPanelName returns the tool name.
              Picture.name = toolName;
              // This is set before ScaleToBig so that method treats this panel as the current one
              // instead of shrinking it away.
              instance.currentOpenPanel = Picture.transform;
              ScaleToBig(Picture.transform);
              // Passes the new panel's transform to GameSave.OpenHideObjs.
              GameSave.OpenHideObjs(Picture.transform);
          }
          //放大显示面板
          public static void ScaleToBig(Transform tr)
          {
              SoundsManager.PLaySound_Bubble();
              // A different open panel shrinks over 0.2 seconds and is then destroyed. The local
              // copy t keeps the right target after currentOpenPanel is reassigned below.
              if (instance.currentOpenPanel != null && instance.currentOpenPanel != tr)
              {
                  Transform t= instance.currentOpenPanel;
                  t.DOScale(0,0.2f).OnKill(delegate
                  {
                      Destroy(t.gameObject);
                  }); 
              }
              // Input is blocked during the 0.4-second pop-in, in which the panel grows from zero
              // scale with an OutBack overshoot.
              instance.isFree = false;
              instance.bigBlackBG.SetActive(true);
              instance.currentOpenPanel = tr;
              tr.localScale = Vector3.zero;
              tr.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack).OnKill(delegate
              {
                  instance.isFree = true;
                  instance.bigBlackBG.SetActive(true);
              });
          }
          //缩小面板？
          public static void ScaleToSmall(Transform tr)
          {
              // A null panel is ignored. When the 0.4-second shrink ends, isFree returns, the dark
              // background hides and the panel is destroyed unless it is already gone.
              if (tr != null)
              {
                  instance.isFree = false;
                  tr.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).OnKill(delegate
                  {
                      instance.isFree = true;
                      instance.bigBlackBG.SetActive(false);
                      if (tr != null)
                      {
                          UnityEngine.Object.Destroy(tr.gameObject);
                      }
                  });
              }
          }
          //获取某一空闲图标
          public static Transform GetEmptyGrid()
          {
              // Returns the first slot under toolRoot that has no children, so slots fill in child
              // order.
              for (int i = 0; i < instance.toolRoot.childCount; i++)
              {
                  Transform tempTr = instance.toolRoot.GetChild(i);
                  if (tempTr.childCount == 0)
                  {
                      return tempTr;
                  }
              }
              // With no free slot, the grid moves up by the y gap between its first two slots and
              // a new EmptyTool slot is appended. This needs at least two existing slots. Example:
              // slots at y 300 and 200 move the grid up 100.
              instance.toolRoot.DOKill();
              instance.toolRoot.DOMoveY(instance.toolRoot.position.y + (instance.toolRoot.GetChild(0).position.y - instance.toolRoot.GetChild(1).position.y), 0.1f);
              return UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<GameObject>("UIRes/EmptyTool"), instance.toolRoot, false).transform;
          }
          //得到ui界面工具
          public static Transform InitTool(string toolName, int useTimes, string readName = null)
          {
              // The slot takes the tool's name, and its ClickOnTools receives the use count and
              // sprite. Its readName falls back to toolName when the argument is null or empty.
              Transform emptyTransform = GetEmptyGrid();
              emptyTransform.name = toolName;
              //工具选择图标
              UnityEngine.GameObject pic = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<GameObject>("UIRes/ToolPic"), emptyTransform, false);
              pic.name = "ToolPic";
              ClickOnTools tool = emptyTransform.GetComponent<ClickOnTools>();
              tool.useTimes = useTimes;
              tool.SetPicSprite(toolName);
              if (!string.IsNullOrEmpty(readName))
              {
                  tool.readName = readName;
              }
              else
              {
                  tool.readName = toolName;
              }
              //工具读取图标
              UnityEngine.GameObject readTool = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<GameObject>("UIRes/ReadTool"), emptyTransform, false);
              // The reader button opens the tool panel only when the UI is idle. It passes the
              // captured toolName, not readName.
              readTool.GetComponent<Button>().onClick.AddListener(delegate
              {
                  if (instance.isFree)
                  {
                      ShowToolPanel(toolName);
                  }
              });
              return emptyTransform;
          }
  
          /// <summary>
          /// This overload animates the new icon from a world position into its slot. The real
          /// ToolPic hides while a copy under totalPanel grows to scale 1.6 and flies to the slot
          /// in 0.4 seconds, then the real icon reappears and the copy is destroyed.
          /// </summary>
          public static Transform InitTool(string toolName, int useTime, Vector3 position, string readName = null)
          {
              Transform toolInited = InitTool(toolName, useTime, readName);
              GameObject pic = toolInited.Find("ToolPic").gameObject;
              GameObject pic2 = UnityEngine.Object.Instantiate(pic.gameObject, instance.totalPanel, false);
              pic.gameObject.SetActive(false);
              pic2.transform.position = position;
              pic2.transform.DOScale(1.6f, 0.2f).OnComplete(delegate
              {
                  pic2.transform.DOMove(toolInited.position, 0.4f).OnKill(delegate
                  {
                      pic.SetActive(true);
                      UnityEngine.Object.Destroy(pic2);
                  });
              });
              return toolInited;
          }
          //设置选择得道具？
          public void SetChooseTool(Transform tool)
          {
              choosingTool = tool;
          }
          //取消选择道具
          public void UnChooseTool()
          {
              // The chosen tool's ClickOnTools is told to deselect before the reference clears,
              // and a null choice is ignored.
              if (choosingTool != null)
              {
                  choosingTool.GetComponent<ClickOnTools>().UnChooseTool();
                  choosingTool = null;
              }
          }
          //更新钱数量
          public static void UpdateGoldCount()
          {
              // Shows Counts with an X prefix, for example X12, and PlayerPrefs gives 0 when the
              // key is unset.
              instance.goldCountText.GetComponent<Text>().text = "X" + PlayerPrefs.GetInt("Counts");
          }
          //检查尝试权限
          public static bool CheckPermission(int id)
          {
              // The key combines the level and tip id: level 3 with id 0 gives TipsG3T0. A stored
              // 6 under that key, or under the level-wide key TipsG3, counts as unlocked.
              string key = "TipsG" + Tips.level + "T" + id;
              if (PlayerPrefs.GetInt(key) == 6 || PlayerPrefs.GetInt("TipsG" + Tips.level) == 6)//解锁
              {
                  return true;
              }
              else if (PlayerPrefs.GetInt("Counts") >= 5)//花费金币解锁
              {
                  PlayerPrefs.SetInt("Counts", PlayerPrefs.GetInt("Counts") - 5);
                  PlayerPrefs.SetInt(key, 6);
                  SaveBuy.instance.Save(key);
                  UpdateGoldCount();
                  return true;
              }
              return false;                       //尚未解锁
          }
  
          public static void ScreenBlack()
          {
              instance.screenBlack.SetActive(true);
          }
      }
  }
