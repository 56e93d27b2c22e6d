using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    /// <summary>
    /// The VIP offer; its purchase is billing, which is not here, so it only closes.
    /// </summary>
    public class UIVip : UIBase
    {
        [SerializeField] private Button closeBtn;

        public override void Init()
        {
            base.Init();
            closeBtn.onClick.AddListener(Hide);
        }
    }
}
