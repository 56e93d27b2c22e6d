/*
 * Serializable holder for one planet button's UI references, so Unity can fill them in from the
 * inspector.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    [Serializable]
    public class PlanetBtn
    {
        public int planetId;
        public Text priceField;
        public Button btn;
        public GameObject youAreHere;
        public Text titleField;
        public Text lockTitleField;
        public Image planetImage;
    }
}
