/*
 * Shows a store product's localized price, leaving the text blank until the Purchaser's lookup
 * coroutine finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProductLocalizedPriceRenderer : MonoBehaviour
{
    [AdvancedInspector.Restrict("Restrict")]
    [AdvancedInspector.Inspect]
    public string productID;
    public Text text;

    /// <summary>
    /// Supplies the inspector's allowed choices for productID.
    /// </summary>
    private IList Restrict()
    {
        return new List<string>
        {
            "unlockfullgame", "pack20hints",
        };
    }

    private IEnumerator Start()
    {
        // Cleared first so no stale text shows while the price loads.
        text.text = String.Empty;
        Coroutine<string> priceRoutine = this.StartCoroutine<string>(Purchaser.Instance.WaitForProductLocalizedPrice(productID));
        yield return priceRoutine.coroutine;
        text.text = priceRoutine.Value;
    }
}
