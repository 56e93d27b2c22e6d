/*
 * Two-way epoch picker. Show takes a callback and two epochs, resets the selection and fills in
 * names and icons. Tapping a side records it as 1 or 2 and enables OK. OK passes the picked side,
 * as 0 or 1, to the callback and hides. The buttons are wired once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    /// <summary>
    /// At the OK call site the argument is the picked side, 0 for the first and 1 for the second.
    /// </summary>
    public delegate void EpochSelection(int epochId);
    
    public class UINextEpochChoose : UIBase
    {
        [SerializeField] private Button firstBtn;
        [SerializeField] private Button secondBtn;
        [SerializeField] private Image firstChosen;
        [SerializeField] private Image secondChosen;
        [SerializeField] private Image firstIcon;
        [SerializeField] private Image secondIcon;
        [SerializeField] private Text epoch1Field;
        [SerializeField] private Text epoch2Field;
        [SerializeField] private Button okBtn;
        
        private event EpochSelection onEpochSelected;
        
        /// <summary>
        /// 0 means nothing picked, 1 the first epoch, 2 the second.
        /// </summary>
        private int selection;

        protected override void Awake()
        {
            base.Awake();
            firstBtn.onClick.AddListener(onClickFirst);
            secondBtn.onClick.AddListener(onClickSecond);
            okBtn.onClick.AddListener(onClickOk);
        }

        private void onClickOk()
        {
            // OK does nothing until a side is picked, in step with Show leaving the button
            // disabled.
            if (selection == 0)
            {
                return;
            }
            onEpochSelected(selection - 1);
            Hide();
        }

        private void onClickSecond()
        {
            selection = 2;
            firstChosen.gameObject.SetActive(false);
            secondChosen.gameObject.SetActive(true);
            okBtn.interactable = true;
        }

        private void onClickFirst()
        {
            selection = 1;
            firstChosen.gameObject.SetActive(true);
            secondChosen.gameObject.SetActive(false);
            okBtn.interactable = true;
        }

        public void Show(EpochSelection callback, EpochData e1, EpochData e2)
        {
            selection = 0;
            onEpochSelected = callback;
            // The names are kept as they stand; the values come from IsEpochLocked.
            bool isOpened1 = Core.Player.IsEpochLocked(e1.id);
            bool isOpened2 = Core.Player.IsEpochLocked(e2.id);
            epoch1Field.text = Core.Localizator.Get(e1.epochName);
            epoch2Field.text = Core.Localizator.Get(e2.epochName);
            firstChosen.gameObject.SetActive(false);
            secondChosen.gameObject.SetActive(false);
            firstIcon.sprite = Core.GameData.Creatures.Get(e1.creatures[0]).CreatureSprite;
            secondIcon.sprite = Core.GameData.Creatures.Get(e2.creatures[0]).CreatureSprite;
            // A button is disabled only when its own flag is true and the other's is false; when
            // both flags match, both buttons stay enabled.
            firstBtn.interactable = !isOpened1 || isOpened2;
            secondBtn.interactable = !isOpened2 || isOpened1;
            okBtn.interactable = false;
            Show();
        }
    }
}
