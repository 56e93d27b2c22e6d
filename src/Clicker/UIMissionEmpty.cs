/*
 * Panel for when no mission is running: close just hides it, while choose hides it and then opens
 * the missions list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UIMissionEmpty : UIBase
    {
        [SerializeField] private Button chooseBtn;
        [SerializeField] private Button closeBtn;

        public override void Init()
        {
            base.Init();
            closeBtn.onClick.AddListener(Hide);
            chooseBtn.onClick.AddListener(() =>
            {
                Hide();
                Core.UI.missionsList.Show();
            });
        }
    }
}
