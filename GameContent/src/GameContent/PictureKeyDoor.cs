/*
 * Works as a picture lock. Each target shows one of the shared pictures and steps to the next on
 * press. The code is the targets' picture indices joined in order, and only its first checkCounts
 * characters must match CorrectKey. With a switch button, presses only change pictures and the
 * button runs the check; without one, every change runs it. On success the door sound plays, the
 * targets' colliders turn off, and 5 is saved.
 */
using GameFrame;
using System.Collections.Generic;
using UnityEngine;


namespace GameContent
{
    public class PictureKeyDoor : AbstractPuzzleSolved
    {
        public GameObject btnSwitch;
      
        public List<GameObject> changeTars;

        public int checkCounts;
        public List<int> picStartNums;
        public List<Sprite> pictures;

        public string CorrectKey;

        string _nowKey;
        void Start()
        {
            // Zero means every target is checked.
            if (checkCounts == 0)
                checkCounts = changeTars.Count;

            for (int i = 0; i < changeTars.Count; i++)
            {
                // picStartNums gives each target's starting picture index, so it needs an entry
                // for each target.
                changeTars[i].AddComponent<ClickToChangePic>().Sets(this, pictures[picStartNums[i]], picStartNums[i]);
                changeTars[i].layer = LayerMask.NameToLayer("Clickable");
            }

            if (btnSwitch != null)
            {
                // ClickToChangePic uses this name to tell the switch from a picture; the null
                // sprite leaves the switch's sprite and ID unchanged.
                btnSwitch.name = "SwitchButton";
                btnSwitch.AddComponent<ClickToChangePic>().Sets(this, null, 0);
            }

            
            
        }

        public void ClickThePicture(ClickToChangePic child)
        {
            // Wraps past the last picture, so with 4 pictures, ID 3 goes to 0.
            child.pictureID++;
            if (child.pictureID >= pictures.Count)
            {
                child.pictureID = 0;
            }
            child.ChangeSprite(pictures[child.pictureID]);

            SoundsManager.PlaySound_Key();
            //按钮可以按之后这里就要关闭互动，改为其他地方出发

            if (btnSwitch == null)
            {
                TryToOpen();
            }
        }

        public void TryToOpen()
        {

            Debug.Log("InTry");
            if (stepsNeed.Count > 0)
            {
                foreach (var v in stepsNeed)
                {
                    if (!Steps.CheckStep(v))
                        return;
                }
            }

            Debug.Log("try");
            _nowKey = string.Empty;

            foreach (var v in changeTars)
            {
                _nowKey += v.GetComponent<ClickToChangePic>().pictureID.ToString();
            }
            // With checkCounts 2, IDs 1, 3, 0 give "130" and only "13" is compared; an ID of 10 or
            // more adds two characters.
            if (_nowKey.Substring(0, checkCounts) != CorrectKey.Substring(0, checkCounts))
            {

                Debug.Log(_nowKey.Substring(0, checkCounts));
                Debug.Log(CorrectKey.Substring(0, checkCounts));
                return;
            }

            SoundsManager.PlaySound_OpenDoor();
            //至此是正确时
            PlayerPrefs.SetInt(name, 5);
            foreach (var v in changeTars)
            {
                var co = v.GetComponent<Collider2D>();
                if (co != null)
                {
                    co.enabled = false;
                    // The value 5 is saved under the door's name and under each target's name.
                    PlayerPrefs.SetInt (co.name,5);
                }
            }


            PuzzleSolve();
            

        }
    }

    public class ClickToChangePic : MonoBehaviour, IClickable
    {
        PictureKeyDoor _parent;
        [HideInInspector]
        public int pictureID;
        public void ChangeSprite(Sprite s)
        {
            GetComponent<SpriteRenderer>().sprite = s;
        }

        public void PressDown(Vector3 inputPosition)
        {
            if (name == "SwitchButton")
            {
                _parent.TryToOpen();
                return;
            }
            _parent.ClickThePicture(this);
        }

        public void Sets(PictureKeyDoor parent,Sprite sp,int id)
        {
            _parent = parent;
            if (sp == null)
                return;
            GetComponent<SpriteRenderer>().sprite = sp;
            pictureID = id;
        }

        public void Pressing(Vector3 inputPosition)
        {
            
        }

        public void PressUp(Vector3 inputPosition)
        {
            
        }
    }
}
