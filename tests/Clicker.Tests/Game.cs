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
            Reset(Path.Combine(Folder, "PlayerPrefs.json"));
            UnityEngine.Random.InitState(7);
            Advertisement.Result = ShowResult.Finished;
            Host.Start();
        }

        /// <summary>
        /// A new process starts with no UI: the panels that hide themselves at Awake must not
        /// reach the one an earlier test left behind.
        /// </summary>
        public static void Reset(string prefsPath)
        {
            Engine.Reset();
            Core.UI = null;
            PlayerPrefs.Path = prefsPath;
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
        /// Spots at the field's upper edges, where no bubble lands or flies, for creatures that a
        /// test drags.
        /// </summary>
        private static readonly Vector3[] spots = { new Vector3(2.4f, 1.3f, 0), new Vector3(2.4f, 2.5f, 0), new Vector3(-2.4f, 1.3f, 0), new Vector3(-2.4f, 2.5f, 0) };

        /// <summary>
        /// Adds a creature to the field the way the game restores a saved one, at a spot or at
        /// random.
        /// </summary>
        public CreatureView Add(int creatureId, int spot = -1)
        {
            Vector3 position = spot < 0 ? GameManager.GetRandomPointInCameraView() : spots[spot];
            Assert.True(GameManager.gameController.AddCreature(creatureId, position, false, false));
            return GameManager.gameView.creatureViews.Last();
        }

        /// <summary>
        /// Closes the popups that new creatures open, so that the pointer reaches the field.
        /// </summary>
        public void ClosePopups()
        {
            foreach (var ui in Core.UI.allUI.Where(ui => ui.Active && ui != Core.UI.game && ui != Core.UI.moneyButtons))
            {
                ui.Hide();
            }
        }

        /// <summary>
        /// Puts creatures into the planet's collection and takes them off the field again, so
        /// that nothing earns coins.
        /// </summary>
        public void Collect(params int[] creatureIds)
        {
            foreach (int creatureId in creatureIds)
            {
                Add(creatureId).creatureController.RemoveCreature();
            }
            ClosePopups();
        }

        public static int[] FieldIds()
        {
            return GameManager.gameView.creatureViews.Select(v => v.creatureController.creatureId).OrderBy(id => id).ToArray();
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
