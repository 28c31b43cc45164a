/*
 * Scenario tests for the game's puzzle, transition and effect components, most of them built in a
 * room of the test's own under the main root. Make plays the part of a scene: it creates an
 * inactive object with a collider and a sprite renderer, lets the test set fields, then activates
 * it and steps the host. Input goes in as Host presses at world positions and time as Host.Wait or
 * Host.Step. The asserts read positions, rotations, active flags and PlayerPrefs. Tars and Solved
 * share one convention: a solve shows one target, hides another and saves 6 and -6 under their
 * names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameContent;
using GameFrame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // SetSprite, Rotation2D, puzzles, scripted transitions, effects.
    public class PuzzleAndEffectTests : GameTest
    {
        /// <summary>
        /// Layer index looked up once by name. Obj gives it to objects made with click set, and
        /// some tests assign it directly.
        /// </summary>
        static readonly int Clickable = LayerMask.NameToLayer("Clickable");
        GameObject room;
        int n;

        /// <summary>
        /// xUnit makes a new instance for each test, so the room is created on first use and is
        /// never shared between tests.
        /// </summary>
        GameObject R => room ?? (room = Room());

        // An object at (x, y) with a collider and a sprite.
        GameObject Obj(string name, float x, float y = 5, bool click = false, GameObject parent = null, bool on = true)
        {
            var go = new GameObject(name);
            go.SetActive(on);
            go.transform.SetParent((parent ?? R).transform, false);
            go.transform.position = new Vector3(x, y, 0);
            go.AddComponent<Collider2D>();
            go.AddComponent<SpriteRenderer>();
            go.layer = click ? Clickable : 0;
            return go;
        }

        Text Txt(string name, float x, string text)
        {
            // Texts sit at y 30, apart from the tap row at y 5.
            var t = Obj(name, x, 30).AddComponent<Text>();
            t.text = text;
            return t;
        }

        // Fields set before Awake and Start, as a scene would.
        T Make<T>(Action<T> set, float x = 40, float y = 40, string name = null) where T : Component
        {
            var c = Thing<T>(R, name ?? typeof(T).Name, new Vector3(x, y, 0));
            c.gameObject.AddComponent<SpriteRenderer>();
            set(c);
            c.gameObject.SetActive(true); Host.Step(2);
            return c;
        }

        void Tars(AbstractPuzzleSolved d)
        {
            // The pre-increment gives matching names, Show1 with Hide1 and so on. The show target
            // starts inactive and the hide target active, both at y 90, away from every tap.
            d.showTars = List(Obj("Show" + ++n, 0, 90, on: false));
            d.hideTars = List(Obj("Hide" + n, 0, 90));
        }

        /// <summary>
        /// The solved case expects the show target active, the hide target inactive, and 6 and -6
        /// saved under their names. The unsolved case expects both targets unchanged and nothing
        /// saved, which reads as 0.
        /// </summary>
        static void Solved(AbstractPuzzleSolved d, bool yes)
        {
            Assert.Equal(yes, d.showTars[0].activeSelf);
            Assert.Equal(yes, !d.hideTars[0].activeSelf);
            Assert.Equal(yes ? 6 : 0, PlayerPrefs.GetInt(d.showTars[0].name));
            Assert.Equal(yes ? -6 : 0, PlayerPrefs.GetInt(d.hideTars[0].name));
        }

        static List<string> L(params string[] s) => new List<string>(s);
        /// <summary>
        /// A sprite that carries only a name, which is enough for the asserts on Image.sprite.name.
        /// </summary>
        static Sprite Sp(string name) => new Sprite { name = name };

        /// <summary>
        /// The default 0.3 s lets a tween that a tap starts run to its end.
        /// </summary>
        static void TapWait(GameObject go, float seconds = 0.3f)
        {
            Tap(go); Host.Wait(seconds);
        }

        /// <summary>
        /// A disabled collider is how the tests see that an object no longer takes taps.
        /// </summary>
        static bool On(GameObject go) => go.GetComponent<Collider2D>().enabled;
        /// <summary>
        /// World rotation about z, in degrees from 0 to 360.
        /// </summary>
        static float Z(Component c) => c.transform.rotation.eulerAngles.z;

        [Fact]
        public void SetSprite_Rotation2D_LookAt()
        {
            // The Image is added inside the setter so it exists before SetSprite starts. The path
            // "Tools/Key" is expected to give a sprite named after its last part.
            var s = Make<SetSprite>(c => { c.gameObject.AddComponent<Image>(); c.spritePath = "Tools/Key"; });
            Assert.Equal("Key", s.GetComponent<Image>().sprite.name);
            var a = Obj("Arrow", 20).transform;
            // The target is straight above the arrow, and the head points right, so the head must
            // turn 90 degrees counter-clockwise.
            Rotation2D.LookAt(a, Obj("Target", 20, 8).transform, Vector2.right);
            Assert.Equal(90f, a.localEulerAngles.z, 3);
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void Rotation2D_AnglePerHeadWrapsIntoHalfTurn()
        {
            // The second argument is the origin, so each call measures from head to the direction
            // of to. A positive result means counter-clockwise.
            Func<Vector2, Vector2, float> angle = (head, to) => Rotation2D.CalculateAngle(head, Vector2.zero, to);
            Assert.Equal(90f, angle(Vector2.right, Vector2.up), 3);
            Assert.Equal(0f, angle(Vector2.up, Vector2.up), 3);
            Assert.Equal(-90f, angle(Vector2.left, Vector2.up), 3);
            // A half turn comes out as 180, not -180. Turning left to up is clockwise, which gives
            // -90.
            Assert.Equal(180f, angle(Vector2.down, Vector2.up), 3);
            Assert.Equal(-90f, angle(Vector2.down, Vector2.left), 3);
        }

        [Fact]
        public void Puzzles_InputDoorSolvedByTaps()
        {
            GameObject k1 = Obj("K1", 20), k2 = Obj("K2", 22);
            var code = Txt("Code", 24, "");
            var d = Make<InputDoor>(c =>
            {
                // K1 types "1" and K2 types "2", so the code "21" needs K2 first.
                Tars(c); c.keys = List(k1, k2); c.inputText = L("1", "2"); c.correctText = "21";
                c.showNowText = code; c.stepsAdd = "Door"; c.rawColor = true;
            });
            // No clear button: a wrong code of full length clears itself.
            Tap(k1); Tap(k2);
            // K1 then K2 gives "12". It is full length but wrong, so the text is expected back at
            // "".
            Assert.Equal("", code.text);
            Tap(k2); Tap(k1);
            Assert.Equal("21", code.text);
            Solved(d, true);
            Assert.True(Steps.CheckStep("Door"));
            Assert.False(On(k1));
            // Solving is expected to turn off the keys' colliders and to save 5 under each key's
            // name.
            Assert.Equal(5, PlayerPrefs.GetInt("K1"));
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void InputDoor_WrongCodeClearAndMissingStep()
        {
            GameObject k1 = Obj("K1", 20), k2 = Obj("K2", 22);
            var code = Txt("Code", 24, "");
            var clear = Obj("Clear", 26).AddComponent<Button>();
            var d = Make<InputDoor>(c =>
            {
                Tars(c); c.keys = List(k1, k2); c.inputText = L("1", "2"); c.correctText = "12";
                // With canRepeat off a key works once until the code is cleared. stepsNeed holds
                // the door shut until step "Power" exists.
                c.showNowText = code; c.clearButton = clear; c.canRepeat = false; c.stepsNeed = L("Power");
            });
            Tap(k2);
            Assert.Equal("2", code.text);
            Assert.False(On(k2));
            Click("Clear");
            Assert.Equal("", code.text);
            Tap(k1); Tap(k2);
            // "12" is the right code, but the step is missing, so the door is expected to clear
            // the text rather than open. The text comes back "" and not "1", so K2 counted again
            // after Clear.
            Assert.Equal("", code.text);
            // Only after the step is added do Clear, K1 and K2 open the door.
            Solved(d, false); Steps.AddStep("Power"); Click("Clear"); Tap(k1); Tap(k2); Solved(d, true);
        }

        [Fact]
        public void NumKeyDoor_WheelsPanelsWordsAndCheckButton()
        {
            Text w1 = Txt("W1", 20, "0"), w2 = Txt("W2", 22, "9");
            var d = Make<NumKeyDoor>(c => { Tars(c); c.Keys = List(w1.gameObject, w2.gameObject); c.CorrectKey = "10"; });
            // W1 turns 0 to 1, leaving "19". W2 then wraps 9 to 0, which makes "10" and solves.
            Click("W1"); Solved(d, false); Click("W2"); Solved(d, true);
            Assert.False(w1.raycastTarget);

            Text r = Txt("R1", 30, "8"), back = Txt("R1b", 32, "8");
            var panel = Obj("Panel", 34).transform;
            var d2 = Make<NumKeyDoor>(c =>
            {
                Tars(c); c.Keys = List(r.gameObject); c.keys2 = new List<Text> { back }; c.CorrectKey = "9";
                c.keysPanels = new List<Transform> { panel }; c.rotatePanelY = Obj("Y", 36, 9).transform;
            }, 42);
            Click("R1");
            Assert.False(r.raycastTarget);
            // While the wheel turns, its text stays "8", its panel rises above 5 and its
            // raycastTarget is off.
            Assert.True(panel.position.y > 5 && r.text == "8");
            Host.Wait(0.3f);
            // After the turn, the front text and the back text (keys2) both read 9, and the panel
            // is back at y 5.
            Assert.Equal("99", r.text + back.text);
            Assert.Equal(5f, panel.position.y, 3);
            Solved(d2, true);

            // Word wheels, a check button, a step; an unknown word starts over.
            Text x = Txt("X", 50, "Z"), y = Txt("Y", 52, "A");
            var check = Obj("Check", 24).AddComponent<Button>();
            var d3 = Make<NumKeyDoor>(c =>
            {
                Tars(c); c.Keys = List(x.gameObject, y.gameObject); c.NotNums = true; c.ChangeText = L("A", "B");
                c.CorrectKey = "AB"; c.checkKeyButton = check; c.stepsNeed = L("S");
            }, 44);
            // X holds "Z", which is not among the words, so it starts over at "A". Y turns A to B.
            // "AB" matches, but without step S the check button does nothing.
            Click("X"); Click("Y"); Click("Check"); Solved(d3, false);
            // With the step added, two clicks on Y go B to A and back to B. The door still opens
            // only on the check click.
            Steps.AddStep("S"); Click("Y"); Click("Y"); Solved(d3, false); Click("Check"); Solved(d3, true);
        }

        [Fact]
        public void PictureKeyDoor_OpensOnlyByTheSwitch()
        {
            GameObject a = Obj("PA", 20), b = Obj("PB", 22), sw = Obj("Sw", 24, click: true);
            var d = Make<PictureKeyDoor>(c =>
            {
                Tars(c); c.changeTars = List(a, b); c.picStartNums = new List<int> { 0, 0 }; c.btnSwitch = sw;
                c.pictures = new List<Sprite> { Sp("p0"), Sp("p1"), Sp("p2") }; c.CorrectKey = "12";
            });
            // PA goes to picture 1. Three taps take PB round the three pictures back to 0, so the
            // first switch tap sees "10".
            Tap(a); Tap(b); Tap(b); Tap(b);
            // Two more taps set PB to 2. "12" is right, but the door is expected to stay shut
            // until the next switch tap.
            Tap(sw); Tap(b); Tap(b); Solved(d, false); Tap(sw); Solved(d, true);
            Assert.False(On(a));
            Assert.Equal(5, PlayerPrefs.GetInt("PB"));
        }

        [Fact]
        public void PicDoor_Each_CyclesSpritesAndWaitsForSteps()
        {
            GameObject a = Obj("EA", 20), b = Obj("EB", 22);
            var d = Make<PicDoor_Each>(c =>
            {
                Tars(c); c.tars = List(a, b);
                c.spriteArray = new[]
                {
                    new Pics { s = new List<Sprite> { Sp("a0"), Sp("a1") } },
                    new Pics { s = new List<Sprite> { Sp("b0"), Sp("b1") } }
                };
                c.correctKey = "11"; c.stepsNeed = L("S");
            });
            // Both tiles reach sprite 1, making "11", but step S is missing. After the step is
            // added, PB goes 1 to 0 and back to 1, and only that later tap solves.
            Tap(a); Tap(b); Solved(d, false); Steps.AddStep("S"); Tap(b);
            Tap(b); Solved(d, true);
        }

        [Fact]
        public void RotateKeyDoor_SavedControllersTurnAway()
        {
            GameObject d1 = Obj("D1", 20), d2 = Obj("D2", 22);
            var d = Make<RotateKeyDoor>(c =>
            {
                Tars(c); c.gos = List(d1, d2); c.rotateAngle = 90; c.correctKeys = new[] { 90f, 180f };
            });
            // The second tap on D2 comes while its first turn runs, and turns one whole step more.
            TapWait(d1); Tap(d2); Solved(d, false); TapWait(d2); Solved(d, true); TapWait(d1);
            // D1 was already at its key, and a tap after the solve leaves it at 90.
            Assert.Equal(90f, Z(d1.transform), 1);

            // A saved solve: the dial is set and stays.
            PlayerPrefs.SetString("Lock2", "Solved");
            var d3 = Obj("D3", 24);
            Make<RotateKeyDoor>(c => { c.gos = List(d3); c.correctKeys = new[] { 270f }; c.rotateAngle = 90; }, 42, name: "Lock2");
            TapWait(d3);
            Assert.Equal(270f, Z(d3.transform), 1);

            // A controller; with finishCanRotate, turning away removes the step.
            GameObject d4 = Obj("D4", 26), c4 = Obj("C4", 28);
            var l3 = Make<RotateKeyDoor>(c =>
            {
                Tars(c); c.gos = List(d4); c.controlers = List(c4); c.rotateAngle = 90; c.correctKeys = new[] { 90f };
                c.finishCanRotate = true; c.stepsAdd = "Dial";
            }, 44, name: "Lock3");
            // One controller tap turns D4 0 to 90, which matches its key, solves the door and adds
            // step Dial.
            TapWait(c4); Solved(l3, true);
            Assert.True(Steps.CheckStep("Dial"));
            // With finishCanRotate the controller still turns D4, to 180, and leaving the key
            // removes the step.
            TapWait(c4);
            Assert.Equal(180f, Z(d4.transform), 1);
            Assert.False(Steps.CheckStep("Dial"));

            // Controllers are locked once solved; angles agree the shortest way round (540 is 180,
            // 359.95 is 0).
            GameObject d5 = Obj("D5", 30), d6 = Obj("D6", 32), c5 = Obj("C5", 34), c6 = Obj("C6", 36);
            // A tap on C6 adds 90, giving 359.95, which must count as the key 0.
            d6.transform.rotation = Quaternion.Euler(0, 0, 269.95f);
            var l4 = Make<RotateKeyDoor>(c =>
            {
                Tars(c); c.gos = List(d5, d6); c.controlers = List(c5, c6); c.rotateAngle = 90;
                c.correctKeys = new[] { 540f, 0f };
            }, 46, name: "Lock4");
            // C6 matches first. C5 goes to 90, which is wrong, then to 180, which matches 540 and
            // solves. The last tap on C5 is expected to leave it at 180.
            TapWait(c6); TapWait(c5); Solved(l4, false); TapWait(c5); Solved(l4, true); TapWait(c5);
            Assert.Equal(180f, Z(d5.transform), 1);
        }

        [Fact]
        public void MoveToOpen_SwapsTilesWithinReachAndNeedsSteps()
        {
            GameObject a = Obj("TA", 20, 5, true), b = Obj("TB", 22, 5, true), far = Obj("TC", 30, 5, true);
            var d = Make<MoveToOpen>(c =>
            {
                Tars(c); c.moveTars = List(a, b, far); c.correctOrder = "102"; c.maxDistance = 5;
                c.stepsNeed = L("M");
            });
            // TC is 10 from TA, beyond maxDistance 5, so no swap happens and the order stays
            // "012".
            Tap(a); TapWait(far); Tap(a);
            Assert.Equal("012", d.nowOrder);
            Tap(a); TapWait(b);
            // TA and TB are 2 apart, so they swap, and TA moves to x 22.
            Assert.Equal(22f, a.transform.position.x, 3);
            // The first swap gives "102" without step M, so nothing opens. Swapping back and forth
            // again after the step solves it. The tiles' colliders are then expected off.
            Solved(d, false); Tap(a); TapWait(b); Steps.AddStep("M"); Tap(a); TapWait(b); Solved(d, true);
            Assert.False(On(a) || On(far));
        }

        [Fact]
        public void Change4Positions_TapCyclesFourPieces()
        {
            var btn = Obj("Turn", 20);
            var p = new[] { Obj("A", 30), Obj("B", 32), Obj("C", 34), Obj("D", 36) };
            Make<Change4Positions>(c =>
            {
                c.tars = new[] { btn };
                c.trans = p.Select(g => g.transform).ToList();
                c.index = new List<int> { 74, 53, 70, 68 };
            });
            // Two quick taps end in a single shift, so one of them has no effect. Each piece takes
            // the next one's place, and the last takes the first's.
            Tap(btn); TapWait(btn, 0.5f);
            Assert.Equal(new[] { 32f, 34f, 36f, 30f }, p.Select(g => g.transform.position.x));
            TapWait(btn, 0.5f);
            Assert.Equal(new[] { 34f, 36f, 30f, 32f }, p.Select(g => g.transform.position.x));
        }

        [Fact]
        public void CheckAngles_SolvesWhenThePiecesSumTo33()
        {
            float[] angles = { 45, 90, 270, -90, 180, 180, 180, 180, 180, 180 };
            // Pieces 2 apart from x 20, on the clickable layer, each set to its angle below.
            var t = angles.Select((a, i) => Obj("Piece" + i, 20 + 2 * i, 5, true).transform).ToArray();
            for (int i = 0; i < t.Length; i++)
                t[i].rotation = Quaternion.Euler(0, 0, angles[i]);
            var d = Make<CheckAngles>(c => { Tars(c); c.trans = t; });
            // The tap on piece 0 from 45 degrees leaves the puzzle unsolved. The same tap from 358
            // degrees is expected to solve it.
            TapWait(t[0].gameObject, 0.4f); Solved(d, false);
            t[0].rotation = Quaternion.Euler(0, 0, 358);
            TapWait(t[0].gameObject, 0.4f); Solved(d, true);
        }

        static void Drag(float x, float y)
        {
            // Every drag starts at (30, 5), where the phone object sits, and waits 0.3 s after the
            // release.
            Host.Press(new Vector3(30, 5, 0)); Host.Move(new Vector3(x, y, 0)); Host.Release(); Host.Wait(0.3f);
        }

        [Fact]
        public void PlayPhone_DragsInOrderAMissFails()
        {
            var d = Make<PlayPhone>(c =>
            {
                Tars(c); c.gameObject.tag = "Player"; c.gameObject.layer = Clickable;
                // The pivot is at (29, 5), so the start point lies at angle 0 from it.
                c.canZhao = Obj("Pivot", 29).transform; c.correctAngles = new List<int> { 90, 270 };
            }, 30, 5);
            // Released at (28, 5), on the line through the pivot: the expected turn is none, and
            // this counts as a miss.
            Drag(28, 5);
            Assert.Equal(0f, Z(d), 1);
            // Above the pivot is 90 and below it is 270, the right order. After the miss it still
            // fails, until the object is turned off and on again.
            Drag(29, 6); Drag(29, 4); Solved(d, false); d.gameObject.SetActive(false); d.gameObject.SetActive(true);
            Drag(29, 6); Drag(29, 4); Solved(d, true);
        }

        [Fact]
        public void AbacusDoor_BeadsSlideAndKeyNeedsSteps()
        {
            var b = new[] { Obj("B0", 20), Obj("B1", 22), Obj("B2", 24) };
            var d = Make<AbacusDoor>(c =>
            {
                Tars(c); c.beads = b.Select(g => g.AddComponent<Abacus_Child>()).ToList(); c.distance = 1;
                c.correctKey = "101"; c.stepsNeed = L("A");
            });
            TapWait(b[0]);
            // A tap raises a bead by distance 1, from y 5 to 6.
            Assert.Equal(6f, b[0].transform.position.y, 3);
            // B0 and B2 up give "101", but step A is missing. A second tap on B2 drops it back to
            // 5.
            TapWait(b[2]); Solved(d, false); TapWait(b[2]);
            Assert.Equal(5f, b[2].transform.position.y, 3);
            // With the step added, B2 up solves. Afterwards B1 is expected to stay down.
            Steps.AddStep("A"); TapWait(b[2]); Solved(d, true); TapWait(b[1]);
            Assert.Equal(5f, b[1].transform.position.y, 3);
        }

        [Fact]
        public void Z2Shop_PicksWithWrapAndBuysOnce()
        {
            GameObject up = Obj("Up", 20), down = Obj("Down", 22), buy = Obj("Buy", 24), mark = Obj("Mark", 26);
            var d = Make<Z2Shop>(c =>
            {
                Tars(c); c.up = up; c.down = down; c.confirm = buy; c.choosingK = mark;
                c.pos = new[] { 30, 32, 34 }.Select(x => Obj("P" + x, x, 8).transform).ToArray();
                c.correctIndex = 1; c.stepsNeed = L("Coin");
            });
            Tap(up);
            // Up goes to the place at 34, and two downs land on 32, so the choice wraps round the
            // three places.
            Assert.Equal(34f, mark.transform.position.x);
            Tap(down); Tap(down); Tap(buy);
            Assert.Equal(32f, mark.transform.position.x);
            Solved(d, false);
            // Buying on place 1 without step Coin does nothing. With the step, buying on place 0
            // fails and buying on 1 solves.
            Steps.AddStep("Coin"); Tap(up); Tap(buy); Solved(d, false); Tap(down); Tap(buy); Solved(d, true);
            // The show target is hidden by hand. Buying again must not show it, so the purchase
            // happens once.
            d.showTars[0].SetActive(false); Tap(buy);
            Assert.False(d.showTars[0].activeSelf);
        }

        [Fact]
        public void XianSuoBenFun_CombineCooldownAndEndings()
        {
            var left = Obj("Left", 50, 40).transform;
            var right = Obj("Right", 52, 40).transform;
            foreach (var clue in new[] { "XSB_XS1_", "XSB_XS2_", "XSB_XS13_" })
                Obj(clue, 0, 0, parent: right.gameObject).AddComponent<Button>();
            var result = right.Find("XSB_XS13_").gameObject;
            result.SetActive(false);
            var combine = Obj("Combine", 54).AddComponent<Button>();
            var remain = Txt("Remain", 56, "");
            Make<XianSuoBenFun>(c => { c.left = left; c.right = right; c.combine = combine; c.remainTime = remain; });
            // Clicking a clue under the right list selects it for combining.
            Host.Step(4); Click("XSB_XS1_");
            Click("Combine"); Host.Step(3);
            // One clue cannot combine. The button is hidden and the remaining-time text is shown,
            // and the clue goes back under the right list.
            Assert.False(combine.gameObject.activeSelf);
            Assert.True(remain.gameObject.activeSelf);
            Assert.Equal(right, Find("XSB_XS1_").transform.parent);
            // After the 1.1 s wait the button works again. XS1 with XS2 makes XSB_XS13_ appear,
            // XS1 is destroyed, and the result and XS2 save 6 and -6.
            Host.Wait(1.1f); Click("XSB_XS1_"); Click("XSB_XS2_"); Click("Combine"); Host.Wait(1);
            Assert.True(result.activeSelf);
            Assert.Null(Find("XSB_XS1_"));
            Assert.Equal(6, PlayerPrefs.GetInt("XSB_XS13_"));
            Assert.Equal(-6, PlayerPrefs.GetInt("XSB_XS2_"));

            // CheckXsShow: 6 under the name less its last letter.
            var notes = Obj("Notes", 60, 40, on: false);
            GameObject n13 = Obj("XSB_XS13_a", 0, 0, parent: notes), n1 = Obj("XSB_XS1_a", 0, 0, parent: notes);
            notes.AddComponent<CheckXsShow>();
            // XSB_XS13_ already holds 6 from the combine above, so only its note is shown. The XS1
            // note, active until now, is hidden.
            notes.SetActive(true);
            Assert.True(n13.activeSelf);
            Assert.False(n1.activeSelf);

            // EndCheckShow: ending 1 by default, 3 wins over 2.
            var e = new[] { Obj("End1", 70, 40, on: false), Obj("End2", 72, 40, on: false), Obj("End3", 74, 40, on: false) };
            Action<EndCheckShow> ends = c => { c.end1 = e[0]; c.end2 = e[1]; c.end3 = e[2]; };
            Make(ends);
            // The keys are set only after the first EndCheckShow was made, and the second one
            // reads them.
            PlayerPrefs.SetInt("EndBestBnedbestst2", 6); PlayerPrefs.SetInt("EndBestBnedbestst", 6);
            Make(ends);
            Assert.True(e[0].activeSelf && e[2].activeSelf);
            Assert.False(e[1].activeSelf);
        }

        [Fact]
        public void ScriptedTransitions_ShowToLoadAndZ2SetMMFinish()
        {
            Make<ShowToLoad>(c => { });
            Host.Wait(0.8f);
            // Nothing is loaded before about one second has passed.
            Assert.Null(Find("Z5LeftRoom(Clone)"));
            Host.Wait(0.4f);
            Assert.NotNull(Find("Z5LeftRoom(Clone)"));
            Assert.NotNull(Find("TimeChange(Clone)"));
            // The room holding ShowToLoad compares equal to null, as a destroyed Unity object
            // does.
            Assert.True(room == null);

            var gc = GameController.gameController;
            var close = Obj("CloseUp", 60, 60, false, gc.secondaryRoot.gameObject, false);
            close.AddComponent<Z2SetMMFinish>();
            GameController.HideMains();
            // Hiding the main rooms first and then activating the close-up is expected to empty
            // the secondary root and load Z3HallRight as the first main room.
            close.SetActive(true); Host.Step(2);
            Assert.Equal(0, gc.secondaryRoot.childCount);
            Assert.Equal("Z3HallRight(Clone)", gc.mainRoot.GetChild(0).name);
            Host.Wait(2.7f);
            Assert.Null(Find("TimeChange(Clone)"));
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void PutSp_OnlyItsToolLoadsAndRemovesTools()
        {
            var ui = UIManager.instance;
            UIManager.InitTool("Key", 1); UIManager.InitTool("Paper", 1); ui.bigBlackBG.SetActive(true);
            var panel = Obj("KeyPanel", 60, 60, parent: ui.usingRoot.gameObject);
            // PutSp is added to an active object, so its fields are set here, before any click
            // reaches it.
            var p = Obj("Hole", 60, 60, parent: panel).AddComponent<PutSp>();
            p.show = Obj("Glow", 62, 60, parent: panel, on: false);
            p.show.AddComponent<Image>();
            p.putName = p.des1 = "Key"; p.des2 = "Paper"; p.loadFolderName = "Z5";
            // Clicking the hole with no tool selected does nothing. With Paper selected it is the
            // wrong tool, so the glow stays off.
            p.loadSceneName = "Z5LeftRoom"; p.des = panel; Click("Hole"); Click("Paper"); Click("Hole");
            Assert.False(p.show.activeSelf);
            Click("Key"); Click("Hole");
            Assert.True(p.show.activeSelf);
            Host.Wait(0.5f);
            Assert.NotNull(Find("Z5LeftRoom(Clone)"));
            // Both tools named in des1 and des2 leave the tool bar once Key is put in.
            Assert.Null(ui.toolRoot.Find("Key") ?? ui.toolRoot.Find("Paper"));
            Host.Wait(1.7f);
            Assert.NotNull(Find("TimeChangeXS(Clone)"));
            Assert.Null(Find("TimeChange(Clone)"));
            // The clock transition TimeChangeXS runs instead of TimeChange. When it ends, the
            // black backdrop is off and the panel in des is destroyed.
            Host.Wait(2.1f);
            Assert.Null(Find("TimeChangeXS(Clone)"));
            Assert.False(ui.bigBlackBG.activeSelf);
            Assert.True(panel == null);
        }

        [Fact]
        public void Effects_AutoMoveOnTapSolves()
        {
            var m = Make<AutoMove>(c => { Tars(c); c.needClick = c.isX = true; c.distance = 2; c.gameObject.layer = Clickable; }, 20, 5);
            TapWait(m.gameObject);
            // A tap moves the object along x by distance 2, from 20 to 22.
            Assert.Equal(22f, m.transform.position.x, 3);
            Solved(m, true);
            Assert.False(On(m.gameObject));
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void Effects_TweensAndOnceShows()
        {
            var f = Make<AutoFade>(c => { Tars(c); c.rawColor = Color.black; c.tarColor = Color.white; c.loopTime = 1; }, 20, 5);
            Host.Wait(0.5f);
            // After 0.5 s the sprite is expected at tarColor.
            Assert.Equal(Color.white, f.GetComponent<SpriteRenderer>().color);
            Solved(f, true);
            // A tap fade looping for ever never solves.
            var f2 = Make<AutoFade>(c => { Tars(c); c.needClick = c.onlyOnce = true; c.gameObject.layer = Clickable; }, 22, 5, "Fade2");
            TapWait(f2.gameObject, 1);
            Assert.False(On(f2.gameObject));
            // A tap fade with onlyOnce is expected to turn off its collider and save 5 under its
            // own name.
            Assert.Equal(5, PlayerPrefs.GetInt("Fade2"));
            Solved(f2, false);
            var r = Make<AutoRotate>(c => c.rotateAngle = 90, 26, 5);
            var s = Make<AuToScale>(c => { c.tarScale = new Vector3(2, 2, 2); c.times = 1; }, 30, 5);
            Host.Wait(0.3f);
            Assert.Equal(90f, Z(r), 1);
            Assert.Equal(2f, s.transform.localScale.x, 3);

            Solved(Make<PuzzleSolvedOnceShow>(Tars), true);
            Action<ShowHideOnceShow> once = c => { Tars(c); c.onlyOnce = true; };
            // All three ShowHideOnceShow components get the default name. With onlyOnce, the
            // second shows nothing although its targets are new; the name is the only thing it
            // shares with the first. The third has no onlyOnce and solves again.
            Solved(Make(once), true);
            Solved(Make(once), false);
            Solved(Make<ShowHideOnceShow>(Tars), true);
        }

        [Fact]
        public void Effects_FlipBlackTypingDelayedRemoval()
        {
            var card = Make<FanZhuan>(c => { c.gameObject.AddComponent<Image>().sprite = Sp("Front"); c.s2 = Sp("Back"); }, 20, 5, "Card");
            // Two quick clicks end on Back, so only one of them flips the card. One more click
            // returns to Front.
            Click("Card"); Click("Card"); Host.Wait(0.5f);
            Assert.Equal("Back", card.GetComponent<Image>().sprite.name);
            Click("Card"); Host.Wait(0.5f);
            Assert.Equal("Front", card.GetComponent<Image>().sprite.name);

            UIManager.ScreenBlack();
            var black = UIManager.instance.screenBlack;
            Host.Wait(0.3f);
            // Partway through the fade, alpha lies strictly between clear and black. After 0.7 s
            // the black screen has turned itself off.
            Assert.InRange(black.GetComponent<Image>().color.a, 0.1f, 0.9f);
            Host.Wait(0.4f);
            Assert.False(black.activeSelf);

            var t = Make<TxtTypeShowScroe>(c =>
            {
                c.gameObject.AddComponent<Text>().text = "Score 10";
                c.show = Obj("Star", 32, on: false);
            }, 30, 5);
            Host.Step(4);
            // After four steps only part of "Score 10" is typed.
            Assert.InRange(t.text.text.Length, 1, 7);
            Host.Wait(0.8f);
            Assert.Equal("Score 10", t.text.text);
            Assert.True(t.show.activeSelf);
            Host.Wait(0.9f);
            // The star is shown once the whole text is typed, then grows to scale 1.
            Assert.Equal(1f, t.show.transform.localScale.x, 3);

            // The setter only adds a child, Spark. The object is expected to be destroyed between
            // 1.8 s and 2.7 s after start.
            var fx = Make<ShowDelaydes>(c => Obj("Spark", 34, 5, parent: c.gameObject), 36, 5);
            Host.Wait(1.8f);
            Assert.NotNull(Find("Spark"));
            Host.Wait(0.9f);
            Assert.True(fx == null);
        }

        [Fact]
        public void Effects_DragHideBobAndToolRow()
        {
            var follow = Obj("Shadow", 24);
            follow.transform.position = new Vector3(24, 5, 3);
            var drag = Make<DragToFollow>(c => c.followTar = follow.transform, 20, 5);
            Host.Press(new Vector3(20, 5, 0)); Host.Move(new Vector3(21, 7, 0)); Host.Release();
            Host.Move(new Vector3(25, 8, 0));
            // The drag moves both objects to (21, 7) and keeps the follower's z of 3. The move
            // after the release changes nothing.
            Assert.Equal(new Vector3(21, 7, 3), drag.transform.position);
            Assert.Equal(new Vector3(21, 7, 3), follow.transform.position);

            var lamp = Obj("Lamp", 40);
            var hider = Make<ClickToUnActive>(c => c.hideTar = lamp, 26, 5);
            var self = Make<ClickToUnActive>(c => c.scaleToSmallTar = c.transform, 28, 5);
            Tap(hider.gameObject); Tap(self.gameObject);
            Assert.False(lamp.activeSelf);
            // The hider turns the lamp off at once. An object shrinking itself stays active until
            // the shrink ends, within 0.4 s.
            Assert.True(self.gameObject.activeSelf);
            Host.Wait(0.4f);
            Assert.False(self.gameObject.activeSelf);

            // A mirrored arrow bobs left, at most 0.1.
            var arrow = Make<NextMainMoveScript>(c => c.transform.localScale = new Vector3(-1, 1, 1), 30, 5);
            Host.Wait(0.3f);
            float x = arrow.transform.position.x;
            Host.Step(3);
            Assert.NotEqual(x, arrow.transform.position.x);
            // With x scale -1 the object bobs toward lower x, within 0.1 of its start.
            Assert.InRange(arrow.transform.position.x, 29.9f, 30f);

            UIManager.InitTool("Key", 1); UIManager.InitTool("Paper", 1); UIManager.InitTool("Coin", 1);
            Host.Wait(0.3f);
            var tools = UIManager.instance.toolRoot;
            // Tools are expected 1.2 apart going down the row, and the row's height 309 once three
            // tools are there.
            Assert.Equal(-1.2f, tools.GetChild(2).position.y - tools.GetChild(1).position.y, 3);
            Assert.Equal(309f, tools.GetComponent<RectTransform>().sizeDelta.y);
        }
    }
}
