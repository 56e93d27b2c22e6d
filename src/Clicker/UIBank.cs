using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    /// <summary>
    /// The bank of the BankSoft and BankHard states. Its store is billing, which is not here, so it
    /// only goes back to the game.
    /// </summary>
    public class UIBank : UIBase
    {
        [SerializeField] private Button closeBtn;

        public override void Init()
        {
            base.Init();
            closeBtn.onClick.AddListener(() => Core.UI.SetState(UIState.Game));
        }
    }
}
