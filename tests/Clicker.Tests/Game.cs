using System;
using System.IO;
using System.Linq;
using Clicker;
using Example;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Clicker.Tests
{
    /// <summary>
    /// A game started as the example starts it, in its own save folder, with an unpaced host.
    /// </summary>
    public class Game
    {
        public readonly string Folder;
        public readonly Host Host = new Host(false);

        public Game(string folder = null)
        {
            Folder = folder ?? NewFolder();
            Engine.Reset();
            PlayerPrefs.Path = Path.Combine(Folder, "PlayerPrefs.json");
            UnityEngine.Random.InitState(7);
            Advertisement.Result = ShowResult.Finished;
            Host.Start();
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "clicker-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public PlanetSave Planet
        {
            get { return Core.Player.PlanetsSave.CurrentPlanet; }
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.Frame();
            }
        }

        /// <summary>
        /// Ends the tutorial's script, so that bubbles come by the clock alone.
        /// </summary>
        public Game SkipTutorial()
        {
            GameManager.tutorialState = 0;
            return this;
        }

        /// <summary>
        /// Adds a creature to the field the way the game restores a saved one.
        /// </summary>
        public CreatureView Add(int creatureId)
        {
            GameManager.gameController.AddCreature(creatureId, GameManager.GetRandomPointInCameraView(), false, false);
            return GameManager.gameView.creatureViews.Last();
        }

        public void Click(string name)
        {
            Assert.True(Host.Click(name), "no button " + name);
        }

        public void Tap(Component view)
        {
            Vector3 point = Camera.main.WorldToScreenPoint(view.transform.position);
            Host.Tap(point.x, point.y);
        }

        public void Drag(Component from, Component to)
        {
            Vector3 a = Camera.main.WorldToScreenPoint(from.transform.position);
            Vector3 b = Camera.main.WorldToScreenPoint(to.transform.position);
            Host.Drag(a.x, a.y, b.x, b.y);
        }

        /// <summary>
        /// The text of the object at that path under the UI.
        /// </summary>
        public static string Text(string path)
        {
            return Core.UI.transform.Find(path).GetComponent<Text>().text;
        }

        public static bool Shown(string path)
        {
            return Core.UI.transform.Find(path).gameObject.activeInHierarchy;
        }
    }
}
