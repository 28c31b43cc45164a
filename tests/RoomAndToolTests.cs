/*
 * Exercises rooms, views, steps and tools end to end through the GameTest host. Each test builds a
 * room and its Things, taps or clicks them, and advances frames or time with Host.Step and
 * Host.Wait. It then asserts on scene objects, Steps, PlayerPrefs and Host.errors. The static
 * helpers read the GameController and UIManager singletons, so they need a built scene. Restart
 * rebuilds the scene but keeps PlayerPrefs, which lets tests check what a later start restores.
 */
using Example;
using GameContent;
using GameFrame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // Rooms, views, steps, tools.
    public class RoomAndToolTests : GameTest
    {
        /// <summary>
        /// Reads the static field on every access, so after Restart it returns the rebuilt
        /// controller, not the one from the first scene.
        /// </summary>
        static GameController Gc
        {
            get { return GameController.gameController; }
        }

        static UIManager Ui
        {
            get { return UIManager.instance; }
        }

        /// <summary>
        /// Things are spread only along x, and each test gives every Thing its own x. That lets a
        /// tap or press at one point reach one Thing.
        /// </summary>
        static Vector3 At(float x)
        {
            return new Vector3(x, 0, 0);
        }

        /// <summary>
        /// Passing worldPositionStays false keeps the child's local transform under the parent.
        /// Children created inactive are the objects the tests later expect some action to show.
        /// </summary>
        static GameObject Child(GameObject parent, string name, bool active = true)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        // Activates Things; their Start runs.
        static void On(params Component[] cs)
        {
            foreach (var c in cs)
                c.gameObject.SetActive(true);
            // Every component is activated before this single step, so all of their Start methods
            // run in the same frame, before any tap.
            Host.Step();
        }

        /// <summary>
        /// When tapped, the door is expected to load the asset as "&lt;asset&gt;(Clone)" under
        /// secondaryRoot, or under mainRoot when isMain is set.
        /// </summary>
        static ClickToLoadScene Door(GameObject room, float x, string folder, string asset)
        {
            var door = Thing<ClickToLoadScene>(room, "Door", At(x));
            door.folderPath = folder;
            door.assetName = asset;
            return door;
        }

        static void Tap(Component c)
        {
            Tap(c.gameObject);
        }

        /// <summary>
        /// Transform.Find returns null when no slot has that name, and the tests use that to check
        /// that a tool was spent.
        /// </summary>
        static Transform Slot(string tool)
        {
            return Ui.toolRoot.Find(tool);
        }

        /// <summary>
        /// Slot returns null once the tool is gone, and GetComponent on it then throws, so call
        /// this only while the tool is still held.
        /// </summary>
        static ClickOnTools Tool(string tool)
        {
            return Slot(tool).GetComponent<ClickOnTools>();
        }

        // The next start: PlayerPrefs stay, the scene is built anew.
        static void Restart()
        {
            // Destroys every root the host tracks, builds a fresh scene and steps once so its
            // Start methods run. PlayerPrefs are not cleared, so saved tools and marks carry over.
            foreach (var root in Host.roots)
                Object.Destroy(root);
            GameScene.Build();
            Host.Step();
        }

        static void OpenView()
        {
            // Calls the static loader directly, so no door Thing is needed to open the Z5LeftRoom
            // view.
            ClickToLoadScene.LoadSecondary("Z5", "Z5LeftRoom");
            Host.Step();
        }

        static bool ViewOpen
        {
            // True only when a view is loaded and the main room is hidden; either condition alone
            // reads as closed.
            get { return Gc.secondaryRoot.childCount > 0 && !Gc.mainRoot.gameObject.activeSelf; }
        }

        [Fact]
        public void Taps_ViewsOpenAndClose()
        {
            var room = Room();
            var box = Thing<Image>(room, "Box", At(20)).gameObject;
            box.SetActive(true);
            GameObject tapped = null;
            box.AddClickUp(g => tapped = g);
            var door = Door(room, 22, "Z5", "Z5LeftRoom");
            On(door);
            Tap(box);
            Assert.Same(box, tapped);
            Tap(door);
            // The loaded prefab keeps Unity's "(Clone)" suffix from instantiation.
            Assert.Equal("Z5LeftRoom(Clone)", Gc.secondaryRoot.GetChild(0).name);
            var note = Child(Gc.secondaryRoot.GetChild(0).gameObject, "Note");
            Gc.deleteList.Add(note);
            // The first BackToMain hides the deleteList entries but leaves the view open. Only the
            // second press closes the view.
            Click("BackToMain");
            Assert.False(note.activeSelf);
            Assert.True(ViewOpen);
            Click("BackToMain");
            // Closing the view passes through the ScreenBlack overlay, and afterwards the back
            // button no longer exists.
            Assert.NotNull(Find("ScreenBlack"));
            Assert.False(ViewOpen);
            Assert.True(room.activeInHierarchy);
            Assert.Null(Find("BackToMain"));
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void Steps_GateAndUnlockActions()
        {
            var room = Room();
            var sw = Thing<ClickScaleOnMain>(room, "Switch", At(20));
            sw.stepsAdd = "Power";
            sw.showTar = Child(room, "Spark", false);
            var door = Door(room, 22, "Z5", "Z5LeftRoom");
            door.stepsNeed.Add("Power");
            door.stepsAdd = "Entered";
            On(sw, door);
            // The door needs the Power step, which is added only by tapping the switch, so this
            // first tap must not open the view.
            Tap(door);
            Assert.False(ViewOpen);
            Tap(sw);
            Tap(door);
            Assert.True(ViewOpen);
            // Once the door opens, its stepsAdd value is recorded as a step.
            Assert.True(Steps.CheckStep("Entered"));
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void PickUpTool_SlotIconStepSavedAndRestored()
        {
            var key = Thing<PickUpTool>(Room(), "KeyOnTable", At(20));
            key.toolName = "Key";
            On(key);
            Tap(key);
            Transform slot = Slot("Key");
            // A flying ToolPic copy appears first, and the slot's own icon stays hidden until
            // about a second has passed.
            Assert.NotNull(Find("ToolPic(Clone)"));
            Assert.False(slot.Find("ToolPic").gameObject.activeSelf);
            Host.Wait(1);
            Assert.True(slot.Find("ToolPic").gameObject.activeSelf);
            Assert.True(Steps.CheckStep("Key"));
            Assert.False(key.gameObject.activeSelf);

            Restart();
            // After Restart, the Key slot comes back from PlayerPrefs with one use.
            Assert.Equal(1, Tool("Key").useTimes);
            var room = Room();
            var again = Thing<PickUpTool>(room, "KeyOnTable", At(20));
            On(again);
            // OpenHideObjs re-applies the mark saved under KeyOnTable, so the freshly built copy
            // is hidden again.
            GameSave.OpenHideObjs(room.transform);
            Assert.False(again.gameObject.activeSelf);
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void ChooseTool_HighlightNameAgainUnchosen()
        {
            // Two frames are run so the scene's start-up has finished before Ui is used.
            Host.Step(2);
            var choosing = new Sprite { name = "Choosing" };
            Ui.choosingToolSprite = choosing;
            var image = UIManager.InitTool("Paper", 1).GetComponent<Image>();
            // The slot's own sprite is kept so the test can check it returns once the tool is
            // unchosen.
            var own = image.sprite = new Sprite { name = "Slot" };
            Click("Paper");
            Assert.Same(choosing, image.sprite);
            // The shown name "Paper note" differs from the tool key "Paper".
            Assert.Equal("Paper note", TextOf("ToolName"));
            Assert.Equal("Paper", Ui.GetCurrentToolName());
            Click("Paper");
            Assert.Same(own, image.sprite);
            // Clicking the chosen tool a second time clears the current tool to an empty string.
            Assert.Equal("", Ui.GetCurrentToolName());
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void ExamineTool_PanelClosedByBlackBG()
        {
            UIManager.InitTool("Key", 1);
            // Examining a tool opens a panel under usingRoot named after the tool, with a black
            // background behind it.
            Click("ReadTool(Clone)");
            Transform panel = Ui.usingRoot.Find("Key");
            Assert.Equal("Key", panel.GetComponent<Image>().sprite.name);
            Assert.NotNull(Find("BigBlackBG"));
            // Waits half a second before clicking the background, then expects both the background
            // and the panel to be gone.
            Host.Wait(0.5f);
            Click("BlackBGClose");
            Assert.Null(Find("BigBlackBG"));
            Assert.Equal(0, Ui.usingRoot.childCount);
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void UseTool_PutSpendsIt()
        {
            var room = Room();
            var open = Child(room, "DoorOpen", false);
            var shut = Child(room, "DoorShut");
            var put = Thing<Put>(room, "Lock", At(24));
            put.useNames.Add("Key");
            put.firstShow.Add(open);
            put.firstHide.Add(shut);
            On(put);
            UIManager.InitTool("Key", 1);
            Click("Key");
            Tap(put);
            // Using a tool runs over time, so 1.5 seconds pass before the door objects are
            // checked.
            Host.Wait(1.5f);
            Assert.True(open.activeSelf);
            Assert.False(shut.activeSelf);
            // With its only use spent, the slot is removed and the saved tool string becomes
            // empty.
            Assert.Null(Slot("Key"));
            Assert.Equal(string.Empty, PlayerPrefs.GetString("SaveTools"));
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void OptionsStrip_ToggleAutoHideCoins()
        {
            // The options strip shows on its own after start and is hidden again by the
            // four-second mark.
            Host.Wait(2);
            Assert.NotNull(Find("Options"));
            Host.Wait(2);
            Assert.Null(Find("Options"));
            // Counts is set before the strip opens, and the gold label then reads "X" followed by
            // that value.
            PlayerPrefs.SetInt("Counts", 7);
            Click("OptionButton");
            Host.Wait(1);
            Assert.NotNull(Find("Options"));
            Assert.Equal("X7", TextOf("GoldCount"));
            Click("OptionButton");
            Host.Wait(1);
            Assert.Null(Find("Options"));
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void Views_MainLoadDragOntoAndBackObjects()
        {
            var room = Room();
            var door = Door(room, 20, "Z3", "Z3HallRight");
            door.isMain = true;
            On(door);
            // A press-drag-release that ends on the door does not count as a tap, so the room
            // survives.
            Host.Press(At(26));
            Host.Move(At(20));
            Host.Release();
            Assert.True(room != null);
            Tap(door);
            // A main door replaces the room. Unity's overloaded == reports the destroyed room as
            // null, which is why this compares with == rather than using Assert.Null.
            Assert.True(room == null);
            var hall = Gc.mainRoot.GetChild(0).gameObject;
            Assert.Equal("Z3HallRight(Clone)", hall.name);

            // BackTomainDo with no view open does nothing.
            var back = Thing<BackTomainDo>(hall, "Back1", At(22));
            On(back);
            var kept = Child(hall, "Kept");
            Gc.deleteList.Add(kept);
            Tap(back);
            Assert.True(kept.activeSelf);

            OpenView();
            // Tapping DialugueNo closes the open view.
            var no = Thing<DialugueNo>(Gc.secondaryRoot.GetChild(0).gameObject, "No", At(24));
            On(no);
            Tap(no);
            Assert.False(ViewOpen);
            OpenView();
            // DelayBack leaves the view open after one step and has closed it by 0.3 seconds.
            Child(Gc.secondaryRoot.GetChild(0).gameObject, "Delay").AddComponent<DelayBack>();
            Host.Step();
            Assert.True(ViewOpen);
            Host.Wait(0.3f);
            Assert.False(ViewOpen);
        }

        [Fact]
        public void BackButton_DestroyedEntryAndBusy()
        {
            OpenView();
            var view = Gc.secondaryRoot.GetChild(0).gameObject;
            var a = Child(view, "A");
            var b = Child(view, "B");
            // b is destroyed while still listed. The first back drops it from deleteList and
            // leaves a active.
            Gc.deleteList.AddRange(List(a, b));
            Object.Destroy(b);
            Click("BackToMain");
            Assert.True(a.activeSelf);
            Assert.Single(Gc.deleteList);
            // While the controller is busy, back does nothing. The busy state has cleared by 2.1
            // seconds, and then back hides a.
            GameController.SetBussy();
            Click("BackToMain");
            Assert.True(a.activeSelf);
            Host.Wait(2.1f);
            Click("BackToMain");
            Assert.False(a.activeSelf);
            Click("BackToMain");
            Assert.False(ViewOpen);
            // The final back closes the view and leaves deleteList empty.
            Assert.Empty(Gc.deleteList);
        }

        [Fact]
        public void Steps_AllNeededAndRemoved()
        {
            var room = Room();
            var glass = Thing<ClickToScale>(room, "Glass", At(20));
            glass.stepNeed.AddRange(new[] { "A", "B" });
            glass.showTar = Child(room, "Zoom", false);
            On(glass);
            // Every name in stepNeed must be present. Adding B while removing A shows that one
            // missing step still blocks the tap.
            Steps.AddStep("A");
            Tap(glass);
            Assert.False(glass.showTar.activeSelf);
            Steps.AddStep("B");
            Steps.RemoveSteps("A");
            Tap(glass);
            Assert.False(glass.showTar.activeSelf);
            Steps.AddStep("A");
            Tap(glass);
            Assert.True(glass.showTar.activeSelf);
            // A target this tap reveals is added to deleteList, so a back press can hide it again.
            Assert.Contains(glass.showTar, Gc.deleteList);
        }

        [Fact]
        public void PickUpTool_GatedAutoAndNameFallback()
        {
            var room = Room();
            var shown = Child(room, "Drawer", false);
            var coin = Thing<PickUpTool>(room, "Coin", At(20));
            coin.stepNeedPick.Add("Lit");
            coin.useTime = 3;
            coin.showTars.Add(shown);
            var auto = Thing<PickUpTool>(room, "Rope", At(22));
            auto.toolName = "Paper";
            auto.autoPickupTime = 0.5f;
            On(coin, auto);
            // The coin needs the Lit step, so this tap leaves it in place.
            Tap(coin);
            Assert.True(coin.gameObject.activeSelf);
            Assert.Null(Slot("Paper"));
            // Rope picks itself up after 0.5 seconds. Its toolName makes the slot "Paper", while
            // the -6 mark is saved under the object's own name.
            Host.Wait(1);
            Assert.NotNull(Slot("Paper"));
            Assert.Equal(-6, PlayerPrefs.GetInt("Rope"));
            Steps.AddStep("Lit");
            Tap(coin);
            // With no toolName set, the object name "Coin" names the tool, and useTime 3 becomes
            // the slot's useTimes.
            Assert.Equal(3, Tool("Coin").useTimes);
            Assert.True(Steps.CheckStep("Coin"));
            Assert.True(shown.activeSelf);
            // A revealed object is saved with the mark 6, which OpenHideObjs_Marks shows turns it
            // on.
            Assert.Equal(6, PlayerPrefs.GetInt("Drawer"));
        }

        [Fact]
        public void OpenHideObjs_Marks()
        {
            var room = Room("Marked");
            var shown = Child(room, "Shown", false);
            var hidden = Child(Child(room, "Inner", false), "Hidden");
            var box = Thing<Image>(room, "Box", At(20));
            // Per the assertions, 6 activates an object, and -6 deactivates one even beneath an
            // inactive parent. A mark of 5 leaves the object as it is but disables its Collider2D.
            PlayerPrefs.SetInt("Shown", 6);
            PlayerPrefs.SetInt("Hidden", -6);
            PlayerPrefs.SetInt("Box", 5);
            GameSave.OpenHideObjs(room.transform);
            Assert.True(shown.activeSelf);
            Assert.False(hidden.activeSelf);
            Assert.False(box.GetComponent<Collider2D>().enabled);
        }

        [Fact]
        public void GameSave_RestoresToolsBeyondTheSlotsInARow()
        {
            UIManager.InitTool("A", 1);
            UIManager.InitTool("B", 1);
            UIManager.InitTool("C", 1);
            // The three saved slots are restored after Restart. Slot C sits more than one unit
            // below B, so it is placed on a further row.
            GameSave.instance.SaveTools();
            Restart();
            Host.Wait(1);
            Assert.True(Slot("C").position.y < Slot("B").position.y - 1);
        }

        [Fact]
        public void ChooseTool_SwitchEmptySlotAndLanguage()
        {
            Host.Step(2);
            // Switching the system language to Japanese changes the tool name shown below.
            Application.systemLanguage = SystemLanguage.Japanese;
            Ui.choosingToolSprite = new Sprite();
            var key = UIManager.InitTool("Key", 1).GetComponent<Image>();
            UIManager.InitTool("Paper", 1);
            Click("Key");
            Click("Paper");
            // Choosing Paper restores Key's own sprite, which was never set, so it is null.
            Assert.Null(key.sprite);
            Assert.Equal("紙切れ", TextOf("ToolName"));
            // Destroying Key leaves an EmptyTool slot. Clicking that slot does not change the
            // current tool, which stays Paper.
            Tool("Key").DestoryTool();
            Click("EmptyTool");
            Assert.Equal("Paper", Ui.GetCurrentToolName());
        }

        [Fact]
        public void ExamineTool_OwnPrefabAndReplacedPanel()
        {
            // A pickup named after its tool saved -6 under that name.
            PlayerPrefs.SetInt("Key", -6);
            // The panel opens even though a -6 mark is saved under Key's name.
            UIManager.ShowToolPanel("Key");
            Assert.True(Ui.usingRoot.Find("Key").gameObject.activeSelf);
            Host.Wait(0.5f);
            // Opening Paper's panel removes Key's panel, and Paper's panel has no sprite.
            UIManager.ShowToolPanel("Paper");
            Assert.Null(Ui.usingRoot.Find("Key"));
            Assert.Null(Ui.usingRoot.Find("Paper").GetComponent<Image>().sprite);
        }

        [Fact]
        public void Put_WrongToolUsesOnlyOnceAndBusy()
        {
            var room = Room();
            var open = Child(room, "Open", false);
            var put = Thing<Put>(room, "Hole", At(20));
            put.useNames.Add("Key");
            put.secondShow.Add(open);
            var again = Thing<Put>(room, "Again", At(22));
            again.useNames.Add("Key");
            again.onlyOnce = false;
            On(put, again);
            UIManager.InitTool("Key", 3);
            UIManager.InitTool("Paper", 1);
            // Tapping with the wrong tool reveals nothing.
            Click("Paper");
            Tap(put);
            Host.Wait(1.5f);
            Assert.False(open.activeSelf);
            Click("Key");
            Tap(put);
            Host.Wait(1.5f);
            Assert.True(open.activeSelf);
            // One correct use lowers Key from 3 uses to 2, marks Hole with 5 and saves "Key", a
            // tab and the count.
            Assert.Equal(2, Tool("Key").useTimes);
            Assert.Equal(5, PlayerPrefs.GetInt("Hole"));
            Assert.Contains("Key\t2", PlayerPrefs.GetString("SaveTools"));
            // Hole is onlyOnce by default, so a further tap spends nothing.
            Tap(put);
            Host.Wait(1.5f);
            Assert.Equal(2, Tool("Key").useTimes);
            // The second tap comes while the first is busy.
            Tap(again);
            Tap(again);
            Host.Wait(1.5f);
            // Two quick taps on Again spend only one use.
            Assert.Equal(1, Tool("Key").useTimes);
            Tap(again);
            Host.Wait(1.5f);
            // The last use removes the Key slot.
            Assert.Null(Slot("Key"));
        }

        [Fact]
        public void ToolUsers_ScaleOnMainClickToScaleZ1Keys()
        {
            var room = Room();
            var scale = Thing<ClickScaleOnMain>(room, "Shelf", At(20));
            scale.toolName.Add("Key");
            scale.showTar = Child(room, "Book", false);
            var glass = Thing<ClickToScale>(room, "Glass", At(22));
            glass.useName.Add("Paper");
            glass.showTar = Child(room, "Zoom", false);
            var keys = Thing<Z1KeysPut>(room, "Keyhole", At(24));
            keys.keys = new[] { Child(room, "K1", false) };
            On(scale, glass, keys);
            UIManager.InitTool("Key", 1);
            UIManager.InitTool("Paper", 1);
            UIManager.InitTool("Z1_TheKey1", 1);
            // Each user is first tried with a tool it does not accept, and none of them reveals
            // its target.
            Host.Step(2);
            Click("Z1_TheKey1");
            Tap(scale);
            Tap(glass);
            Click("Key");
            Tap(keys);
            Host.Wait(1);
            Assert.False(scale.showTar.activeSelf || glass.showTar.activeSelf || keys.keys[0].activeSelf);
            // The shelf accepts Key and spends it.
            Tap(scale);
            Host.Wait(1);
            Assert.True(scale.showTar.activeSelf);
            Assert.Null(Slot("Key"));
            // The glass accepts Paper but keeps it in its slot.
            Click("Paper");
            Tap(glass);
            Assert.True(glass.showTar.activeSelf);
            Assert.NotNull(Slot("Paper"));
            // The keyhole accepts Z1_TheKey1, reveals K1 with the mark 6, hides itself and spends
            // the key.
            Click("Z1_TheKey1");
            Tap(keys);
            Host.Wait(1);
            Assert.True(keys.keys[0].activeSelf);
            Assert.False(keys.gameObject.activeSelf);
            Assert.Null(Slot("Z1_TheKey1"));
            Assert.Equal(6, PlayerPrefs.GetInt("K1"));
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void ToolUsers_PutSpAndDialogue()
        {
            Host.Step(2);
            var ui = Ui.usingRoot.gameObject;
            // PutSp sits under usingRoot and is reached with Click, unlike the room Things, which
            // are tapped.
            var tray = Child(ui, "Tray", false).AddComponent<PutSp>();
            tray.putName = "Key";
            tray.loadFolderName = "Z5";
            tray.loadSceneName = "Z5LeftRoom";
            tray.show = Child(ui, "Glow", false);
            tray.show.AddComponent<Image>();
            tray.des = Child(ui, "Old");
            tray.des1 = "Key";
            tray.gameObject.SetActive(true);
            var talk = Thing<ClickToShowDialogue>(Room(), "Talk", At(20));
            talk.usingNames.Add("Paper");
            talk.dialogueIndexes.Add("1");
            talk.order.Add(0);
            On(talk);
            UIManager.InitTool("Key", 1);
            UIManager.InitTool("Paper", 1);
            // Clicking the tray with no tool chosen leaves the glow hidden.
            Click("Tray");
            Assert.False(tray.show.activeSelf);
            Click("Paper");
            // Talking with Paper spends the Paper and shows dialogue "1" in the Content text.
            Tap(talk);
            Host.Wait(0.5f);
            Assert.Null(Slot("Paper"));
            Assert.Equal("Where am I? The door is locked.", TextOf("Content"));
            Click("Key");
            // Putting Key on the tray loads Z5LeftRoom into mainRoot and spends Key. The des
            // object is destroyed within a few more seconds.
            Click("Tray");
            Host.Wait(1);
            Assert.Equal("Z5LeftRoom(Clone)", Gc.mainRoot.GetChild(0).name);
            Assert.Null(Slot("Key"));
            Host.Wait(4);
            Assert.True(tray.des == null);
            Assert.Empty(Host.errors);
        }
    }
}
