// The host's part of the engine: it runs frames, feeds pointer input, clicks buttons and prints
// what the screen shows, as Unity does on a device. The game's behaviour stays in src/.
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using Clicker;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public class Host
    {
        private readonly bool paced;

        /// <summary>
        /// A paced host waits out each frame's time, as the game times bubbles by the clock.
        /// </summary>
        public Host(bool paced)
        {
            this.paced = paced;
        }

        /// <summary>
        /// Builds the scenes, loads Preload, and runs frames until the game has started.
        /// </summary>
        public void Start()
        {
            Scenes.Register();
            SceneManager.LoadScene(ScenesLoader.Preload);
            for (int i = 0; i < 100 && !Core.Initialized; i++)
            {
                Engine.Frame();
            }
        }

        public void Wait(float seconds)
        {
            float fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
            Stopwatch clock = Stopwatch.StartNew();
            for (int i = 1; i <= Math.Round(seconds * fps); i++)
            {
                Engine.Frame();
                int ahead = (int)(i * 1000 / fps - clock.ElapsedMilliseconds);
                if (paced && ahead > 0)
                {
                    Thread.Sleep(ahead);
                }
            }
        }

        public void Tap(float x, float y)
        {
            pointer(x, y, true, false);
            pointer(x, y, false, true);
        }

        /// <summary>
        /// Presses at the first point, moves to the second over ten frames, and releases there.
        /// </summary>
        public void Drag(float x1, float y1, float x2, float y2)
        {
            pointer(x1, y1, true, false);
            for (int i = 1; i <= 10; i++)
            {
                pointer(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10, false, false);
            }
            pointer(x2, y2, false, true);
        }

        /// <summary>
        /// Clicks the active, interactable button whose object path ends in the name.
        /// </summary>
        public bool Click(string name)
        {
            foreach (var root in Engine.Roots)
            {
                foreach (var button in root.GetComponentsInChildren<Button>(false))
                {
                    string path = pathOf(button.transform);
                    if (button.interactable && button.enabled && (path == name || path.EndsWith("/" + name)))
                    {
                        button.onClick.Invoke();
                        Engine.Frame();
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Sends pause and quit as the device does when the app closes; the game saves.
        /// </summary>
        public void Quit()
        {
            Engine.Pause(true);
            Engine.Quit();
        }

        /// <summary>
        /// The UI state, each shown panel with its texts and buttons, the selected era's bubbles
        /// and creatures at their screen points, and the music.
        /// </summary>
        public string Screen()
        {
            var text = new StringBuilder("state: " + Core.UI.state + "\n");
            foreach (UIBase panel in Core.UI.GetComponentsInChildren<UIBase>(false))
            {
                text.Append(panel.name + "\n");
                describe(panel.transform, panel.transform, text);
            }
            if (Core.UI.tutorial.handObject.gameObject.activeInHierarchy)
            {
                text.Append("tutorial hand at " + Core.UI.tutorial.handObject.anchoredPosition + "\n");
            }
            EpochsView view = GameManager.gameView;
            text.Append("era " + view.selectedEpochId + "\n");
            foreach (var bubble in view.bubbleViews.Where(b => b.gameObject.activeInHierarchy))
            {
                text.Append("  bubble at " + screenPoint(bubble.transform) + "\n");
            }
            foreach (var creature in view.creatureViews.Where(c => c.gameObject.activeInHierarchy))
            {
                CreatureData data = creature.creatureController.creatureData;
                text.Append("  creature " + data.id + " " + Core.Localizator.Get(data.creatureName) + (creature.InBox ? " in a box" : string.Empty) + " at " + screenPoint(creature.transform) + "\n");
            }
            AudioSource music = UnityEngine.Object.FindObjectOfType<EpochsMusic>().GetComponent<AudioSource>();
            text.Append("music: " + (music.isPlaying ? music.clip.name : "none") + (music.mute ? " (muted)" : string.Empty) + "\n");
            return text.ToString();
        }

        private static void describe(Transform parent, Transform panel, StringBuilder text)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (!child.gameObject.activeInHierarchy || child.GetComponent<UIBase>() != null)
                {
                    continue;
                }
                string path = pathOf(child).Substring(pathOf(panel).Length + 1);
                Text label = child.GetComponent<Text>();
                if (label != null && label.enabled)
                {
                    text.Append("  " + path + " \"" + label.text + "\"\n");
                }
                Button button = child.GetComponent<Button>();
                if (button != null && button.enabled)
                {
                    text.Append("  [" + path + (button.interactable ? "]" : "] (disabled)") + "\n");
                }
                describe(child, panel, text);
            }
        }

        private void pointer(float x, float y, bool press, bool release)
        {
            Input.SetMouse(new Vector3(x, y, 0), press, release);
            Engine.Frame();
        }

        private static string screenPoint(Transform transform)
        {
            Vector3 point = Camera.main.WorldToScreenPoint(transform.position);
            return string.Format("{0:0} {1:0}", point.x, point.y);
        }

        private static string pathOf(Transform transform)
        {
            return transform.parent == null ? transform.gameObject.name : pathOf(transform.parent) + "/" + transform.gameObject.name;
        }
    }
}
