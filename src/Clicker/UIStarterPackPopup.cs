using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    /// <summary>
    /// The starter pack offer; its purchase is billing, which is not here, so it only closes.
    /// </summary>
    public class UIStarterPackPopup : UIBase
    {
        [SerializeField] private Button closeBtn;

        public override void Init()
        {
            base.Init();
            closeBtn.onClick.AddListener(Hide);
        }
    }
}
