/*
 * Base class for UI panels that are shown and hidden by activating their GameObject, playing a
 * named show clip from an Animation component and raising onShow/onHide. Setup runs lazily on the
 * first Awake, Show or Hide and ends by hiding the panel, so a freshly set-up panel starts
 * inactive.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Clicker
{
    public class UIBase : MonoBehaviour
    {
        public event OnShow onShow;
        public event OnHide onHide;
        public bool Active { get; private set; }

        public RectTransform rt { get; private set; }


        public enum AnimationType
        {
            Simple,
            Popup
        }

        private Animation anim;
        public AnimationType animType;

        private CanvasGroup cnvGroup;
        private bool inited = false;

        public virtual void Init()
        {
            
        }

        protected virtual void Awake()
        {
            // A panel first shown while inactive is already inited, and Show has made it active.
            if (!inited)
            { init(); }
        }

        protected virtual void Start()
        {

        }

        protected virtual void OnEnable()
        {

        }

        protected virtual void OnDisable()
        {
            // Hiding leaves the CanvasGroup at alpha 0, so the next show starts from alpha 0.
            cnvGroup.alpha = 0;
        }

        protected virtual void OnDestroy()
        {

        }

        void init()
        {
            inited = true;
            rt = transform as RectTransform;
            // Zero offsets stretch the rect to exactly its anchors.
            rt.offsetMin = rt.offsetMax = Vector2.zero;
            // Set true first so that the Hide below passes its Active check and actually
            // deactivates the object.
            Active = true;
            // Fetched before Hide, because deactivating runs OnDisable, which writes this group's
            // alpha.
            cnvGroup = GetComponent<CanvasGroup>();
            Hide();
            anim = GetComponent<Animation>();
        }


        /// <summary>
        /// Does nothing when the panel is already Active. The Animation must hold a clip named
        /// PopupShow or SimpleShow to match animType.
        /// </summary>
        public virtual void Show()
        {
            if (!inited)
            { init(); }

            if (!Active)
            {
                gameObject.SetActive(true);
                Active = true;
                switch (animType)
                {
                    case AnimationType.Popup:
                        anim.Play("PopupShow", PlayMode.StopAll);
                        break;
                    case AnimationType.Simple:
                        anim.Play("SimpleShow", PlayMode.StopAll);
                        break;
                }

                if (onShow != null)
                {
                    onShow();
                }
            }
        }

        public virtual void Hide()
        {
            if (!inited)
            {  init();}

            // Deactivates first, so onHide handlers see the panel already inactive.
            if (Active)
            {
                gameObject.SetActive(false);
                Active = false;

                if (onHide != null)
                {
                    onHide();
                }
            }
        }

        public void SetActive(bool active)
        {
            if (active)
            { Show();}
            else
            { Hide(); }
        }

        public virtual bool BackAction()
        {
            return false;
        }
    }
}
