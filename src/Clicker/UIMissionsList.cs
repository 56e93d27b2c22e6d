/*
 * Missions list panel with a fixed set of MissionListItem rows. Init wires the close button and
 * initialises each row once. Each Show picks the normal or tutorial title from the player's
 * mission state and refreshes every row.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UIMissionsList : UIBase
    {
        [SerializeField] private MissionListItem[] items;
        [SerializeField] private GameObject simpleTitle;
        [SerializeField] private GameObject tutorialTitle;
        [SerializeField] private Button closeBtn;

        public override void Init()
        {
            base.Init();
            closeBtn.onClick.AddListener(Hide);
            foreach (MissionListItem missionListItem in items)
            {
                missionListItem.Init();
            }
        }

        public override void Show()
        {
            base.Show();
            simpleTitle.SetActive(!Core.Player.Missions.IsTutorial());
            tutorialTitle.SetActive(Core.Player.Missions.IsTutorial());
            foreach (MissionListItem missionListItem in items)
            {
                missionListItem.UpdateUI();
            }
        }
    }
}
