/*
 * Sets the sibling Text component to the localized string for key, polling each frame until
 * Core.Localizator exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class TranslateByKey : MonoBehaviour
    {
        [SerializeField] private string key;

        private IEnumerator Start()
        {
            while (Core.Localizator == null) { yield return null; }
            GetComponent<Text>().text = Core.Localizator.Get(key);
        }
    }
}
