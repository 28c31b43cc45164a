  /*
   * Forwards each click-up on its own GameObject to the shared UIManager's BackToMainDo step.
   */
  using UnityEngine;
  
  public class BackTomainDo:MonoBehaviour
  {
      // Use this for initialization
      void Start()
      {
          GameFrame.Extend.AddClickUp(gameObject,BackToMain);
          
      }
  
      void BackToMain(GameObject g)
      {
          GameFrame.UIManager.instance.BackToMainDo();
      }
  }
