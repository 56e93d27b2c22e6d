/*
 * A tappable bubble that, when pressed, bursts into pooled particles, asks the game controller to
 * create a creature at its position, returns itself to the pool and advances tutorial steps 2 and
 * 4. StartMovingTo sets up one of two things: a glide to a target followed by a start animation,
 * or an immediate snap into the idle animation. Update drives a small state machine that only
 * moves past state 0 once the glide has reached its target.
 */
using UnityEngine;

namespace Clicker {

    public class BubbleView : EntityView {
        float moveLerp;
        Vector3 startPosition;
        Vector3 targetPosition;

        float startAnimationTimer;

        int state;//0-moving //1- starting //2- wait animation //3- idle

        Animation anim;

        /// <summary>
        /// moveTime is a rate, not a duration: moveLerp grows by deltaTime * moveTime each frame,
        /// so with 1 the glide takes one second and with 2 it would take half a second.
        /// </summary>
        float moveTime = 1;
        float moveSpeed = 10;

        protected override void Awake() {
            base.Awake();
            anim = GetComponent<Animation>();
        }

        protected override void mouseDown(int touchId) {
            base.mouseDown(touchId);
            spawnParticles();
            GameManager.gameController.AddCreatureFromBubble(t.position);
            RemoveView();

            // Steps 2 and 4 are the tutorial steps that wait for a bubble tap; bumping the state
            // here lets updateTutorial move on to the next scripted step.
            if (GameManager.tutorialState == 2 || GameManager.tutorialState == 4) {
                Core.Analytics.SendTutorialEvent(GameManager.tutorialState);
                GameManager.tutorialState++;
            }
            Core.Audio.PlayUI(AudioManager.UISoundType.BubbleOpen);
        }

        void spawnParticles() {
            GameObject psObj = Core.GetFromPool(Core.GameSettings.bubbleOpenParticlePrefab.name);
            psObj.transform.position = t.position;
            ParticleSystem ps = psObj.GetComponent<ParticleSystem>();
            ps.Play(true);
            // The particle object stays out of the pool for two seconds so the burst can finish
            // playing before it is reused.
            Core.WaitBefore(2, () => { Core.ReturnToPool(psObj); });
        }

        public void StartMovingTo(Vector3 position) {
            // Only epoch 1 gets the glide-in and start animation; any other epoch places the
            // bubble directly and goes straight to idle.
            if (GameManager.gameView.selectedEpochId == 1) {
                startPosition = t.position;
                targetPosition = position;
                moveLerp = 0;

                startAnimationTimer = -1;
                state = 0;

                if (anim.isPlaying)
                    anim.Stop();
            } else {
                if (anim.isPlaying)
                    anim.Stop();
                // With start and target equal, Update's lerp holds the bubble still, and state 3
                // matches none of Update's branches, so nothing further happens.
                startPosition = targetPosition = position;
                t.position = position;
                moveLerp = 0;
                state = 3;
                anim.Play("BubbleIdle");
            }
        }

        protected override void Update() {
            base.Update();
            // The clamp keeps moveLerp at 1 after arrival, so the lerp keeps writing the target
            // position and the state branches below keep running each frame.
            moveLerp = Mathf.Clamp01(moveLerp + Time.deltaTime * moveTime);
            t.position = Vector3.Lerp(startPosition, targetPosition, moveLerp);
            if (moveLerp >= 1) {
                if (state == 0) {
                    anim.Play("BubbleStart");
                    // 40/60 is about 0.667 seconds, which is how long state 1 counts down before
                    // state 2 switches to the idle clip.
                    startAnimationTimer = 40.0f / 60.0f;
                    state = 1;
                } else if (state == 1) {
                    startAnimationTimer -= Time.deltaTime;
                    if (startAnimationTimer < 0) {
                        state = 2;
                    }
                } else if (state == 2) {
                    anim.Play("BubbleIdle");
                    state = 3;
                }
            }
        }
        /// <summary>
        /// The view goes back to the pool and is also unregistered from gameView.
        /// </summary>
        public void RemoveView() {
            Core.ReturnToPool(this.gameObject);
            GameManager.gameView.RemoveBubbleView(this);
        }
    }
}
