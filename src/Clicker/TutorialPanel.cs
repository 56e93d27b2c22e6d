/*
 * Drives a tutorial hand pointer over world objects by projecting world positions through the main
 * camera onto the canvas, and fades the hand in and out. The HandTo methods advance their own
 * timers by Time.deltaTime, so they must be called every frame while the hand is in use. Update
 * eases the CanvasGroup alpha toward the target that SetHandActive sets.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class TutorialPanel : MonoBehaviour
    {
        [SerializeField]
        public RectTransform handObject;
        [SerializeField]
        public RectTransform creatureObject;

        [SerializeField]
        CanvasGroup handGroup;

        [SerializeField]
        RectTransform CanvasRect;

        float targetAlpha;
        float moveT;

        float pulseT = 0;
        Vector3 pulseOffset;

        void Awake()
        {
            SetHandActive(false);
            SetCreatureActive(false);
        }

        public void HandToPointPulse(Vector3 position)
        {
            pulseT += Time.deltaTime * 6;
            // Bobs the hand between 1.0 and 0.5 world units below the target, one cycle about
            // every second (6 radians per second).
            pulseOffset.y = Mathf.Sin(pulseT) / 4 - 0.75f;
            position += pulseOffset;
            Vector2 pt = Camera.main.WorldToViewportPoint(position);
            // Viewport 0..1 becomes an offset from the canvas centre: 0.5 maps to 0 and 1 maps to
            // half the canvas size.
            Vector2 p = new Vector2(pt.x * CanvasRect.sizeDelta.x - CanvasRect.sizeDelta.x * 0.5f,
                                    pt.y * CanvasRect.sizeDelta.y - CanvasRect.sizeDelta.y * 0.5f);
            handObject.anchoredPosition = p;
        }

        public void HandPointToFrom(Vector3 from, Vector3 to)
        {
            moveT += Time.deltaTime * 0.75f;
            // Wraps the travel so the hand sweeps from one point to the other every 1.33 s, then
            // jumps back to the start.
            float nt = moveT % 1;
            Vector3 vec = Vector3.Lerp(from + new Vector3(0, -0.5f, 0), to + new Vector3(0, -0.5f, 0), nt);
            Vector2 pt = Camera.main.WorldToViewportPoint(vec);
            Vector2 p = new Vector2(pt.x * CanvasRect.sizeDelta.x - CanvasRect.sizeDelta.x * 0.5f,
                                    pt.y * CanvasRect.sizeDelta.y - CanvasRect.sizeDelta.y * 0.5f);
            handObject.anchoredPosition = p;
        }


        public void SetHandActive(bool active)
        {
            handObject.gameObject.SetActive(active);
            targetAlpha = (active == false) ? 0 : 1;
        }

        public void SetCreatureActive(bool active)
        {
            creatureObject.gameObject.SetActive(active);
        }

        void Update()
        {
            // A full fade between 0 and 1 takes 0.25 s.
            handGroup.alpha = Mathf.MoveTowards(handGroup.alpha, targetAlpha, Time.deltaTime * 4 );
        }
    }
}
