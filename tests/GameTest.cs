/*
 * Base class for the xUnit game tests. Its constructor puts the host and the game classes' static
 * state back to one starting point, then builds the game scene and keeps its canvas. Because that
 * state is static, the assembly attribute turns off parallel runs. The helpers find objects by
 * name through GameScene, send input through Host at an object's world position, and make rooms
 * and components under the main root.
 */
using System.Collections.Generic;
using AdNetwork;
using Example;
using GameFrame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Each test boots the game as the start does, on a fresh world.
    public abstract class GameTest
    {
        protected readonly GameObject canvas;

        protected GameTest()
        {
            Host.Reset();
            UnityAD.adReady = false;
            ADS.interstitialLoad = false;
            AdServer.fill = false;
            Tips.level = 1;
            Tips.activeTipsID = 0;
            GameController.level = 1;
            PurchaseManager.skipDelegate = null;
            PurchaseManager.updata_apkURL = string.Empty;
            canvas = GameScene.Build();
        }

        protected static GameObject Find(string name)
        {
            return GameScene.Find(name);
        }

        protected static void Click(string name)
        {
            Assert.True(GameScene.Click(name), "no active " + name);
        }

        protected static void Tap(GameObject go)
        {
            // The press and the release go in with no host step between them, at the object's
            // world position.
            Host.Press(go.transform.position);
            Host.Release();
        }

        protected static string TextOf(string name)
        {
            return Find(name).GetComponent<Text>().text;
        }

        // A small room of the test's own making, under the main root.
        protected static GameObject Room(string name = "Room")
        {
            var room = new GameObject(name);
            room.transform.SetParent(GameController.gameController.mainRoot, false);
            return room;
        }

        // An inactive object with a collider; activate it once its fields are set.
        protected static T Thing<T>(GameObject parent, string name, Vector3 position) where T : Component
        {
            var go = new GameObject(name);
            // Deactivated before the components are added, so their start-up code waits for the
            // test's own SetActive(true).
            go.SetActive(false);
            go.transform.SetParent(parent.transform, false);
            go.transform.position = position;
            go.AddComponent<Collider2D>();
            return go.AddComponent<T>();
        }

        protected static int Coins
        {
            // Coins are stored under the "Counts" key; this gives 0 while the key is unset.
            get { return PlayerPrefs.GetInt("Counts"); }
        }

        protected static List<GameObject> List(params GameObject[] gos)
        {
            return new List<GameObject>(gos);
        }
    }
}
