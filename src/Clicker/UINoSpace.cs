/*
 * Notice panel that remembers an epoch id from Show. Its OK button closes the creatures panel and
 * this one after 0.1 s, then selects the remembered epoch in the game view at 0.12 s.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UINoSpace : UIBase
    {
        [SerializeField] private Button okBtn;

        private int epochId;
        
        protected override void Awake()
        {
            base.Awake();
            okBtn.onClick.AddListener(() =>
            {
                Core.WaitBefore(0.1f, () =>
                {
                    Core.UI.creatures.Hide();
                    Hide();
                    
                });
                Core.WaitBefore(0.12f, () =>
                {
                    // The later delay makes the epoch selection run after both panels have been
                    // hidden.
                    GameManager.gameView.SelectEpoch(epochId);
                    
                });
            });
        }

        public void Show(int epochId)
        {
            this.epochId = epochId;
            Show();
        }
    }
}
